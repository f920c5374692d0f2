// Stand-in for the EZ GUI progress bar, written from the game's callers: a fill value from 0 to 1 and a
// colour (there is no renderer to draw them).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	private float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp01(value); }
	}

	public Color Color;
}
