/*
 * Runs a back callback on Escape when no popup is listed, and on unlock registers this screen's
 * camera with the UI manager, inserting it into the camera settings list while popups exist or
 * passing it to AddCamera with the Hud mask otherwise.
 */
using UnityEngine;

public class UIScreen : BaseScreen
{
	public Callback m_AndroidBackMethod;

	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape) && PopupManager.Instance.m_ListPopup.Count == 0 && m_AndroidBackMethod != null)
		{
			m_AndroidBackMethod();
		}
	}

	public override void UnlockScreen()
	{
		base.UnlockScreen();
		if (UIManager.instance != null)
		{
			if (PopupManager.Instance.m_ListPopup.Count > 0)
			{
				var index = 0;
				if (UIManager.instance.m_ListCameraSettings.Count > 0)
				{
					// An entry whose mask is this screen's layer mask is replaced at its own index,
					// keeping the camera order behind popups.
					var i = UIManager.instance.m_ListCameraSettings.FindIndex(CameraSet => (int)CameraSet.mask == 1 << m_Layer);
					if (i != -1)
					{
						UIManager.instance.m_ListCameraSettings.RemoveAt(i);
						index = i;	
					}
				}
				var cameraSet = new EZCameraSettings();
				cameraSet.camera = mCamera;
				cameraSet.mask = mCamera.cullingMask;
				// When no entry matches this screen's layer, index stays 0, so the camera goes
				// first in the list.
				UIManager.instance.m_ListCameraSettings.Insert(index,cameraSet);
			}
			else
			{
				UIManager.instance.AddCamera(mCamera, 1 << LayerMask.NameToLayer("Hud"), float.PositiveInfinity, 0);
			}
		}
	}
}
