/*
 * Opens the quest description when its box collider is clicked.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ShowQuestDescriptionScript : MonoBehaviour
{
	void OnMouseDown()
	{
		Managers.Objects.QuestManager.ShowQuestDescription();
	}
}
