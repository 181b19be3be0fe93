/*
 * Commits the linked text field's entry when the button is clicked.
 */
using UnityEngine;

public class CommitNameButton : MonoBehaviour {
	
	public UITextField nameTextField;

	public void OnClick () {
		nameTextField.Commit();
	}
}
