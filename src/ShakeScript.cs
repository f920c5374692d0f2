/*
 * Shakes this object's position around a fixed origin for a set time, and can send a message when
 * the shake ends. DoShake records the origin and the amplitude and starts the run. Update then
 * calls ShakeObject every frame until progress reaches 1. ShakeComplete then moves the object back
 * to the origin and notifies the target.
 */
using UnityEngine;

public class ShakeScript : MonoBehaviour
{
		float m_lastRealTime;
		bool m_isRunning;
		float m_time;
		string m_callback;
		GameObject m_callbackTarget;
		float m_percentage;
		/// <summary>
		/// Index 0 holds the origin position, index 1 the amplitude on each axis, and index 2 the
		/// random offset applied this frame.
		/// </summary>
		Vector3[] m_vector3s;
		Transform m_transform;
		float m_runningTime;
	
		//initialize values
		void Awake ()
		{
				m_transform = transform;
		}
	
		public void DoShake (Vector3 i_amount, float i_time)
		{
				m_percentage = 0;
				m_time = i_time;
				m_lastRealTime = Time.realtimeSinceStartup;
				m_isRunning = true;
				m_runningTime = 0;
				// With no target, ShakeComplete sends no message after this shake, even if an
				// earlier call left a callback name in m_callback.
				m_callbackTarget = null;
		
				m_vector3s = new Vector3[3];
				m_vector3s [1] = i_amount;
				m_vector3s [0] = transform.position;
		}
	
		public void DoShake (Vector3 i_amount, float i_time, string i_callback, GameObject i_callbackTarget)
		{
		
				m_percentage = 0;
				m_time = i_time;
				m_callback = i_callback;
				m_callbackTarget = i_callbackTarget;
				m_lastRealTime = Time.realtimeSinceStartup;
				m_isRunning = true;
				m_runningTime = 0;
		
				m_vector3s = new Vector3[3];
				m_vector3s [1] = i_amount;
				m_vector3s [0] = transform.position;
		}
	
		void Update ()
		{
				if (m_isRunning) {
						if (m_percentage < 1.0f) {
								ShakeUpdate ();
						} else {
								ShakeComplete ();
						}
				}
		}
	
		void ShakeUpdate ()
		{
				ShakeObject ();
		}
	
		void ShakeComplete ()
		{
				m_isRunning = false;
				m_transform.position = m_vector3s [0];
				if (m_callbackTarget != null) {
						m_callbackTarget.SendMessage (m_callback);
				}
		}
	
		public void ShakeObject ()
		{
				if (m_percentage == 0) {
						m_transform.Translate (m_vector3s [1], Space.World);
				}
				// Returning to the origin before adding the new offset keeps offsets from adding
				// up across frames.
				m_transform.position = m_vector3s [0];
		
				// The amplitude shrinks linearly with progress; for example, an x amount of 1 at
				// 25% progress gives an x offset between -0.75 and 0.75.
				float tempPercent = 1.0f - m_percentage;
		
				m_vector3s [2].x = Random.Range (-m_vector3s [1].x * tempPercent, m_vector3s [1].x * tempPercent);
				m_vector3s [2].y = Random.Range (-m_vector3s [1].y * tempPercent, m_vector3s [1].y * tempPercent);
				m_vector3s [2].z = Random.Range (-m_vector3s [1].z * tempPercent, m_vector3s [1].z * tempPercent);
		
				m_transform.position += m_vector3s [2];
		
				// Progress uses unscaled real time, so the shake keeps the same pace when
				// Time.timeScale changes.
				m_runningTime += Time.realtimeSinceStartup - m_lastRealTime;
				m_percentage = m_runningTime / m_time;
				m_lastRealTime = Time.realtimeSinceStartup;
		}
}
