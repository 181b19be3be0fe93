// Stand-in for EZ GUI's SpriteText: a text label that keeps what was written and how it is set out; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public float characterSize = 1f;
	public float characterSpacing = 1f;
	public float lineSpacing = 1.1f;
	public float maxWidth = 0f;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public float CharacterSpacing
	{
		get { return characterSpacing; }
		set { characterSpacing = value; }
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetLineSpacing(float spacing)
	{
		lineSpacing = spacing;
	}
}
