/*
 * Gives screens a camera, the Hud layer and a neighbour screen list that Start registers with
 * ScreenManager and OnDestroy unregisters, also returning the camera to UIManager; each manager
 * call is skipped when that manager is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseScreen : AbstractScreen
{
	public List<ApplicationConfig.SCREEN> m_NeighbourScreenList = new List<ApplicationConfig.SCREEN>();

	protected override void Awake()
	{
		base.Awake();

		if (mCamera == null)
		{
			mCamera = transform.FindChild("Camera/Camera").GetComponent<Camera>();
		}
	}

	protected override void Start()
	{
		// Set before base.Start so that call runs with m_Layer already holding the Hud layer.
		m_Layer = LayerMask.NameToLayer(ApplicationConfig.LAYER.Hud.ToString());

		if (ScreenManager.Instance != null)
		{
			ScreenManager.Instance.RegisterScreensToLoad(m_NeighbourScreenList);
		}

		base.Start();
	}

	protected override void OnDestroy()
	{
		if (UIManager.instance != null)
		{
			UIManager.instance.RemoveCamera(ref mCamera);
		}

		if (ScreenManager.Instance != null)
		{
			ScreenManager.Instance.UnregisterScreensToLoad(m_NeighbourScreenList);
		}

		base.OnDestroy();
	}

	public virtual void UnlockScreen() {}
}
