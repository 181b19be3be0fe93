/*
 * Forwards a click to the GUI manager's RefreshTab3.
 */
using UnityEngine;

public class RefreshTab3 : MonoBehaviour 
{
	public void OnClick()
	{
		Managers.Gui.RefreshTab3();
	}
}
