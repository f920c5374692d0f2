/*
 * Plays a dragon-wing sound on the frame this object drops from at or above the base's height to
 * below it: a 3D sound placed on this object for enemies, a 2D sound otherwise.
 */
using UnityEngine;

public class DragonFlyDetection : MonoBehaviour {
	
	public Transform m_Base;
	public bool m_IsEnemy;

	private Transform m_Transform;
	private GameObject m_GameObject;
	
	// isUnderThreshold must be true by default.
	private bool m_IsUnderThreshold = true;
	private bool m_WasUnderThreshold = true;
	
	public void Start() {
		m_Transform = this.transform;
		m_GameObject = this.gameObject;
	}
	
	public void Update() {

		// Both flags start true, so the very first frame can never play a sound.
		m_WasUnderThreshold = m_IsUnderThreshold;
		m_IsUnderThreshold = m_Transform.position.y < m_Base.transform.position.y;

		if (!m_WasUnderThreshold && m_IsUnderThreshold) {
			if (m_IsEnemy) {
				FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_DragonWing, m_GameObject);
			} else {
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_DragonWing);
			}
		}
	}
}
