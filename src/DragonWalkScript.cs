/*
 * Moves the dragon over the ground with iTween tweens on x and z only; each lasts distance divided
 * by the chosen speed, giving constant speed. While idle it loops: wait a random time in the idle
 * range, walk to a random point of the walking area, then wait again. Runs to food or to the nest
 * end by sending FoodPositionReached or NestPositionReached to the dragon's components. The idle
 * flag lets Stop or any new walk cancel a wander that is still waiting.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DragonAnimator))]
[RequireComponent(typeof(DoubleModelController))]
public class DragonWalkScript : MonoBehaviour {
    private Area walkingArea;

    private DoubleModelController modelController;
    private DragonAnimator animator;

    public float walkSpeed = 1f;
    public float runSpeed = 2f;
    public float superRunSpeed = 4f;
    public float idleWaitTimeMin = .5f;
    public float idleWaitTimeMax = 2f;

    /// <summary>
    /// True only during an idle wait; IdleWaitCoroutine starts the next wander only if it is still
    /// true when the wait ends.
    /// </summary>
    private bool idle = true;

    private void Start() {
        walkingArea = Managers.Objects.WalkingArea.GetComponent<Area>();

        modelController = gameObject.GetComponent<DoubleModelController>();
        modelController.FaceToRight();
	    animator = gameObject.GetComponent<DragonAnimator>();

        StartCoroutine(SettleStartingPose());

        // Delayed one frame and skipped if something stopped or redirected the dragon in that
        // frame.
        StartCoroutine(IdleWaitAndGoYielded(Random.Range(idleWaitTimeMin, idleWaitTimeMax)));
    }

    private IEnumerator SettleStartingPose() { // solves oddly looking 1 frame
        yield return 0;
        animator.AnimIdle(0.1f);
        yield return new WaitForSeconds(0.05f);
        modelController.FaceToLeft();
        animator.AnimIdle(0.1f);
    }

    public void WalkToRandomWalkingPosition() {
        idle = false;
        Vector3 target = walkingArea.GetRandomPositionFromArea();
        float time = GetTimeToTravel(target, walkSpeed);
        modelController.FaceTo(target);
        animator.AnimWalk();
        // On completion iTween calls IdleWaitAndGo, closing the wander loop.
        iTween.MoveTo(gameObject, iTween.Hash("x", target.x, "z", target.z, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "IdleWaitAndGo"));
    }

    public void IdleWaitAndGo() {
        float time = Random.Range(idleWaitTimeMin, idleWaitTimeMax);
        IdleWaitAndGo(time);
    }

    private IEnumerator IdleWaitAndGoYielded(float waitTime) {
        yield return 0;
        if (idle) IdleWaitAndGo(waitTime);
    }

    private void IdleWaitAndGo(float waitTime) {
        StartCoroutine(IdleWaitCoroutine(waitTime));
    }

    private IEnumerator IdleWaitCoroutine(float time) {
        idle = true;
        animator.AnimIdle(time);
        yield return new WaitForSeconds(time);
        if (idle) WalkToRandomWalkingPosition();
    }

    public void WalkToFood(GameObject food) {
        idle = false;
        Vector3 target = food.transform.position;
        float time = GetTimeToTravel(target, runSpeed);
        modelController.FaceTo(target);
        animator.AnimRun();
        iTween.MoveTo(gameObject, iTween.Hash("x", target.x, "z", target.z, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "TriggerFoodPositionReached", "oncompleteparams", food));
    }

    /// <summary>
    /// RequireReceiver makes Unity report an error if no component handles FoodPositionReached.
    /// </summary>
    private void TriggerFoodPositionReached(GameObject food) {
        SendMessage("FoodPositionReached", food, SendMessageOptions.RequireReceiver);
    }

    public void WalkToNest() {
        idle = false;
        Vector3 target = gameObject.GetComponent<SleepScript>().Nest.GetComponent<NestScript>().NestPoint.position;
        float time = GetTimeToTravel(target, superRunSpeed);
        modelController.FaceTo(target);
        animator.AnimSuperRun();
        iTween.MoveTo(gameObject, iTween.Hash("x", target.x, "z", target.z, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "TriggerNestPositionReached"));
    }

    private void TriggerNestPositionReached() {
        StartCoroutine(TriggerNestPositionReachedCoroutine());
    }

    /// <summary>
    /// Waits a frame, then snaps exactly onto the nest point before reporting arrival.
    /// </summary>
    private IEnumerator TriggerNestPositionReachedCoroutine() {
        yield return 0;
        transform.position = gameObject.GetComponent<SleepScript>().Nest.GetComponent<NestScript>().NestPoint.position;
        SendMessage("NestPositionReached", SendMessageOptions.DontRequireReceiver);
    }

    private float GetTimeToTravel(Vector3 target, float speed) {
        return GetTimeToTravel(transform.position, target, speed);
    }

    /// <summary>
    /// Example: 6 units at runSpeed 2 gives a 3-second tween.
    /// </summary>
    private float GetTimeToTravel(Vector3 start, Vector3 target, float speed) {
        float dist = Vector3.Distance(start, target);
		return dist / speed;
    }

    /// <summary>
    /// Clearing idle as well as halting tweens keeps a wait already running from starting a wander.
    /// </summary>
    public void Stop() {
        idle = false;
        iTween.Stop(gameObject);
    }
    
}
