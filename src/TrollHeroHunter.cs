/*
 * Drives a troll's hero hunt with three timers that Update ticks. A scan timer looks for the
 * nearest hero that is neither on the run nor already hunted. Once a hero is chosen, the scan
 * timer is switched off and a hunt timer and a proximity timer start. The hunt timer sends
 * HuntHeroMessage, and the proximity timer sends AttackHeroMessage when the hero is within
 * attackProximity, both to other scripts on this GameObject. When the target runs or leaves, it is
 * released and a rescan follows, while SmackHero times a swing that kills the target only if it is
 * still the same hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrollHeroHunter : MonoBehaviour 
{
    public float checkForHeroTime = 3;
    public float huntHeroTime = 1;
    public float proximityCheckerTime = 0.5f;
    public float attackProximity = 3;


    // Used for hunting heroes.
	private bool huntingHero             = false; 
    private Timer checkForHeroTimer      = null;
    private Timer huntHeroTimer          = null;
    private Timer proximityCheckerTimer  = null;
    private bool smacking                = false;
    /// <summary>
    /// Set only by HeroChosen and cleared only by TargetLost, which also subscribe and unsubscribe
    /// its HeroOnRun and HeroLeft events.
    /// </summary>
    private AbstractHeroCoordinator targetHero = null;



	// #############################################
	// Setup
	// #############################################	
	void Start () 
	{
        checkForHeroTimer = new Timer();
        checkForHeroTimer.Time = checkForHeroTime;
        checkForHeroTimer.AutoOff = false;
        checkForHeroTimer.TimeIsUpEvent += CheckForHeroTimed;
        checkForHeroTimer.Active = true;
        
        huntHeroTimer = new Timer();
        huntHeroTimer.Time = huntHeroTime;
        huntHeroTimer.AutoOff = false;
        huntHeroTimer.TimeIsUpEvent += HuntHero;
        huntHeroTimer.Active = false;

        proximityCheckerTimer = new Timer();
        proximityCheckerTimer.Time = proximityCheckerTime;
        proximityCheckerTimer.AutoOff = false;
        proximityCheckerTimer.TimeIsUpEvent += CheckProximity;
        proximityCheckerTimer.Active = false;
	}






    // #############################################
    // Hero Hunting
    // #############################################
    private void CheckForHeroTimed()
    {
        CheckForHero();
    }

    private bool CheckForHero()
    {
        if (huntingHero)
        {
			return false;
        }
        AbstractHeroCoordinator chosenHero = null;
        // The start value acts as the search limit, so a hero 9999 or more units away is never
        // chosen.
        float closestDistance = 9999;

        foreach(AbstractHeroCoordinator hero in Managers.Objects.HeroManager.GetAllHeroes())
        {
            // The chosen hero gets TrollHunted set, so two trolls running this script will not
            // pick the same hero.
            if (!hero.IsOnRun && !hero.TrollHunted)
            {
				float distance = Vector3.Distance(transform.position, hero.transform.position);
				if (distance < closestDistance)
            	{
					closestDistance = distance;
					chosenHero = hero;
				}
            }
        }

        if (chosenHero != null)
        {
            HeroChosen(chosenHero);
		    return true;
        }
        return false;
    }

    private void HeroChosen(AbstractHeroCoordinator hero)
    {
        // Setup Events
        this.targetHero = hero;
        targetHero.HeroOnRun += HeroRunAway;
        targetHero.HeroLeft += HeroLeft;
        targetHero.TrollHunted = true;

        // Setup Timers
        checkForHeroTimer.Active = false;
        // huntingHero must be true before the direct HuntHero call, or that call would send
        // nothing; calling it here sends the first hunt message without waiting for huntHeroTime.
        huntingHero = true;
        HuntHero();

        huntHeroTimer.ResetTime();
        huntHeroTimer.Active = true;
        proximityCheckerTimer.ResetTime();
        proximityCheckerTimer.Active = true;
    }

    private void HeroRunAway(AbstractHeroCoordinator hero)
    {
        TargetLost();
    }

    private void HeroLeft(AbstractHeroCoordinator hero)
    {
        TargetLost();
    }

    private void TargetLost()
    {
		targetHero.HeroOnRun -= HeroRunAway;	
		targetHero.HeroLeft -= HeroLeft;	
		targetHero.TrollHunted = false;
		targetHero = null;        

        proximityCheckerTimer.Active = false;
        huntHeroTimer.Active = false;
		huntingHero = false;
        // A new hero is tried at once; only when none qualifies does scanning resume and
        // LastHeroLostMessage go out.
        if (!CheckForHero())
        {
        	checkForHeroTimer.Active = true;
            SendMessage("LastHeroLostMessage");
        }
    }

    private void HuntHero()
    {
        if (targetHero == null)
        {
            TargetLost();
            return;
        }
        if (huntingHero && !smacking)
        {
            SendMessage("HuntHeroMessage", targetHero);
        }
    }

    private void CheckProximity()
    {
        if (targetHero == null)
        {
            TargetLost();
            return;
        }
        // No attack message is sent during a swing, since smacking stays true until
        // SmackHeroCoroutine finishes its wait.
        if (huntingHero && !smacking &&
            Vector3.Distance(transform.position, targetHero.transform.position) <= attackProximity)
        {
            SendMessage("AttackHeroMessage", targetHero);
        }
    }

    public void SmackHero(float time)
    {
        smacking = true;
        StartCoroutine(SmackHeroCoroutine(time));
    }

    IEnumerator SmackHeroCoroutine(float time)
    {
        // The target is captured when the swing starts; if the hero was lost or replaced during
        // the wait, the swing ends without a kill.
        AbstractHeroCoordinator swingTarget = targetHero;
        // audio is the Component shortcut to this GameObject's AudioSource.
        audio.Play();
        yield return new WaitForSeconds(time);
        smacking = false;
        if (targetHero != null && targetHero == swingTarget)
        {
			targetHero.HeroKill();
        	SendMessage("HeroSmackedMessage");
        }
    }

	void Update () 
	{
		// All three timers are advanced here by the frame's deltaTime, which relies on Start
		// having created them.
		checkForHeroTimer.Update(Time.deltaTime);
		huntHeroTimer.Update(Time.deltaTime);
		proximityCheckerTimer.Update(Time.deltaTime);
	}
}
