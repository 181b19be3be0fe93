/*
 * Info tutorial that starts the next quest after the base finish completes.
 */
using UnityEngine;

public class WelcomeBoard : InfoTutorial
{
	protected override void Finish()
	{
		base.Finish();
		Managers.Objects.QuestManager.StartNextQuest();
	}
}
