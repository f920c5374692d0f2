/*
 * Runs a single-instance full-screen overlay. Each time the object is enabled, it fades its
 * material's _MainColor from mStartColor to mEndColor over mDuration seconds and then disables
 * itself. It starts disabled, so enabling it triggers the flash.
 */
using UnityEngine;

public class FullScreenHurtFX : MonoBehaviour
{
	public Color mStartColor = Color.clear;
	
	public Color mEndColor = Color.red;
	
	public float mDuration = 0.5f;
	
	private Material mMat;
	
	private float mStartFadeTime;
	
	private static FullScreenHurtFX m_Instance = null;

	public static FullScreenHurtFX Instance
	{
		get { return m_Instance; }
	}

	private void Awake()
    {
        // sharedMaterial means the colour change applies to every renderer using this material
        // asset.
        mMat = GetComponent<MeshRenderer>().sharedMaterial;
		
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else if (m_Instance != this)
		{	
			Destroy(gameObject);
		}

        gameObject.SetActive(false);
    }
	
	private void OnEnable()
	{
		mStartFadeTime = Time.time;
		mMat.SetColor("_MainColor", mStartColor);
	}
	
	void Update () 
	{
		float lElapsedTime = Time.time - mStartFadeTime;
		
		// Lerp clamps its parameter, so after mDuration the colour holds at mEndColor.
		mMat.SetColor("_MainColor", Color.Lerp(mStartColor, mEndColor, lElapsedTime / mDuration));
		
		if (lElapsedTime > mDuration)
		{
			gameObject.SetActive(false);
		}
	}
}
