/*
 * Plays the object's animation when unpooled, then returns the object to the pool after one clip
 * length.
 */
using UnityEngine;

public class AutoPoolAnim : AbstractPoolObject {
	protected override void Awake() {
		base.Awake ();
		m_Animation = GetComponent<Animation>();
	}

	public override void OnUnpool() {
		m_Animation.Play(PlayMode.StopAll);
		// Started by name so OnDestroy can stop it by name; a 2 s clip pools after 2 s.
		StartCoroutine("AutoPool", m_Animation.clip.length);
	}

	public override void OnPool() {
		m_Animation.Stop();
		m_Animation.Rewind();
		// Resets the clip to its start for the next unpool.
		m_Animation[m_Animation.clip.name].time = 0f;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		StopCoroutine("AutoPool");
	}

	System.Collections.IEnumerator AutoPool(float i_Time) {
		yield return new WaitForSeconds(i_Time);
		PoolManager.Instance.PoolObject(gameObject);
	}
}
