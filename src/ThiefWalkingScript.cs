/*
 * Moves the thief along waypoints at a sneak speed picked between the min and max and then scaled
 * by difficulty. WalkToChest stores the chest and starts the mover on randomized waypoints. At the
 * last waypoint the thief either reports RunAwayReached, if onRun is set, or tweens linearly to a
 * spot just in front of the chest and then sends ChestReached. The coordinator receives both
 * messages through SendMessage.
 */
using UnityEngine;

[RequireComponent(typeof(WayPointMover))]
public class ThiefWalkingScript : AbstractHeroWalkingScript
{
    public float sneakSpeedMin = 1f;
    public float sneakSpeedMax = 1.2f;

    /// <summary>
    /// The thief stops half a unit along -z from the chest.
    /// </summary>
    private Vector3 chestOffset = new Vector3(0, 0, -0.5f);

    private float sneakSpeed;
    private Transform chest;

    protected override void OnStart()
    {
        sneakSpeed = Random.Range(sneakSpeedMin, sneakSpeedMax);
        sneakSpeed = Managers.Objects.Difficulty.GetBanditSpeed(this.sneakSpeed);
    }

    public void WalkToChest(WayPoint[] waypoints, Transform chest)
    {
        onRun = false;

        this.chest = chest;

        incomingWaypoints = waypoints;
        mover.useRandom = true;
        mover.waypoints = waypoints;
        mover.speed = sneakSpeed;
        mover.Go();
    }

    protected override void LastWaypointReached()
    {
        if (onRun)
        {
            SendMessage("RunAwayReached");
            return;
        }

        Vector3 destination = chest.position + chestOffset;
        modelController.FaceTo(destination);
        // Uses the same sneak speed as the waypoint walk, so the last leg keeps the walking pace.
        float timeToTravel = GetTimeToTravel(destination, sneakSpeed);
        // Only x and z are tweened, so height is unchanged; iTween calls TriggerChestReached by
        // name when the tween completes.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", destination.x, "z", destination.z, "time", timeToTravel, "easetype", iTween.EaseType.linear, "oncomplete", "TriggerChestReached"));
    }

    private void TriggerChestReached()
    {
        // RequireReceiver makes Unity log an error if no component on the object handles
        // ChestReached.
        SendMessage("ChestReached", SendMessageOptions.RequireReceiver);
    }
}
