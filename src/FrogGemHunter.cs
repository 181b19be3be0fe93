/*
 * Picks the nearest gem on the sweeping floor that no frog has claimed, stores it in the FSM's
 * ChosenGem variable, and HookGem then claims it so that other frogs' searches skip it. While the
 * gem is claimed, the hunter listens to the gem's picked-up, eaten and lifted events. If any of
 * these fires, it releases the claim and sends GEM_PICKED_BEFORE_ME to the FSM.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class FrogGemHunter {
	private PlayMakerFSM fsm;
	private FrogCoordinator frog;
	
	public FrogGemHunter( FrogCoordinator frog, PlayMakerFSM fsm )
	{
		this.frog = frog;
		this.fsm = fsm;
	}
	
	public void FindClosestGem()
	{
		FsmGameObject chosenGem = fsm.FsmVariables.GetFsmGameObject( "ChosenGem" );
		Transform frogTransform = frog.frogTransform;
		
		float minDist = float.MaxValue;
		// Cleared first so that ChosenGem stays null when every gem is already claimed, or when
		// there are no gems. HookGem then does nothing.
		chosenGem.Value = null;
		
		GemScript[] gems = Managers.Objects.SweepingFloor.GetComponentsInChildren<GemScript>();
		foreach( GemScript g in gems )
		{
			bool takenByFrog = g.ChosenByFrog;
			
			if( !takenByFrog )
			{
				float dist = Vector3.Distance( frogTransform.position, g.transform.position );
				// Uses a strict comparison, so when two gems are equally near, the first one found
				// is kept.
				if( dist < minDist )
				{
					minDist = dist;
					chosenGem.Value = g.gameObject;
				}
			}
		}
	}
	
	public void HookGem()
	{
		FsmGameObject chosenGem = fsm.FsmVariables.GetFsmGameObject( "ChosenGem" );
		if( chosenGem.Value != null )
		{
			GemPickUp gemPickUp = chosenGem.Value.GetComponent<GemPickUp>();
			
			gemPickUp.GemPickedUp += GemPickedBeforeMe;
			gemPickUp.GemEaten += GemPickedBeforeMe;
			gemPickUp.GremlinLiftedUp += GemPickedBeforeMe;
			
			GemScript script = chosenGem.Value.GetComponent<GemScript>();
			script.ChosenByFrog = true;
		}
	}

	public void UnhookGem()
	{
		FsmGameObject chosenGem = fsm.FsmVariables.GetFsmGameObject( "ChosenGem" );
		if( chosenGem.Value != null )
		{
			GemPickUp gemPickUp = chosenGem.Value.GetComponent<GemPickUp>();
			
			gemPickUp.GemPickedUp -= GemPickedBeforeMe;
			gemPickUp.GemEaten -= GemPickedBeforeMe;
			gemPickUp.GremlinLiftedUp -= GemPickedBeforeMe;
		    
			GemScript script = chosenGem.Value.GetComponent<GemScript>();
			script.ChosenByFrog = false;
		}
	}

	private void GemPickedBeforeMe( GemPickUp gem )
	{
		// Releases the claim before sending the event, so the FSM reacts with the gem already
		// freed.
		UnhookGem();
		fsm.Fsm.Event( "GEM_PICKED_BEFORE_ME" );
	}
	
}
