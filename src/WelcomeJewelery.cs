/*
 * Info tutorial shown half a second after the first swap away from the cave, but only in a game
 * that was not restored from a save.
 */
using UnityEngine;
using System.Collections;

public class WelcomeJewelery : InfoTutorial
{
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
		yield return null;

		if( !SaveGameManager.instance.RestoredGame )
			Managers.Objects.CaveJewelerySwapManager.Swap += Swap;
	}

	void Swap( bool toCave )
	{
		if(!toCave)
		{
			StartCoroutine(SwapCoroutine());
		}
	}

	IEnumerator SwapCoroutine()
	{
		// The handler stays subscribed during this half second, so another swap away from the cave
		// in that window starts a second coroutine.
		yield return new WaitForSeconds(0.5f);
		Show();
		Managers.Objects.CaveJewelerySwapManager.Swap -= Swap;
	}
}
