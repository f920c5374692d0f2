using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A titled group of the credits; its items are laid out under the title by CreditManager with the
/// group's margins.
/// </summary>
public class CreditGroup : BaseCreditObject
{
	public CreditManager m_CreditManagerRef = null;
	public List<GameObject> m_GroupItems = new List<GameObject>();
	public float m_MarginTop = 0f;
	public float m_MarginBot = 0f;
	public float m_MarginRight = 0f;
	public float m_MarginLeft = 0f;
	public StyleSheet.Display m_CurrentDisplay = StyleSheet.Display.BLOCK;
}
