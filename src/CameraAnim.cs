/*
 * Forwards each angle the player character reports to a named animator float, subscribing on Start
 * and unsubscribing on destroy.
 */
using UnityEngine;

public class CameraAnim : MonoBehaviour 
{
	public Animator			m_Animator;
	public string			m_ParamName;
	
	#region

	/// <summary>
	/// Destroy method
	/// </summary>
	void OnDestroy()
	{
		PlayerCharacter.CallbackAngle -= SetAngle;
	}

	void Start ()
	{
		PlayerCharacter.CallbackAngle += SetAngle;
	}

	private void SetAngle(float i_Value)
	{
		m_Animator.SetFloat(m_ParamName, i_Value);
	}

	#endregion

}
