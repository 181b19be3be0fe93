/*
 * Base behaviour for a hero. It raises run and leave events and drops hero essences from the
 * "Misc" pool with a probability roll. It also swaps the hero for an electric clone and routes
 * hits to whichever killing script is attached. Subclasses must fill abAnim and abWalk before
 * CreateElectricHero or DestroyElectricHero is called.
 */
using UnityEngine;

public abstract class AbstractHeroCoordinator : MonoBehaviour
{		
	#region EVENTS
		public delegate void HeroHandler(AbstractHeroCoordinator me);
		
		public event HeroHandler HeroOnRun;
		public event HeroHandler HeroLeft;
		
		/// <summary>
		/// The flag is set before listeners run, so handlers that read IsOnRun already see true.
		/// </summary>
		protected void TriggerHeroOnRun ()
		{
			isOnRun = true;
		
			if (HeroOnRun != null)
			{
				HeroOnRun (this);
			}			
		}
		
		protected void TriggerHeroLeft()
		{
			if (HeroLeft != null)
			{
				HeroLeft(this);
			}
		}
	#endregion

	private bool isOnRun = false;
	
	private bool trollHunted = false;
	public bool IsOnRun
	{
		get { return isOnRun; }
	}
	
	public bool TrollHunted
	{
		get { return trollHunted; }
		set { trollHunted = value;}
	}
	
	public GameObject electricPrefab;
	private GameObject electricHero;
	
	protected AbstractHeroAnimator abAnim;
	protected AbstractHeroWalkingScript abWalk;

	private HeroKillingScript kill1;
	private HeroKillingScript2 kill2;

	public float essenceProbability = 1.0f;
	public int numberOfEssences = 1;
	
	
	public abstract void RunAway();
	
	/// <summary>
	/// With a count of 1, one essence lands at the cropped hero position. With a count above 1,
	/// each essence is offset at random within radius 1. A count of 0 or below spawns nothing.
	/// </summary>
	protected void CreateHeroEssence()
	{
		if(numberOfEssences == 1)
		{
			CreateHeroEssence(false, 0);
		}
		else if(numberOfEssences > 1)
		{
			for(int i=0; i<numberOfEssences; ++i)
			{
				CreateHeroEssence(true, 1);
			}
		}
	}
	
	
	private void CreateHeroEssence(bool randomizePosition, float radius)
	{
		Transform essence = null;
		
		// Each essence rolls on its own. Random.value lies in [0,1], so the default probability of
		// 1.0 passes every roll.
		if (Random.value <= essenceProbability) {
			essence = PoolManager.Pools["Misc"].Spawn(Managers.Prefabs.heroEssencePrefab);
			essence.parent = Managers.Objects.SweepingFloor.transform;
	
			Vector3 pos = this.transform.position;
			pos = Managers.Display.CropPointToAreaXZ(pos, Managers.Display.heroArea);
	
			if(randomizePosition)
			{
				// The offset is applied after cropping and adds [0, radius] on x and z only. With
				// radius 1 and a cropped point of (2,0,5), the essence lands somewhere in (2..3,
				// 0, 5..6).
				pos = pos + new Vector3(Random.value * radius, 0, Random.value * radius );
			}
			
			essence.position = pos;
		}
	}

	public abstract void GoOnMission(WayPoint[] startingWaypoints);
	
	/// <summary>
	/// Any previous clone is destroyed first, so at most one exists per coordinator. The clone is
	/// raised 0.56 and pushed back 0.32 from the hero, the real model is hidden and walking tweens
	/// are stopped.
	/// </summary>
	public GameObject CreateElectricHero()
	{
		if (electricHero != null)
		{
			Destroy(electricHero);
		}
		
		electricHero = (GameObject)Instantiate(electricPrefab);
		Vector3 pos = this.transform.position + new Vector3(0, 0.56f, 0.32f);
		
		electricHero.transform.position = pos;
		this.abAnim.Hide();
		this.abWalk.Stop();
		
		return electricHero;
	}
	
	public virtual void DestroyElectricHero()
	{
		if (electricHero != null)
		{
			Destroy(electricHero);
		}
		this.abAnim.Show();
	}
	
	protected virtual void HeroKilled()
	{

		Managers.Objects.HeroManager.TriggerHeroKilled(this);
	}
	
	public void HeroHit()
	{
		// The killing scripts are looked up lazily. While neither is attached, every call repeats
		// the lookup.
		if (kill1 == null && kill2 == null) {
			this.FindKillingScript();
		}
		
		if (kill1 != null) {
			kill1.HeroHit();
		}
		if (kill2 != null) {
			kill2.HeroHit();
		}
	}
	
	public bool IsHeroDead()
	{
		if (kill1 == null && kill2 == null) {
			this.FindKillingScript();
		}

		// When both scripts are present, HeroKillingScript decides the answer.
		if (kill1 != null) {
			return kill1.Dead;
		} 
		if (kill2 != null) {
			return kill2.Dead;
		}
		
		// A hero without a killing script counts as dead, so HeroHit(int) and HeroKill return at
		// once.
		Debug.LogWarning("Hero has no HeroKillingScript!?");
		return true;
	}
	
	public void HeroHit(int lives)
	{
		// With lives = 3, the hero is hit at most three times, and it stops earlier as soon as a
		// killing script reports Dead.
		for (int i = lives; !IsHeroDead() && i > 0; i--) {
			HeroHit();
		}
	}
	
	public void HeroKill()
	{
		// Hits repeat until the killing script's Dead flag turns true.
		while (!IsHeroDead())
		{
			HeroHit();
		}
	}
	
	private void FindKillingScript() {
		this.kill1 = this.GetComponent<HeroKillingScript>();
		this.kill2 = this.GetComponent<HeroKillingScript2>();
		
	}
}
