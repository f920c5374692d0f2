// Stand-in for the EZ GUI scroll list, written from the game's callers: its items, a scroll position (0 at
// the first item, 1 at the last, beyond either end while over-scrolled) and the item it snaps to.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public List<GameObject> items = new List<GameObject>();

	private float m_ScrollPosition;
	private float m_ScrollTarget;
	private float m_ScrollSpeed;
	private bool m_Scrolling;

	/// <summary>
	/// Setting it (a drag) stops a ScrollToItem glide.
	/// </summary>
	public float ScrollPosition
	{
		get { return m_ScrollPosition; }
		set
		{
			m_ScrollPosition = value;
			m_Scrolling = false;
		}
	}

	/// <summary>
	/// The item nearest the scroll position; null for an empty list.
	/// </summary>
	public GameObject SnappedItem
	{
		get
		{
			if (items.Count == 0)
				return null;
			return items[Mathf.RoundToInt(Mathf.Clamp01(m_ScrollPosition) * (items.Count - 1))];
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
	/// Glides to the item over the time; a time of 0 jumps there.
	/// </summary>
	public void ScrollToItem(int i_Index, float i_ScrollTime)
	{
		float target = items.Count > 1 ? (float)i_Index / (items.Count - 1) : 0f;
		if (i_ScrollTime <= 0f)
		{
			ScrollPosition = target;
			return;
		}
		m_ScrollTarget = target;
		m_ScrollSpeed = Mathf.Abs(target - m_ScrollPosition) / i_ScrollTime;
		m_Scrolling = true;
	}

	protected virtual void Update()
	{
		if (!m_Scrolling)
			return;
		float step = m_ScrollSpeed * Time.deltaTime;
		if (Mathf.Abs(m_ScrollTarget - m_ScrollPosition) <= step)
		{
			m_ScrollPosition = m_ScrollTarget;
			m_Scrolling = false;
		}
		else
		{
			m_ScrollPosition += m_ScrollTarget > m_ScrollPosition ? step : -step;
		}
	}
}
