using UnityEngine;

/// <summary>
/// Base of the game's screens. When the screen starts, its objects go on the screen's layer and the
/// screen is shown.
/// </summary>
public class AbstractScreen : MonoBehaviour
{
	/// <summary>
	/// The screen's camera.
	/// </summary>
	public Camera mCamera;

	/// <summary>
	/// The layer of the screen's objects; subclasses set it before Start.
	/// </summary>
	protected int m_Layer;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		gameObject.SetLayerRecursively(m_Layer);
		ShowScreen();
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void ShowScreen()
	{
	}

	protected void PlayButtonSfx()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_button);
	}
}
