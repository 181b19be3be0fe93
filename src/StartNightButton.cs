/*
 * Starts the night through the cave game manager when clicked.
 */
using UnityEngine;

public class StartNightButton : MonoBehaviour
{
	public void OnClick()
	{
		Managers.Objects.CaveGameManager.StartNight();
	}
	
}
