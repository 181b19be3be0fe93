using UnityEngine;

/// <summary>
/// A tutorial step that shows an information board; the board's OK button ends the step.
/// </summary>
public class InfoTutorial : LinearTutorial
{
	public GameObject boardPrefab;

	private GameObject board;

	/// <summary>
	/// The board is made under this object. Its "@OKButton" child must carry UIButton and
	/// ObjectClickedScript, since without it the step could never end.
	/// </summary>
	protected override void ShowMe()
	{
		board = (GameObject)Instantiate(boardPrefab);
		board.transform.parent = transform;
		board.transform.localPosition = Vector3.zero;

		Managers.Audio.ShowBoard.Play();

		Transform okButton = board.transform.FindChild("@OKButton");
		okButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
		okButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
		okButton.GetComponent<ObjectClickedScript>().ObjectClicked += MoveNext;
	}

	protected override void Finish()
	{
		Destroy(board);
	}
}
