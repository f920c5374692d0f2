/*
 * Raises a pooled environment chunk from below ground toward y = 0 as the player character
 * approaches it on the horizontal plane. When the chunk leaves the pool, it is placed at
 * EnvironmentManager's start height and random pooled props go into its slots. When the chunk is
 * pooled again, the first child of each slot goes back to the pool. Path gives access to a child
 * Spline found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentInfo : AbstractPoolObject
{
	public Transform mNextEnvPos;

	public List<Transform> mPropSlots;
	
	/// <summary>
	/// Found among the children in Awake; stays null if no child has a Spline.
	/// </summary>
	private Spline mPath;

	public Spline Path
	{
		get { return mPath; }
	}
	
	protected override void Awake ()
    {
        base.Awake ();

		mPath = transform.GetComponentInChildren<Spline>();
	}

	private void Update()
	{
		Vector3 lPos = transform.position;

		// A chunk at or above ground needs no lifting, so only submerged chunks do the work below.
		if (lPos.y >= 0)
        {
            return;
		}

		// The player's own y replaces the chunk's y, so only horizontal distance counts.
		float lDistToCharacter = Vector3.Distance(PlayerCharacter.Instance.transform.position, new Vector3(transform.position.x, PlayerCharacter.Instance.transform.position.y, transform.position.z));
		if (lDistToCharacter < EnvironmentManager.Instance.mMoveUpEnvMaxDist && lDistToCharacter > EnvironmentManager.Instance.mMoveUpEnvMinDist)
		{
			// Height is negative and shrinks to 0 as distance nears the minimum, e.g. min 10,
			// divider 5, distance 20: (20 - 10) * -1 / 5 = -2.
			float lNewY = (lDistToCharacter - EnvironmentManager.Instance.mMoveUpEnvMinDist) * - 1f / EnvironmentManager.Instance.EnvPosDivider;

			// Snaps tiny offsets to exactly ground level.
			if (Mathf.Abs(lNewY) < 0.05f)
			{
				lNewY = 0;
			}

			transform.position = new Vector3(transform.position.x, lNewY, transform.position.z);
		}
		else if (lDistToCharacter < EnvironmentManager.Instance.mMoveUpEnvMinDist)
		{
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		}
	}

	public override void OnPool()
	{
		// : pool the item
		for (int i = 0; i < mPropSlots.Count; ++i)
		{
			// Only the first child of each slot is returned to the pool.
			if (mPropSlots[i].transform.childCount > 0)
			{
				PoolManager.Instance.PoolObject(mPropSlots[i].transform.GetChild(0).gameObject);
			}
		}
	}

	public override void OnUnpool()
	{
		// Resets to the start height so Update can lift the chunk again on reuse.
		transform.position = new Vector3(transform.position.x, EnvironmentManager.Instance.mStartEnvY, transform.position.z);

		// : spawn the item
		for (int i = 0; i < mPropSlots.Count; ++i)
		{
			// Each slot rolls independently, so with mPropsChances 0.3 each slot has about a 30%
			// chance of a prop.
			if (Random.Range(0f, 1f) > EnvironmentManager.Instance.mPropsChances)
			{
				continue;
			}

			// Picks a prop prefab uniformly from mProps and fetches a pooled instance by its name.
			GameObject lProp = PoolManager.Instance.GetObjectForType(EnvironmentManager.Instance.mProps[Random.Range(0, EnvironmentManager.Instance.mProps.Count)].name);

			lProp.transform.parent = mPropSlots[i];
			lProp.transform.localPosition = Vector3.zero;
		}
	}
}
