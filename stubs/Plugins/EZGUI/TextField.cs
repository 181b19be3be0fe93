// Stand-in for EZ GUI's keyboard input: IKeyFocusable, EZKeyboardCommitDelegate and UITextField.
using UnityEngine;

/// <summary>A control that takes the keyboard when UIManager gives it the focus.</summary>
public interface IKeyFocusable
{
	string Content { get; }
}

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	private EZKeyboardCommitDelegate commitDelegate;

	public string Content
	{
		get { return Text; }
	}

	public void SetCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	/// <summary>Ends the editing: the commit delegate gets the field.</summary>
	public void Commit()
	{
		if (commitDelegate != null) commitDelegate(this);
	}

	/// <summary>The entry point for the keys typed while the field has the focus, called by the host (EZ GUI's
	/// UIManager sends them; see EZHost.Type): '\b' deletes the last character, '\n' commits.</summary>
	public void OnKeyInput(string typed)
	{
		if (!controlIsEnabled) return;
		foreach (char c in typed)
		{
			if (c == '\n' || c == '\r') Commit();
			else if (c == '\b') Text = Text.Length > 0 ? Text.Substring(0, Text.Length - 1) : Text;
			else Text = Text + c;
		}
	}

	/// <summary>A click gives the field the focus.</summary>
	protected override void Tapped()
	{
		UIManager.instance.FocusObject = this;
		base.Tapped();
	}
}
