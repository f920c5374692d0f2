using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's environment: the path tiles, pooled EnvironmentInfo prefabs laid end to end (each one
/// starts at the previous one's mNextEnvPos, the first at this object), and the props and rise settings
/// the tiles read. Tiles are spawned as the player goes on, mEnvAhead past the one it walks; the tile
/// it has just left stays and older ones go back to the pool. The level ends after the last tile of
/// mEnvironments.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
	public Transform					mLightProbeAnchor;

	/// <summary>
	/// The level's tile prefabs, in path order; each name is its pool key.
	/// </summary>
	public List<GameObject>				mEnvironments		= new List<GameObject>();
	public int							mEnvAhead			= 2;

	/// <summary>
	/// The prop prefabs; each name is its pool key. Each prop slot of a tile gets one with probability
	/// mPropsChances (0..1).
	/// </summary>
	public List<GameObject>				mProps				= new List<GameObject>();
	public float						mPropsChances		= 0.5f;

	/// <summary>
	/// A tile spawns at mStartEnvY and rises to 0 as the player comes from mMoveUpEnvMaxDist to
	/// mMoveUpEnvMinDist of it.
	/// </summary>
	public float						mStartEnvY			= -5.0f;
	public float						mMoveUpEnvMinDist	= 10.0f;
	public float						mMoveUpEnvMaxDist	= 40.0f;

	private static EnvironmentManager	mInstance;
	private List<EnvironmentInfo>		mTiles				= new List<EnvironmentInfo>();
	private int							mNextEnvIndex;

	public static EnvironmentManager Instance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// Distance per unit of height of the rise, so that a tile is at mStartEnvY at mMoveUpEnvMaxDist.
	/// </summary>
	public float EnvPosDivider
	{
		get { return (mMoveUpEnvMaxDist - mMoveUpEnvMinDist) / -mStartEnvY; }
	}

	void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// The first tile's spline; the first tiles are spawned on the first call.
	/// </summary>
	public Spline GetFirstSpline()
	{
		SpawnTiles(1 + mEnvAhead);
		return mTiles.Count > 0 ? mTiles[0].Path : null;
	}

	/// <summary>
	/// The spline of the tile after i_Spline's, or null at the end of the level. A spline whose tile is
	/// gone gets the oldest tile's.
	/// </summary>
	public Spline GetNextSpline(Spline i_Spline)
	{
		int lIndex = mTiles.FindIndex(lTile => lTile.Path == i_Spline);
		for (; lIndex > 0; --lIndex)
		{
			PoolManager.Instance.PoolObject(mTiles[0].gameObject);
			mTiles.RemoveAt(0);
		}

		SpawnTiles(lIndex + 2 + mEnvAhead);
		return lIndex + 1 < mTiles.Count ? mTiles[lIndex + 1].Path : null;
	}

	/// <summary>
	/// Spawns the next tiles of the level until i_Count are out. OnUnpool has put a new tile at
	/// mStartEnvY, which it keeps, except the first: the player starts on it, so it is up at once.
	/// </summary>
	private void SpawnTiles(int i_Count)
	{
		while (mTiles.Count < i_Count && mNextEnvIndex < mEnvironments.Count)
		{
			GameObject lTile = PoolManager.Instance.GetObjectForType(mEnvironments[mNextEnvIndex].name);
			++mNextEnvIndex;

			Transform lStart = mTiles.Count > 0 ? mTiles[mTiles.Count - 1].mNextEnvPos : transform;
			float lY = mTiles.Count > 0 ? lTile.transform.position.y : lStart.position.y;
			lTile.transform.position = new Vector3(lStart.position.x, lY, lStart.position.z);
			lTile.transform.rotation = lStart.rotation;
			mTiles.Add(lTile.GetComponent<EnvironmentInfo>());
		}
	}
}
