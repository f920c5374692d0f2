using UnityEngine;

/// <summary>
/// A logo in the credits; CreditManager.UpdateLogo puts m_Material on its renderer and names the object
/// m_NameID.
/// </summary>
public class CreditLogo : BaseCreditObject
{
	public CreditManager m_CreditManagerRef = null;
	public Material m_Material = null;
	public string m_NameID = "";
}
