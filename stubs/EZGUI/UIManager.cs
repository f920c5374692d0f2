// Stand-in for the EZ GUI UI manager (the project's customised copy), written from the game's callers:
// the input lock counter, the list of UI cameras, and actions bound by name to controls. There is no
// pointer ray casting here: the host presses a control directly with Press.
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private static UIManager s_Instance;

	public static UIManager instance
	{
		get { return s_Instance; }
	}

	public List<EZCameraSettings> m_ListCameraSettings = new List<EZCameraSettings>();

	private int m_InputLocks;

	private void Awake()
	{
		if (s_Instance == null)
			s_Instance = this;
	}

	private void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	/// <summary>
	/// Puts the camera at the index (clamped to the list); a camera already in the list moves there.
	/// The ray depth only matters to pointer ray casts, which the stand-in does not do.
	/// </summary>
	public void AddCamera(Camera i_Camera, LayerMask i_Mask, float i_RayDepth, int i_Index)
	{
		Camera camera = i_Camera;
		m_ListCameraSettings.RemoveAll(s => s.camera == camera);

		EZCameraSettings settings = new EZCameraSettings();
		settings.camera = i_Camera;
		settings.mask = i_Mask;
		m_ListCameraSettings.Insert(Mathf.Clamp(i_Index, 0, m_ListCameraSettings.Count), settings);
	}

	/// <summary>
	/// Removes every entry of the camera.
	/// </summary>
	public void RemoveCamera(ref Camera i_Camera)
	{
		Camera camera = i_Camera;
		m_ListCameraSettings.RemoveAll(s => s.camera == camera);
	}

	/// <summary>
	/// Locks are counted: input comes back after as many unlocks as locks.
	/// </summary>
	public bool IsInputLocked()
	{
		return m_InputLocks > 0;
	}

	public void LockInput()
	{
		m_InputLocks++;
	}

	public void UnlockInput()
	{
		if (m_InputLocks > 0)
			m_InputLocks--;
	}

	/// <summary>
	/// Binds the method of the target's T script to the button for that pointer event; a method taking a
	/// string gets the argument.
	/// </summary>
	public static void AddAction<T>(IActionButton i_Button, GameObject i_Target, string i_Method, POINTER_INFO.INPUT_EVENT i_Event, string i_Argument) where T : MonoBehaviour
	{
		UIActionInfo info = new UIActionInfo();
		info.scriptWithMethodToInvoke = i_Target.GetComponent<T>();
		info.methodToInvoke = i_Method;
		info.sArgument = i_Argument;
		info.whenToInvoke = i_Event;
		i_Button.GetActionInfo().Add(info);
	}

	/// <summary>
	/// Host side: a finger taps the control and lifts. While the input is unlocked the control gets the
	/// TAP then the RELEASE event; an action that locks the input stops the rest. False when locked.
	/// </summary>
	public bool Press(UIButton i_Control)
	{
		if (IsInputLocked())
			return false;

		foreach (POINTER_INFO.INPUT_EVENT evt in new[] { POINTER_INFO.INPUT_EVENT.TAP, POINTER_INFO.INPUT_EVENT.RELEASE })
		{
			if (IsInputLocked() || i_Control == null)
				break;
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = evt;
			if (i_Control.EventMatchWithButton(evt))
				i_Control.InvokeAllMethodForEvent(ptr);
		}
		return true;
	}
}
