using UnityEngine;

/// <summary>
/// The level's environment.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
	public Transform					mLightProbeAnchor;

	private static EnvironmentManager	mInstance;

	public static EnvironmentManager Instance
	{
		get { return mInstance; }
	}

	void Awake()
	{
		mInstance = this;
	}
}
