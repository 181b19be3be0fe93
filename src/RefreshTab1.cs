/*
 * Forwards a click to the GUI manager's RefreshTab1.
 */
using UnityEngine;

public class RefreshTab1 : MonoBehaviour 
{
	public void OnClick()
	{
		Managers.Gui.RefreshTab1();
	}
}
