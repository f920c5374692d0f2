// Stand-in for the EZ GUI packed sprite, written from the game's callers: it keeps the animation it was
// told to play, by index or by name (the names are the sprite's animations, in index order).
using System.Collections.Generic;
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public List<string> animations = new List<string>();

	private int m_CurrentAnim = -1;

	/// <summary>
	/// The index of the animation playing; -1 before any.
	/// </summary>
	public int CurrentAnim
	{
		get { return m_CurrentAnim; }
	}

	public void PlayAnim(int i_Index)
	{
		m_CurrentAnim = i_Index;
	}

	/// <summary>
	/// A name the sprite has no animation for plays nothing.
	/// </summary>
	public void PlayAnim(string i_Name)
	{
		int index = animations.IndexOf(i_Name);
		if (index >= 0)
			PlayAnim(index);
	}
}
