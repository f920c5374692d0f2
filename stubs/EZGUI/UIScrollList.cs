// Stand-in for the EZ GUI scroll list, written from the game's callers: its items, a scroll position (0 at
// the first item, 1 at the last, beyond either end while over-scrolled) and the item it snaps to.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public List<GameObject> items = new List<GameObject>();

	public float ScrollPosition { get; set; }

	/// <summary>
	/// The item nearest the scroll position; null for an empty list.
	/// </summary>
	public GameObject SnappedItem
	{
		get
		{
			if (items.Count == 0)
				return null;
			return items[Mathf.RoundToInt(Mathf.Clamp01(ScrollPosition) * (items.Count - 1))];
		}
	}

	public void ClearList(bool i_Destroy)
	{
		if (i_Destroy)
			foreach (GameObject item in items)
				Destroy(item);
		items.Clear();
		ScrollPosition = 0f;
	}

	public void AddItem(GameObject i_Item)
	{
		i_Item.transform.parent = transform;
		items.Add(i_Item);
	}

	/// <summary>
	/// Jumps to the item (the game scrolls with a time of 0).
	/// </summary>
	public void ScrollToItem(int i_Index, float i_ScrollTime)
	{
		ScrollPosition = items.Count > 1 ? (float)i_Index / (items.Count - 1) : 0f;
	}

	protected virtual void Update()
	{
	}
}
