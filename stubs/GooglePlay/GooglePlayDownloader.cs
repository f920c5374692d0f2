// Stand-in for the Google Play expansion file (OBB) downloader plugin, written from the game's callers.
// There is no app store here: nothing is downloaded, and the path query looks for the main expansion
// file on disk.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no store, no expansion file is fetched");
	}

	/// <summary>
	/// The main expansion file ("main.*.obb") in the folder (the persistent data folder when null), or null
	/// while there is none.
	/// </summary>
	public static string GetMainOBBPath(string i_ExpansionPath)
	{
		string folder = i_ExpansionPath ?? Application.persistentDataPath;
		if (!Directory.Exists(folder))
			return null;
		string[] files = Directory.GetFiles(folder, "main.*.obb");
		return files.Length > 0 ? files[0] : null;
	}
}
