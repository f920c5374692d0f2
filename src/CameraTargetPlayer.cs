/*
 * Parents itself to the main camera on wake and hands out a random child transform as a target;
 * the first instance becomes the static Instance.
 */
using UnityEngine;

public class CameraTargetPlayer : MonoBehaviour 
{
	private static CameraTargetPlayer mInstance;
	
	public static CameraTargetPlayer Instance
	{
		get { return mInstance; }
	}
	
	// Use this for initialization
	void Awake () 
	{
		if(mInstance == null)
		{
			mInstance = this;
		}
		
		transform.parent = Camera.main.gameObject.transform;
		transform.localRotation = Quaternion.identity;
		
	}
	
	public Transform GetRandomTarget()
	{
		return transform.GetChild( Random.Range( 0, transform.childCount ) );
	}
}
