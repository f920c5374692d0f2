/*
 * Waits for the main OBB expansion file: Start loads ApplicationLauncher at once if GetMainOBBPath
 * already returns a path, otherwise calls FetchOBB, and Update polls that path until it appears.
 */
using UnityEngine;

public class OBBDownloadScreen : AbstractScreen
{
	private float m_Progress;
	private bool m_Skipping;
	private bool m_Error;
	private string m_ExpPath;


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	[ContextMenu("Update")]
	protected override void Awake()
	{
		base.Awake();

		m_Progress = 0.0f;
		m_Skipping = false;
		m_Error = false;
	}

	protected override void Start()
	{
		base.Start();

		if (GooglePlayDownloader.GetMainOBBPath(m_ExpPath) != null)
			DisableDownloadScreen();

		if (!m_Skipping)
		{
			m_Progress = 0.0f;

			if (!m_Error)
			{
				GooglePlayDownloader.FetchOBB();
			}
		}
	}

	protected void DisableDownloadScreen()
	{
		Application.LoadLevel("ApplicationLauncher");

		m_Skipping = true;
	}

	protected override void Update()
	{
		base.Update();

		if (m_Error)
			return;

		if (!m_Skipping)
		{
			// Frame time adds up to a half-second poll, so at 60 fps a check runs about every 30
			// frames.
			m_Progress += Time.deltaTime;

			if (m_Progress >= 0.5f)
			{
				m_Progress = 0.0f;

				if (GooglePlayDownloader.GetMainOBBPath(m_ExpPath) != null)
				{
					DisableDownloadScreen();
					m_Skipping = true;
				}
			}
		}
	}
}
