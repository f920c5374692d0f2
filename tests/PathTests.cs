/*
 * Starts level 1 through its menu button with the WorldTests helpers and follows the player's
 * FollowSpline over the 20-long tiles: movement at its speed, the hand-over from one tile's path
 * to the next, tiles rising to 0, props placed by chance, the stop at the last tile's end, the
 * capped turn with the camera lean, a follower's offset and the wing sound.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The player's way along the launcher's tiles (20 long, on z) and the objects that follow it.</summary>
public class PathTests : WorldTests
{
	/// <summary>Level 1 through its button, until the player has started.</summary>
	internal static void Level1()
	{
		PressLevel("Level 1");
		Until(() => PlayerCharacter.Instance != null);
		Frames(2);
	}

	/// <summary>
	/// Returns the shown tile whose z lies within 0.01 of the given value, or null once that tile
	/// is gone.
	/// </summary>
	static EnvironmentInfo Tile(float z)
	{
		return Array.Find(Shown<EnvironmentInfo>(), t => Mathf.Abs(t.transform.position.z - z) < 0.01f);
	}

	[Fact]
	public void ThePlayerGoesAlongTheTilesAtItsSpeedWhileTheyRiseAndNewOnesGetPropsByChance()
	{
		Level1();
		Transform player = PlayerCharacter.Instance.transform;
		FollowSpline follow = player.GetComponent<FollowSpline>();
		Assert.Same(Tile(0f).Path, follow.CurrentSpline);
		Assert.Equal(3, Shown<EnvironmentInfo>().Length);
		float rising = Tile(20f).transform.position.y;
		// The tile at 40 sits at least 1 lower than the one at 20, and both lie between -3 and 0.
		Assert.InRange(Tile(40f).transform.position.y, -3f, rising - 1f);
		Assert.InRange(rising, -2.99f, -0.01f);

		float z = player.position.z;
		Frames(30);
		// 30 frames advance z by 3, so the player covers 0.1 per frame.
		Assert.Equal(z + 3f, player.position.z, 3);
		Assert.True(Tile(20f).transform.position.y > rising);

		EnvironmentManager.Instance.mPropsChances = 1f;
		Until(() => follow.CurrentSpline != Tile(0f).Path);
		Assert.Same(Tile(20f).Path, follow.CurrentSpline);
		// Just after crossing onto the next tile, the player is at most one frame's 0.1 into its
		// path.
		Assert.InRange(follow.PosOnSpline, 0f, 0.1001f);
		Assert.InRange(player.position.z - 20f, follow.PosOnSpline - 0.1001f, follow.PosOnSpline);
		Assert.Equal(0f, Tile(20f).transform.position.y);
		Assert.All(Tile(60f).mPropSlots, slot => Assert.Equal("Rock", slot.GetChild(0).name));

		EnvironmentManager.Instance.mPropsChances = 0f;
		Until(() => follow.CurrentSpline == Tile(40f).Path);
		Assert.Null(Tile(0f));
		Assert.All(Tile(80f).mPropSlots, slot => Assert.Equal(0, slot.childCount));

		// The level ends after its fifth tile: the player stops at its end.
		EnvironmentManager.Instance.mEnvironments.RemoveRange(5, 5);
		follow.MoveSpeed = 30f;
		Frames(90);
		Assert.Null(follow.CurrentSpline);
		Assert.InRange(player.position.z, 98.9f, 100f);
		Assert.DoesNotContain(m_Log, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void TurnsAreCappedAndLeanTheCameraFollowersKeepTheirOffsetAndTheWingSoundsOncePerDownstroke()
	{
		Level1();
		Transform player = PlayerCharacter.Instance.transform;
		FollowSpline follow = player.GetComponent<FollowSpline>();
		follow.mMaxRotationSpeed = 3f;
		player.forward = Vector3.right;
		Frames(1);
		float turned = Vector3.Angle(Vector3.right, player.forward);
		// A cap of 3 allows 0.1 radian, about 5.73 degrees, in the one frame.
		Assert.Equal(0.1f * Mathf.Rad2Deg, turned, 2);
		Assert.Equal(-turned, follow.TurnAngle, 2);
		Assert.Equal(follow.TurnAngle, Camera.main.GetComponent<Animator>().GetFloat("Angle"));

		FollowPlayerPos follower = new GameObject("Follower").AddComponent<FollowPlayerPos>();
		follower.mOffset = new Vector3(0f, 2f, -5f);
		Frames(2);
		Assert.Equal(player.position + follower.mOffset, follower.transform.position);

		Transform wing = new GameObject("Wing").transform;
		wing.gameObject.AddComponent<DragonFlyDetection>().m_Base = player;
		// The heights hold two falls, 1 down to -2 and 1 down to -1, with a rise between them, so
		// the sound is logged twice.
		foreach (float y in new[] { 1f, -1f, -2f, 1f, 0f, -1f })
		{
			wing.position = new Vector3(0f, y, 0f);
			Frames(1);
		}
		Assert.Equal(2, m_Log.FindAll(line => line == "Sound: ps_dr_DragonWing").Count);
	}
}
