// Stand-in for EZ GUI's controls: POINTER_INFO, EZInputDelegate, AutoSpriteControlBase, UIButton, UIStateToggleBtn,
// UIPanelTab, UIProgressBar and UISlider. Nothing is drawn; state, sounds and callbacks are real.
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>What the pointer did to a control.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		TAP,
		MOVE,
		MOVE_OFF
	}

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class AutoSpriteControlBase : AutoSpriteBase
{
	public string text = "";
	public AudioSource soundOnOver;
	public AudioSource soundOnClick;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	[SerializeField] private bool enabledForInput = true;
	private EZInputDelegate inputDelegate;
	protected bool pointerOver;
	protected bool pressed;

	/// <summary>A disabled control ignores input.</summary>
	public bool controlIsEnabled
	{
		get { return enabledForInput; }
		set
		{
			enabledForInput = value;
			pointerOver = false;
			pressed = false;
		}
	}

	/// <summary>The control's label; a SpriteText among its children shows it too.</summary>
	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			SpriteText label = GetComponentInChildren<SpriteText>();
			if (label != null) label.Text = text;
		}
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	/// <summary>The entry point for pointer input, called by the host (EZ GUI's UIManager calls it for the control
	/// under the pointer; see EZHost). The input delegates see the event first, then the control reacts.</summary>
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled) return;
		if (inputDelegate != null) inputDelegate(ref ptr);
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.MOVE:
				if (!pointerOver && soundOnOver != null) soundOnOver.Play();
				pointerOver = true;
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				pointerOver = false;
				pressed = false;
				break;
			case POINTER_INFO.INPUT_EVENT.PRESS:
				pointerOver = true;
				pressed = true;
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
				pressed = false;
				Tapped();
				break;
		}
	}

	/// <summary>A click: the click sound plays and the method is called on the script.</summary>
	protected virtual void Tapped()
	{
		if (soundOnClick != null) soundOnClick.Play();
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		MethodInfo method = null;
		for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null && method == null; t = t.BaseType)
		{
			method = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		}
		if (method == null)
		{
			Debug.LogError(scriptWithMethodToInvoke.GetType().Name + " has no method " + methodToInvoke + " for " + name);
			return;
		}
		try
		{
			IEnumerator routine = method.Invoke(scriptWithMethodToInvoke, null) as IEnumerator;
			if (routine != null) scriptWithMethodToInvoke.StartCoroutine(routine);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public CONTROL_STATE controlState
	{
		get
		{
			if (!controlIsEnabled) return CONTROL_STATE.DISABLED;
			if (pressed) return CONTROL_STATE.ACTIVE;
			return pointerOver ? CONTROL_STATE.OVER : CONTROL_STATE.NORMAL;
		}
	}
}

/// <summary>A button that steps through its states, one a click.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase
{
	/// <summary>How many states the button has (set in the inspector).</summary>
	public int stateCount = 2;
	private int state;

	public int StateNum
	{
		get { return state; }
	}

	public void SetToggleState(int s)
	{
		state = Mathf.Clamp(s, 0, stateCount - 1);
	}

	protected override void Tapped()
	{
		state = (state + 1) % stateCount;
		base.Tapped();
	}
}

public class UIPanelTab : AutoSpriteControlBase
{
}

public class UIProgressBar : AutoSpriteControlBase
{
	private float value;

	/// <summary>How full the bar is, kept within 0..1.</summary>
	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	private float value;

	/// <summary>The knob's position, within 0..1.</summary>
	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}
