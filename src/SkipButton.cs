/*
 * Sends a button click on to the tutorial manager's skip prompt.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour
{
	public void OnClick()
	{
		Managers.Objects.TutorialManager.ShowSkipTutorial();
	}
}
