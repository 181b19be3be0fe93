/*
 * ChooseNextDestination writes a random point from the walking Area into the FSM's Vector3
 * variable NextDestination; the Area is only cached in Start.
 */
using UnityEngine;

[RequireComponent(typeof(PlayMakerFSM))]
public class RandomWalker : MonoBehaviour {

	public PlayMakerFSM fsm;
	
	private Area area;
	
	// Use this for initialization
	void Start () 
	{
		this.area = Managers.Objects.WalkingArea.GetComponent<Area>();
	}
	
	public void ChooseNextDestination()
	{
		HutongGames.PlayMaker.FsmVector3 nextDestVar = fsm.FsmVariables.GetFsmVector3("NextDestination");
		nextDestVar.Value = this.area.GetRandomPositionFromArea();
	}
}
