using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the popups: ShowPopup loads the popup prefab from "Popups" and instantiates it. The open popups
/// stay in m_ListPopup until they are destroyed.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager s_Instance;

	public List<GameObject> m_ListPopup = new List<GameObject>();

	public static PopupManager Instance
	{
		get { return s_Instance; }
	}

	private void Awake()
	{
		if (s_Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_Instance = this;
	}

	private void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	private void Update()
	{
		m_ListPopup.RemoveAll(i_Popup => i_Popup == null);
	}

	public void ShowPopup(ApplicationConfig.POPUP i_Popup)
	{
		Data.Load("Popups", i_Popup.ToString(), typeof(GameObject), new Callback<string, Object>(OnPopupLoaded));
	}

	private void OnPopupLoaded(string i_Token, Object i_Popup)
	{
		m_ListPopup.Add(Instantiate(i_Popup) as GameObject);
	}
}
