using UnityEngine;

/// <summary>
/// CSS-like layout of a credits object on its camera sheet. Sizes and margins are percentages of the
/// sheet camera's view: of its height for vertical values, of its width for horizontal ones. Setting a
/// margin places the object in its parent: its centre sits margin_top below the parent's origin, midway
/// between the left and right margins, so a parent's children stack downward as their top margins grow.
/// Both spellings CreditManager uses (Width/width, Height/height, Margin_top/margin_top) name one value.
/// </summary>
public class StyleSheet : MonoBehaviour
{
	public enum Position
	{
		STATIC,
		RELATIVE
	}

	public enum Display
	{
		BLOCK
	}

	public Position position = Position.STATIC;
	public Display display = Display.BLOCK;
	// Width of a text's lines, in percent of the view width.
	public float widthCaret = 100f;

	#region private
	[SerializeField]
	private Camera m_CameraSheet = null;
	[SerializeField]
	private float m_Width = 100f;
	[SerializeField]
	private float m_Height = 10f;
	[SerializeField]
	private float m_MarginTop = 0f;
	[SerializeField]
	private float m_MarginBottom = 0f;
	[SerializeField]
	private float m_MarginRight = 0f;
	[SerializeField]
	private float m_MarginLeft = 0f;
	#endregion

	/// <summary>
	/// Places the object from its margins in the view of its camera sheet; without a camera it stays put.
	/// </summary>
	private void Place()
	{
		if (m_CameraSheet == null)
		{
			return;
		}
		float viewHeight = m_CameraSheet.orthographicSize * 2f;
		float viewWidth = viewHeight * m_CameraSheet.aspect;
		Vector3 localPosition = transform.localPosition;
		localPosition.x = (m_MarginLeft - m_MarginRight) / 200f * viewWidth;
		localPosition.y = -m_MarginTop / 100f * viewHeight;
		transform.localPosition = localPosition;
	}

	#region Properties
	/// <summary>
	/// The camera whose view the percentages measure.
	/// </summary>
	public Camera CameraSheet
	{
		get { return m_CameraSheet; }
	}

	/// <summary>
	/// Puts the object on that camera's sheet and places it there.
	/// </summary>
	public Camera CameraSheetActive
	{
		set { m_CameraSheet = value; Place(); }
	}

	public float Width
	{
		set { m_Width = value; }
	}

	public float width
	{
		set { Width = value; }
	}

	public float Height
	{
		get { return m_Height; }
		set { m_Height = value; }
	}

	public float height
	{
		set { Height = value; }
	}

	public float Margin_top
	{
		set { m_MarginTop = value; Place(); }
	}

	public float margin_top
	{
		set { Margin_top = value; }
	}

	public float Margin_bottom
	{
		set { m_MarginBottom = value; }
	}

	public float Margin_right
	{
		set { m_MarginRight = value; Place(); }
	}

	public float Margin_left
	{
		set { m_MarginLeft = value; Place(); }
	}
	#endregion
}
