// Stand-in for EZ GUI's panels: UIPanelBase, UIPanel and UIPanelManager, which keeps which of its panels is in.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
	/// <summary>The panel's place in its manager's order (MoveForward goes up it).</summary>
	public int index;
	private bool isIn;

	/// <summary>Read by the host: whether the panel is brought in.</summary>
	public bool IsIn
	{
		get { return isIn; }
	}

	public void BringIn()
	{
		isIn = true;
	}

	public void Dismiss()
	{
		isIn = false;
	}
}

public class UIPanel : UIPanelBase
{
}

public class UIPanelManager : MonoBehaviour
{
	private UIPanelBase curPanel;

	/// <summary>The panel that is in (null before any).</summary>
	public UIPanelBase CurrentPanel
	{
		get { return curPanel; }
	}

	/// <summary>Dismisses the panel that is in and brings in this one.</summary>
	public void BringIn(UIPanelBase panel)
	{
		if (curPanel == panel) return;
		if (curPanel != null) curPanel.Dismiss();
		curPanel = panel;
		if (panel != null) panel.BringIn();
	}

	/// <summary>Brings in the panel after the current one in index order (the first when none is in); false at the end.</summary>
	public bool MoveForward()
	{
		List<UIPanelBase> panels = new List<UIPanelBase>(GetComponentsInChildren<UIPanelBase>(true));
		panels.Sort((a, b) => a.index.CompareTo(b.index));
		int next = curPanel == null ? 0 : panels.IndexOf(curPanel) + 1;
		if (next >= panels.Count) return false;
		BringIn(panels[next]);
		return true;
	}
}
