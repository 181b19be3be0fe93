using UnityEngine;
using System.Collections;

/// <summary>
/// A tutorial whose done flag is saved with the game. It starts watching once loading is done,
/// unless it was already done.
/// </summary>
public abstract class SavableTutorial : AbstractTutorial
{
	[HideInInspector]
	public bool done;

	protected bool Done
	{
		get { return done; }
		set { done = value; }
	}

	void Start()
	{
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}

	void LoadingDone()
	{
		StartCoroutine(LoadingDoneCoroutine());
	}

	IEnumerator LoadingDoneCoroutine()
	{
		// Waits one frame after loading finishes, then starts only if the step is not done yet.
		yield return null;

		if( !Done )
			Init();
	}

	/// <summary>
	/// Hooks what the tutorial watches; runs once after loading, and not at all when Done.
	/// </summary>
	protected virtual void Init()
	{
	}
}
