// Stand-in for PlayMaker's PlayMakerFSM component: holds one Fsm and its variables; Start enters the start state and
// every frame's Update runs the active state's actions; disabled, it resets, and enabled again it starts over.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField]
	private Fsm fsm = new Fsm();
	private bool restart;

	public Fsm Fsm
	{
		get
		{
			fsm.Init(this);
			return fsm;
		}
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	void Awake()
	{
		fsm.Init(this);
	}

	void Start()
	{
		Fsm.Start();
	}

	void Update()
	{
		Fsm.Update();
	}

	void OnDisable()
	{
		fsm.Stop();
		restart = true;
	}

	void OnEnable()
	{
		if (!restart) return;
		restart = false;
		Fsm.Restart();
	}
}
