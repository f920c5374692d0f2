using UnityEngine;

/// <summary>
/// Shows the asset of the current language on this object: when it starts, and again each time the
/// language changes (LocalizationManager calls LocalizeAsset on every active instance).
/// </summary>
public class LocalizedAsset : MonoBehaviour
{
	/// <summary>
	/// Name of the asset in the folder Languages/Assets/CODE of each language.
	/// </summary>
	public string m_AssetName;

	void Start()
	{
		LocalizeAsset();
	}

	public void LocalizeAsset()
	{
		Object l_Asset = LocalizationManager.Instance.GetAsset(m_AssetName);

		// A texture goes on the renderer's material, a material replaces it; nothing found leaves
		// the object as it is.
		if (l_Asset is Texture)
		{
			renderer.material.mainTexture = (Texture)l_Asset;
		}
		else if (l_Asset is Material)
		{
			renderer.material = (Material)l_Asset;
		}
	}
}
