using UnityEngine;
using HutongGames.PlayMaker;

public class FrogLevelScript : MonoBehaviour {
		
	public Material level1Material;
	public Material level2Material;
	public Material level3Material;
	
	public GameObject digestingModelLvl1;
	public GameObject digestingModelLvl2;
	public GameObject digestingModelLvl3;
		
	public int gemsToEatLvl1 = 7;
	public int gemsToEatLvl2 = 6;
	public int gemsToEatLvl3 = 5;
	
	PlayMakerFSM fsm;
	FrogCoordinator frog;
	
	void Awake()
	{
		fsm = GetComponent<PlayMakerFSM>();
		frog = GetComponent<FrogCoordinator>();
		
		digestingModelLvl1.SetActiveRecursively( false );
		digestingModelLvl2.SetActiveRecursively( false );
		digestingModelLvl3.SetActiveRecursively( false );
	}
	
	public void RefreshLevel()
	{
		if( Managers.Player.Frog3Upgrade )
		{
			SetLevel3();
		}
		else if( Managers.Player.Frog2Upgrade )
		{
			SetLevel2();
		}
		else
		{
			SetLevel1();
		}
	}//RefreshLevel

	private void SetLevel1()
	{
		SetLevel( level1Material, gemsToEatLvl1, digestingModelLvl1 );
	}
	
	private void SetLevel2()
	{
		SetLevel( level2Material, gemsToEatLvl2, digestingModelLvl2 );
	}
	
	private void SetLevel3()
	{
		SetLevel( level3Material, gemsToEatLvl3, digestingModelLvl3 );
	}
	
	/// <summary>
	/// Applies the level look and gem count, keeping the digesting model's visibility when the
	/// level changes mid-digestion.
	/// </summary>
	private void SetLevel( Material material, int gemsToEat, GameObject digestingModel )
	{		
		SkinnedMeshRenderer[] renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer r  in renderers )
		{
			r.material = material;
		}
		
		//sets gemsToEat also here, because we are in frog script, so the target fsm is where we need it
		if( frog.DigestingFrogModel == null )
		{
			frog.DigestingFrogModel = digestingModel;
			frog.DigestingFrogModel.SetActiveRecursively( false );
		}
		else
		{
			// Keep the old model's active state so a frog digesting during an upgrade stays shown
			// as digesting.
			bool active = frog.DigestingFrogModel.active;
			
			frog.DigestingFrogModel.SetActiveRecursively( false );
			
			frog.DigestingFrogModel = digestingModel;
			
			frog.DigestingFrogModel.SetActiveRecursively( active );
		}

		fsm.FsmVariables.GetFsmInt( "GemsToEat" ).Value = gemsToEat;
		
		//if its not initialised yet, it has value 0, if there was a remaining number of gems added because of upgrade
		//the value will be higher than our new gems to eat
		FsmInt remainingGemsToEat = fsm.FsmVariables.GetFsmInt( "RemainingGemsToEat" );
		// 0 means not set yet. A remaining count above the new target is lowered to it, e.g. 6
		// remaining becomes 5 at level 3; a lower count is kept.
		if( remainingGemsToEat.Value == 0 || remainingGemsToEat.Value > gemsToEat )
		{
			remainingGemsToEat.Value = gemsToEat;
		}
	}//SetLevel
}//FrogLevelScript
