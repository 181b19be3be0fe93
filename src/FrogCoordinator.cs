/*
 * Runs a frog creature whose steps are driven by a PlayMaker FSM. The public action methods hand
 * work to a gem hunter, a jump helper and an animator, and all of these are built in Start around
 * the same FSM. The parts share state through FSM variables such as "ChosenGem" and
 * "NextJumpSpot", and they report back by sending FSM events. Eating leads to digesting, which
 * swaps in a separate model. MakeMana restores the normal model, spawns a mana ball and raises
 * ManaCreatedEvent.
 */
using System.Collections;
using UnityEngine;
using HutongGames.PlayMaker;

[RequireComponent(typeof(DoubleModelController))]
[RequireComponent(typeof(PlayMakerFSM))]
public class FrogCoordinator : AbstractCreatureCoordinator
{
	public delegate void FrogHandler(FrogCoordinator frog, Transform mana);

	/// <summary>
	/// Raised by CreateMana after the mana ball has been positioned. It is null when nothing has
	/// subscribed, which is why it is checked before being invoked.
	/// </summary>
	public event FrogHandler ManaCreatedEvent;
	
	#region variables
	/// <summary>
	/// Start does not fetch this field, yet every helper is constructed with it, so it must already
	/// be assigned when Start runs.
	/// </summary>
	public PlayMakerFSM fsm;

	public float jumpLength = 4.5f;
	public float jumpSpeedIdle = 3.75f;
	/// <summary>
	/// These speeds are in distance per second, and jump time is distance / speed. For example, a
	/// 4.5 jump takes 1.2 s at the idle speed of 3.75 and 0.6 s at the hunt speed of 7.5.
	/// </summary>
	public float jumpSpeedHunt = 7.5f;

	/// <summary>
	/// The peak of the sine arc that the walking helper adds to the local y of
	/// jumpHeightModifiableModel.
	/// </summary>
	public float jumpHeight = 0.7f;

	/// <summary>
	/// The walking helper adds or subtracts this offset so the frog lands beside the gem instead of
	/// on it.
	/// </summary>
	public Vector3 gemEatingOffset = new Vector3(1f, 0f, 0f);

	public float jumpIdleAnimSpeed = 1f;
	public float jumpHuntAnimSpeed = 2f;

	private bool sleeping;
	/// <summary>
	/// Holds a pooled icon. It is non-null only between FrogFallAsleep and FrogWakeUp.
	/// </summary>
	private Transform zzzIcon;

	private CreatureNest nest;
	
	[HideInInspector]
	public Transform frogTransform;

	[HideInInspector]
	public DoubleModelController modelController;

	private GameObject digestingFrogModel;

	private FrogGemHunter hunter;
	private FrogWalkingScript walk;
	private FrogAnimator animator;
	private FrogLevelScript level;

	public Transform jumpHeightModifiableModel;

	/// <summary>
	/// True from DigestGem until MakeMana. Sleep reads it to choose between the digest-at-night
	/// event and the sleep event.
	/// </summary>
	private bool digesting = false;
	#endregion
	
	#region properties
	public override bool Sleeping
	{
		get { return sleeping; }
	}

	public override CreatureNest Nest {
		get { return nest; }
		set { nest = value; }
	}

	public GameObject DigestingFrogModel {
		get { return digestingFrogModel; }
		set { digestingFrogModel = value; }
	}
	#endregion

	#region Monobehaviour
	// Use this for initialization
	void Start()
	{
		frogTransform = this.transform;
		// Must be set before FrogWalkingScript is constructed, because that constructor calls
		// modelController.FaceToLeft.
		modelController = this.GetComponent<DoubleModelController>();
		
		hunter = new FrogGemHunter(this, fsm);
		walk = new FrogWalkingScript(this, fsm);
		animator = new FrogAnimator(this, fsm);
		level = this.GetComponent<FrogLevelScript>();
		
		// These handlers are removed again in BeingSold.
		Managers.Player.Frog2Upgraded += RefreshLevel;
		Managers.Player.Frog3Upgraded += RefreshLevel;
		
		// FrogLevelScript.SetLevel assigns DigestingFrogModel, so the call on the next line
		// depends on RefreshLevel running first.
		RefreshLevel();
		
		this.DigestingFrogModel.SetActiveRecursively( false );
	}

	private void RefreshLevel()
	{
		level.RefreshLevel();
	}

	// Update is called once per frame
	void Update () 
	{
		// Advances the jump-height arc on every frame.
		walk.Update( Time.deltaTime );
	}
		
	#endregion

		
	#region AbstractCreatureCoordinator
	public override void Sleep()
	{
		if( digesting )
		{
			fsm.Fsm.Event( "DIGEST_DURING_NIGHT" );
		}
		else
		{
			fsm.Fsm.Event( "GO_TO_SLEEP" );
		}
	}

	public override void WakeUp()
	{
		fsm.Fsm.Event( "WAKE_UP" );
	}
	#endregion
	
	public void FindClosestGem()
	{
		hunter.FindClosestGem();
		hunter.HookGem();
	}

	public void FindNextJumpSpot()
	{
		walk.FindNextJumpSpot();
	}

	public void PerformIdleJump()
	{
		walk.PerformIdleJump();
		animator.AnimJumpIdle();
	}

	public void JumpToGem()
	{
		walk.JumpToGem();
		animator.AnimJumpHunt();
	}

	public void JumpToNest()
	{
		walk.JumpToNest();
		animator.AnimJumpHunt();
	}

	public void JumpFinished()
	{
		walk.JumpFinished();
	}

	public void AnimIdle()
	{
		animator.AnimIdle();
	}

	public void EatGem()
	{
		StartCoroutine( EatGemCoroutine() );
	}

	IEnumerator EatGemCoroutine()
	{
		animator.AnimEat();
		
		// Unhooking first detaches this frog's pickup handlers and clears ChosenByFrog while
		// ChosenGem still points at the gem. UnhookGem does nothing once ChosenGem is null.
		hunter.UnhookGem();
		
		FsmGameObject chosenGem = fsm.FsmVariables.GetFsmGameObject( "ChosenGem" );
		GemScript gem = chosenGem.Value.GetComponent<GemScript>();
		
		GemPickUp pickUp = chosenGem.Value.GetComponent<GemPickUp>();
		pickUp.enabled = false;
		
		// The gem is moved under the pool group before its pickup is triggered and the gem is
		// released.
		gem.transform.parent = PoolManager.Pools["Gems"].group;
		
		pickUp.TriggerGemEaten();
		
		chosenGem.Value = null;
		// The gem stays in the scene for 0.7 seconds before DespawnGem runs.
		yield return new WaitForSeconds(0.7f);
		gem.DespawnGem ();
	}

	public void DigestGem()
	{
		digesting = true;
		SwapToModels( true );
	}

	public void MakeMana()
	{
		digesting = false;
		SwapToModels( false );
		CreateMana();
	}

	private void SwapToModels( bool toDigestingModel )
	{
		if( toDigestingModel )
		{
			modelController.Hide();
		}
		else
		{
			modelController.Show();
		}
		
		DigestingFrogModel.SetActiveRecursively( toDigestingModel );
	}

	private void CreateMana()
	{
		Transform mana = PoolManager.Pools["Misc"].Spawn( Managers.Prefabs.manaBallCollectablePrefab );
		// Places the mana ball one unit toward negative z from the frog.
		mana.position = frogTransform.position + new Vector3( 0f, 0f, - 1f );
		
		if ( ManaCreatedEvent != null )
		{
			ManaCreatedEvent( this, mana );
		}
	}
	
	public void FrogFallAsleep()
	{
		animator.AnimFallAsleep();
		sleeping = true;		
		zzzIcon = PoolManager.Pools["Misc"].Spawn( Managers.Prefabs.zzzIconPrefab );
		zzzIcon.parent = this.transform.FindChild( "view/BubblePoint" );
		// The icon is parented to the BubblePoint child, so it follows the frog.
		zzzIcon.localPosition = Vector3.zero;
	}

	public void FrogSleep()
	{
		animator.AnimSleeping();
	}

	public void FrogWakeUp()
	{
		animator.AnimWakeUp();
		sleeping = false;
		if( zzzIcon != null )
		{
			// The icon is returned to the pool group before it is despawned. The null check lets a
			// wake-up without a prior fall-asleep pass through.
			zzzIcon.parent = PoolManager.Pools["Misc"].group;
			PoolManager.Pools["Misc"].Despawn( zzzIcon );
			zzzIcon = null;
		}
	}
	
	public override void BeingSold()
	{
		Managers.Player.Frog2Upgraded -= RefreshLevel;
		Managers.Player.Frog3Upgraded -= RefreshLevel;
	}
}
