/*
 * Calls Show or Hide on every active TransitionScript on this object and its children.
 */
using UnityEngine;

public class TransitionScriptParent : MonoBehaviour {

	public void ShowAll()
	{
		TransitionScript[] scripts = GetComponentsInChildren<TransitionScript>();
		
		foreach (TransitionScript s in scripts)
		{
			s.Show();
		}
	}
	
	public void HideAll()
	{
		TransitionScript[] scripts = GetComponentsInChildren<TransitionScript>();
		
		foreach (TransitionScript s in scripts)
		{
			s.Hide();
		}
	}
}
