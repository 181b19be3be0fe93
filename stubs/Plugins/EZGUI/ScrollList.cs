// Stand-in for EZ GUI's UIScrollList and UIListItem: a list of items made from a prefab, one of them selected.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	private readonly List<UIListItem> items = new List<UIListItem>();
	private UIListItem selected;

	public int Count
	{
		get { return items.Count; }
	}

	public UIListItem SelectedItem
	{
		get { return selected; }
	}

	/// <summary>Adds a copy of the prefab, labelled with the text, at the end of the list.</summary>
	public UIListItem CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null) item = go.AddComponent<UIListItem>();
		item.list = this;
		item.Index = items.Count;
		item.Text = text;
		items.Add(item);
		return item;
	}

	/// <summary>Empties the list; the items' objects are destroyed when destroy is true.</summary>
	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in items)
		{
			item.list = null;
			if (destroy) Destroy(item.gameObject);
		}
		items.Clear();
		selected = null;
	}

	public void SetSelectedItem(int index)
	{
		selected = items[index];
	}

	/// <summary>Read by the host: the item at that place.</summary>
	public UIListItem GetItem(int index)
	{
		return items[index];
	}

	internal void Select(UIListItem item)
	{
		selected = item;
	}
}

/// <summary>An item of a UIScrollList: a button that selects itself when clicked.</summary>
public class UIListItem : UIButton
{
	internal UIScrollList list;

	public int Index { get; internal set; }

	protected override void Tapped()
	{
		if (list != null) list.Select(this);
		base.Tapped();
	}
}
