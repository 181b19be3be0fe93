// Host's part (never used by the game's scripts): what EZ GUI's UIManager does with the pointer and the keyboard,
// i.e. raycasting the pointer to a control and calling its OnInput, and sending typed keys to the focused field.
using UnityEngine;

public static class EZHost
{
	/// <summary>The pointer moves onto the control (MOVE).</summary>
	public static void Hover(AutoSpriteControlBase control)
	{
		Send(control, POINTER_INFO.INPUT_EVENT.MOVE);
	}

	/// <summary>The pointer leaves the control (MOVE_OFF).</summary>
	public static void Unhover(AutoSpriteControlBase control)
	{
		Send(control, POINTER_INFO.INPUT_EVENT.MOVE_OFF);
	}

	/// <summary>A click: the pointer moves onto the control, presses and releases over it (MOVE, PRESS, TAP).</summary>
	public static void Click(AutoSpriteControlBase control)
	{
		Send(control, POINTER_INFO.INPUT_EVENT.MOVE);
		Send(control, POINTER_INFO.INPUT_EVENT.PRESS);
		Send(control, POINTER_INFO.INPUT_EVENT.TAP);
	}

	/// <summary>Clicks the control on the object (UIButton, toggle, tab, list item, text field...).</summary>
	public static void Click(GameObject go)
	{
		Click(go.GetComponent<AutoSpriteControlBase>());
	}

	/// <summary>Keys typed, to the text field that has UIManager's focus: '\b' deletes, '\n' commits.</summary>
	public static void Type(string typed)
	{
		UITextField field = UIManager.instance.FocusObject as UITextField;
		if (field != null && field.gameObject.active) field.OnKeyInput(typed);
	}

	/// <summary>An inactive control is not under the pointer: it gets nothing.</summary>
	private static void Send(AutoSpriteControlBase control, POINTER_INFO.INPUT_EVENT evt)
	{
		if (!control.gameObject.active) return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		control.OnInput(ref ptr);
	}
}
