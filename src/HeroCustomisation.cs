/*
 * Attaches the hero's equipped weapon, shield and flag models, a shadow projector and a nation
 * shop effect to tag transforms. Each update method destroys the current instance for its slot and
 * asks Data.Load for the new object. The matching On*Loaded callback then instantiates it, parents
 * it to the slot's tag with zero local position and rotation and unit scale, and sets its layer.
 * The layer is Default while a LevelManager instance exists and Hud otherwise. The shadow is only
 * created when no LevelManager exists.
 */
using UnityEngine;

public class HeroCustomisation : MonoBehaviour {

	public Transform m_TAG_Flag;
	public Transform m_TAG_Weapon;
	public Transform m_TAG_Shield;
	public Transform m_TAG_Shadow;

	public GameObject[] m_FX_Sword_Shop;
	public GameObject[] m_FX_Shield_Shop;
	public GameObject[] m_FX_Flag_Shop;



	private GameObject m_Current_Flag = null;
	private GameObject m_Current_Weapon = null;
	private GameObject m_Current_Shield = null;
	private GameObject m_Current_Shadow = null;



	/// <summary>
	/// Effect spawned by ShowFxNation; it is destroyed by the next ShowFxNation or UpdateItems
	/// call.
	/// </summary>
	private GameObject m_Current_FXNation = null;

	void Start () 
	{
		if(m_Current_Shadow != null)
		{
			Destroy(m_Current_Shadow);
			m_Current_Shadow = null;
		}

		UpdateItemsForEquip();
	}

	/// <summary>
	/// Reads the weapon, flag and shield currently equipped from CurrentUserManager and rebuilds
	/// all three slots. It then requests the shadow projector, which OnShadowLoaded attaches.
	/// </summary>
	public void UpdateItemsForEquip()
	{
		PartItem l_Weapon = null;
		PartItem l_Shield = null;
		PartItem l_Flag = null;


		l_Weapon = CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Weapon);
		l_Flag = CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Flag);
		l_Shield = CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Shield);

		UpdateItems(l_Weapon, l_Shield, l_Flag);

		Data.Load("LightProbes","Hero_ShadowProjector",typeof(GameObject),OnShadowLoaded);
	}

	/// <summary>
	/// Clears the nation effect and all three item instances first, then loads only the parts that
	/// are non-null. A null part leaves its slot empty rather than keeping the old model.
	/// </summary>
	public void UpdateItems(PartItem _Weapon, PartItem _Shield, PartItem _Flag)
	{
		if(m_Current_FXNation != null)
		{
			Destroy(m_Current_FXNation);	
		}

		if(m_Current_Flag != null)
		{
			Destroy(m_Current_Flag);	
		}

		if(m_Current_Weapon != null)
		{
			Destroy(m_Current_Weapon);	
		}
		
		if(m_Current_Shield != null)
		{
			Destroy(m_Current_Shield);	
		}
		
		// WEAPON
		if(_Weapon != null)
			Data.Load(_Weapon.m_InfoStat.MeshPath,_Weapon.m_InfoStat.m_MeshName,typeof(GameObject),OnWeaponLoaded);
		
		// SHIELD
		if(_Shield != null)
			Data.Load(_Shield.m_InfoStat.MeshPath,_Shield.m_InfoStat.m_MeshName,typeof(GameObject),OnShieldLoaded);
		
		// FLAG
		if(_Flag != null)
			Data.Load(_Flag.m_InfoStat.MeshPath,_Flag.m_InfoStat.m_MeshName,typeof(GameObject),OnFlagLoaded);
	}

	/// <summary>
	/// Single-slot variant of UpdateItems: only the weapon is replaced, and the nation effect and
	/// the other slots are left untouched.
	/// </summary>
	public void UpdateItemWeapon(PartItem _Weapon)
	{
		if(m_Current_Weapon != null)
		{
			Destroy(m_Current_Weapon);	
		}
		
		// WEAPON
		if(_Weapon != null)
			Data.Load(_Weapon.m_InfoStat.MeshPath,_Weapon.m_InfoStat.m_MeshName,typeof(GameObject),OnWeaponLoaded);
	}

	public void UpdateItemFlag(PartItem _Flag)
	{
		if(m_Current_Flag != null)
		{
			Destroy(m_Current_Flag);	
		}
		
		// FLAG
		if(_Flag != null)
			Data.Load(_Flag.m_InfoStat.MeshPath,_Flag.m_InfoStat.m_MeshName,typeof(GameObject),OnFlagLoaded);
	}

	public void UpdateItemShield(PartItem _Shield)
	{
		if(m_Current_Shield != null)
		{
			Destroy(m_Current_Shield);	
		}
		
		// SHIELD
		if(_Shield != null)
			Data.Load(_Shield.m_InfoStat.MeshPath,_Shield.m_InfoStat.m_MeshName,typeof(GameObject),OnShieldLoaded);
	}




	/// <summary>
	/// Load callback for the weapon; a null object leaves the slot empty.
	/// </summary>
	public void OnWeaponLoaded(string _id, UnityEngine.Object _obj)
	{
		if(_obj != null)
		{
			m_Current_Weapon = Instantiate(_obj) as GameObject;
			m_Current_Weapon.transform.parent = m_TAG_Weapon;
			m_Current_Weapon.transform.localPosition = Vector3.zero;
			m_Current_Weapon.transform.localRotation = Quaternion.identity;
			m_Current_Weapon.transform.localScale = Vector3.one;

			// A LevelManager instance decides the layer: Default inside a level, Hud when there is
			// none.
			if(LevelManager.Instance != null)
				AbstractPopup.SetLayerRecursively(m_Current_Weapon , LayerMask.NameToLayer("Default"));
			else
				AbstractPopup.SetLayerRecursively(m_Current_Weapon , LayerMask.NameToLayer("Hud"));
		}
	}
	
	
	public void OnShieldLoaded(string _id, UnityEngine.Object _obj)
	{
		if(_obj != null)
		{
			m_Current_Shield = Instantiate(_obj) as GameObject;
			m_Current_Shield.transform.parent = m_TAG_Shield;
			m_Current_Shield.transform.localPosition = Vector3.zero;
			m_Current_Shield.transform.localRotation = Quaternion.identity;
			m_Current_Shield.transform.localScale = Vector3.one;

			if(LevelManager.Instance != null)
				AbstractPopup.SetLayerRecursively(m_Current_Shield , LayerMask.NameToLayer("Default"));
			else
				AbstractPopup.SetLayerRecursively(m_Current_Shield , LayerMask.NameToLayer("Hud"));
		}

	}
	
	public void OnFlagLoaded(string _id, UnityEngine.Object _obj)
	{
		if(_obj != null)
		{
			m_Current_Flag = Instantiate(_obj) as GameObject;

			m_Current_Flag.transform.parent = m_TAG_Flag;
			m_Current_Flag.transform.localPosition = Vector3.zero;
			m_Current_Flag.transform.localRotation = Quaternion.identity;
			m_Current_Flag.transform.localScale = Vector3.one;
			
			if(LevelManager.Instance != null)
				AbstractPopup.SetLayerRecursively(m_Current_Flag , LayerMask.NameToLayer("Default"));
			else
				AbstractPopup.SetLayerRecursively(m_Current_Flag , LayerMask.NameToLayer("Hud"));
		}
	}

	/// <summary>
	/// The shadow is only built when no LevelManager exists. Any earlier shadow is destroyed first,
	/// so repeated UpdateItemsForEquip calls leave a single instance. It always goes on the
	/// Hud_Shadow layer.
	/// </summary>
	public void OnShadowLoaded(string _id, UnityEngine.Object _obj)
	{
		if(_obj != null && LevelManager.Instance == null)
		{
			if(m_Current_Shadow != null)
			{
				Destroy(m_Current_Shadow);
			}
			m_Current_Shadow = Instantiate(_obj) as GameObject;
			m_Current_Shadow.transform.parent = m_TAG_Shadow;
			m_Current_Shadow.transform.localPosition = Vector3.zero;
			m_Current_Shadow.transform.localRotation = Quaternion.identity;
			m_Current_Shadow.transform.localScale = Vector3.one;
			
			AbstractPopup.SetLayerRecursively(m_Current_Shadow , LayerMask.NameToLayer("Hud_Shadow"));
		}
	}


	/// <summary>
	/// The nation enum's integer value indexes the category's prefab array. For example, a nation
	/// with value 2 and a two-entry m_FX_Sword_Shop fails 2 &lt; 2, so no effect is spawned. Sword
	/// effects sit under the weapon tag, shield effects under the shield tag, and flag effects
	/// under this object's own transform.
	/// </summary>
	public void ShowFxNation(CustomisationScreen.Customisation_Category _cat, GlobalStat.NATION _nation)
	{
		if(m_Current_FXNation != null)
		{
			Destroy(m_Current_FXNation);
			m_Current_FXNation = null;
		}

		Transform l_Tag = m_TAG_Flag;

		switch(_cat)
		{
		case CustomisationScreen.Customisation_Category.SWORD:
			if((int)_nation < m_FX_Sword_Shop.Length)
			{
				m_Current_FXNation = Instantiate(m_FX_Sword_Shop[(int)_nation]) as GameObject;
				l_Tag = m_TAG_Weapon;
			}
			break;
		case CustomisationScreen.Customisation_Category.SHIELD:
			if((int)_nation < m_FX_Shield_Shop.Length)
			{
				m_Current_FXNation = Instantiate(m_FX_Shield_Shop[(int)_nation]) as GameObject;
				l_Tag = m_TAG_Shield;
			}
			break;
		case CustomisationScreen.Customisation_Category.FLAG:
			if((int)_nation < m_FX_Flag_Shop.Length)
			{
				m_Current_FXNation = Instantiate(m_FX_Flag_Shop[(int)_nation]) as GameObject;
				l_Tag = transform;
				// Needs a flag model already loaded whose first child has a child; that grandchild
				// is switched on alongside the flag effect.
				m_Current_Flag.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			}
			break;
		}

		if(m_Current_FXNation != null)
		{
			// Only position and rotation are reset here; the effect keeps the local scale it was
			// instantiated with.
			m_Current_FXNation.transform.parent = l_Tag;
			m_Current_FXNation.transform.localPosition = Vector3.zero;
			m_Current_FXNation.transform.localRotation = Quaternion.identity;
		}

	}

}
