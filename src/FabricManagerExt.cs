using Fabric;
using UnityEngine;

/// <summary>
/// Plays the game's sounds through the Fabric audio middleware: each SoundEvent is posted as the Fabric
/// event of the same name.
/// </summary>
public class FabricManagerExt : MonoBehaviour
{
	public enum SoundEvent
	{
		ps_dr_slash,
		ps_dr_DragonWing,
		ps_dr_spitfiremeter,
		ps_dr_fireball,
		ps_dr_deflect,
		en_dr_DragonWing,
		en_dr_fs_hurt,
		en_dr_fs_dies,
		en_dr_dg_slash,
		en_dr_dg_hurt,
		en_dr_dg_dies,
		ui_button,
	}

	private static FabricManagerExt s_Instance;

	public static FabricManagerExt Instance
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

	public void PlaySFX_2D(SoundEvent i_Event)
	{
		EventManager.Instance.PostEvent(i_Event.ToString());
	}

	/// <summary>
	/// The sound comes from the emitter.
	/// </summary>
	public void PlaySFX_3D(SoundEvent i_Event, GameObject i_Emitter)
	{
		EventManager.Instance.PostEvent(i_Event.ToString(), i_Emitter);
	}
}
