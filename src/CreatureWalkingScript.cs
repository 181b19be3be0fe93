using UnityEngine;
using System.Collections;

/// <summary>
/// Script controls walking of creature from point to point.
/// </summary>
[RequireComponent(typeof(DoubleModelController))]
public class CreatureWalkingScript : MonoBehaviour
{
    private Area walkingArea;
    private DoubleModelController modelController;

    private bool runningToHero;

    /// <summary>
    /// Walking to random points uses walkSpeed; running to targets or the hero uses runSpeed;
    /// returning to the nest uses superRunSpeed.
    /// </summary>
    private float walkSpeed = 0.7f; // 0.7 m/s
    public float WalkSpeed
    {
        get { return walkSpeed; }
        set { walkSpeed = value; }
    }
    private float runSpeed = 1.5f; // 1.5 m/s
    public float RunSpeed
    {
        get { return runSpeed; }
        set { runSpeed = value; }
    }
    public float superRunSpeed = 4f;
    public float idleWaitTimeMin = 2f;
    public float idleWaitTimeMax = 4f;

    /// <summary>
    /// Cleared by every movement command, so a pending idle wait does not start a walk once the
    /// creature has been given another order.
    /// </summary>
    private bool idle = true;

    private Vector3 predictedTargetPoint;

    void Start()
    {
        modelController = this.GetComponent<DoubleModelController>();
        modelController.FaceToLeft();
        walkingArea = Managers.Objects.WalkingArea.GetComponent<Area>();
    }

    /// <summary>
    /// Starts walk to random target point and goes to watch there.
    /// </summary>
    public void WalkToRandomWalkingPosition()
    {
        idle = false;

        Vector3 target = walkingArea.GetRandomPositionFromArea();

        float time = GetTimeToTravel(target, walkSpeed);

        modelController.FaceTo(target);

        SendMessage("WalkingMessage");
        // When the tween ends it calls IdleWaitAndGo, looping wander and wait until a different
        // order clears idle.
        gameObject.MoveTo(target.x, base.gameObject.transform.position.y, target.z, time, iTween.EaseType.linear, "IdleWaitAndGo");
    }

    /// <summary>
    /// Starts walk to random target and goes to watch there after idleWaitTimeMin..idleWaitTimeMax.
    /// </summary>
    public void IdleWaitAndGo()
    {
        // Random.Range with floats picks a wait in [idleWaitTimeMin, idleWaitTimeMax], e.g. 2 to 4
        // seconds by default.
        float waitTime = Random.Range(idleWaitTimeMin, idleWaitTimeMax);
        IdleWaitAndGo(waitTime);
    }

    /// <summary>
    /// Starts walk to random target and goes to watch there after "waitTime".
    /// </summary>
    /// <param name="waitTime"> Time before walking to random target. </param>
    private void IdleWaitAndGo(float waitTime)
    {
        StartCoroutine(IdleWaitCoroutine(waitTime));
    }

    private IEnumerator IdleWaitCoroutine(float time)
    {
        idle = true;
        SendMessage("IdleMessage");

        yield return new WaitForSeconds(time);
        if (idle)
        {
            WalkToRandomWalkingPosition();
        }
    }

    /// <summary>
    /// Starts fast walk to nest position. if creature reach his nest, "NestPositionReached" message is sent.
    /// </summary>
    public void WalkToNest()
    {
        idle = false;

        // Requires the CreatureSleepingScript on this object to have its Nest set.
        Vector3 nestPosition = gameObject.GetComponent<CreatureSleepingScript>().Nest.NestPoint.position;

        float time = GetTimeToTravel(nestPosition, superRunSpeed);

        modelController.FaceTo(nestPosition);

        SendMessage("HeadingToNestMessage");
        // Only x and z are tweened, so height is unchanged.
        iTween.MoveTo(gameObject, iTween.Hash("x", nestPosition.x, "z", nestPosition.z, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "TriggerNestPositionReached"));
    }

    private void TriggerNestPositionReached()
    {
        SendMessage("NestPositionReached", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Starts fast walk to target position. if target is reached, "TargetReachedMessage" message is sent.
    /// </summary>
    /// <param name="target"> Target point for run. </param>
    public void RunToPosition(Vector3 target)
    {
        idle = false;

        float time = GetTimeToTravel(target, runSpeed);

        modelController.FaceTo(target);

        SendMessage("RunningMessage");
        iTween.MoveTo(gameObject, iTween.Hash("x", target.x, "z", target.z, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "TriggerTargetReached"));
    }

    private void TriggerTargetReached()
    {
        SendMessage("TargetReachedMessage", SendMessageOptions.DontRequireReceiver);
    }

    public void RunToHero(AbstractHeroCoordinator hero)
    {
        StartCoroutine(RunToHeroCoroutine(hero));
    }

    public bool RunningToHero
    {
        set { runningToHero = value; }
    }

    private IEnumerator RunToHeroCoroutine(AbstractHeroCoordinator hero)
    {
        // get first position of hero
        Vector3 position0 = hero.transform.position;

        runningToHero = true;
        // Yielding a plain value waits one frame, so the hero's movement is sampled over a single
        // frame.
        yield return 3;
        // get second position of hero
        if (runningToHero)
        {
            Vector3 position1 = hero.transform.position;

            // get vector of hero movemnt and normalize it
            Vector3 heroVector = position1 - position0;
            // A hero that did not move gives a zero vector, so the predicted point is the hero's
            // current position.
            heroVector.Normalize();

            // count distance creature -> hero
            float distance = Vector3.Distance(hero.transform.position, transform.position);

            // something like magic number - we can play with it
            float magicNumber = 0.5f;

            // predicted point of meeting
            predictedTargetPoint = hero.transform.position + heroVector * distance * magicNumber;

            // run there
            RunToPosition(predictedTargetPoint);
        }
        
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // The zero vector means no prediction yet; a real prediction at the origin is not drawn.
        if (predictedTargetPoint != Vector3.zero)
        {
            Gizmos.DrawLine(this.transform.position, predictedTargetPoint);
        }
    }

    private float GetTimeToTravel(Vector3 target, float speed)
    {
        return GetTimeToTravel(transform.position, target, speed);
    }

    private float GetTimeToTravel(Vector3 start, Vector3 target, float speed)
    {
        // distance between target and current position => s = v * t
        float distance = Vector3.Distance(start, target);

        // time of travel between positions
        return distance / speed;
    }

    /// <summary>
    /// Immediately stop current movement.
    /// </summary>
    public void Stop()
    {
        iTween.Stop(gameObject);
    }
}
