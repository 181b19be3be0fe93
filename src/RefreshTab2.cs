/*
 * Forwards a click to the GUI manager's RefreshTab2.
 */
using UnityEngine;

public class RefreshTab2 : MonoBehaviour 
{
	public void OnClick()
	{
		Managers.Gui.RefreshTab2();
	}
}
