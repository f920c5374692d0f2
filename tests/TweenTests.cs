/*
 * Checks the tweens by stepping EngineHost in fixed 0.1 s frames and comparing transforms,
 * material colours and ControlTweenAbstract.Count, the number of live tweens on an object. Each
 * test calls EngineHost.Reset first, so times are counted from zero, and a number of steps maps to
 * seconds (ten steps are one second). Most tests create tweens through a ControlTween on the
 * object. One test uses ControlTweenForPhysic, and the last three run the testValnorexTween driver
 * component.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The tweens (ValnorexTween driven by ControlTween, ControlTweenForPhysic and the test driver).
public class TweenTests
{
	/// <summary>
	/// Creates a named object with a ControlTween and hands both back.
	/// </summary>
	static GameObject Make(string name, out ControlTween ct)
	{
		GameObject go = new GameObject(name);
		ct = go.AddComponent<ControlTween>();
		return go;
	}

	/// <summary>
	/// Advances the host by frames × dt seconds. With the default dt, Steps(10) is one second.
	/// </summary>
	static void Steps(int frames, float dt = 0.1f)
	{
		for (int i = 0; i < frames; i++)
			EngineHost.Step(dt);
	}

	/// <summary>
	/// Passes when the two points are closer than tolerance, which is 0.01 by default.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " got " + actual);
	}

	/// <summary>
	/// Adds the absolute differences of all four channels, alpha included, and requires a total
	/// under 0.01.
	/// </summary>
	static void Near(Color expected, Color actual)
	{
		Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) + Mathf.Abs(expected.a - actual.a) < 0.01f, "expected " + expected + " got " + actual);
	}

	[Fact]
	public void MoveToReachesThePositionLinearlyAndLeavesTheList()
	{
		EngineHost.Reset();
		GameObject go = Make("mover", out ControlTween ct);
		// Linear over 2 s to x = 4. After ten steps (1 s) x is about 2, with a 0.25 margin for
		// frame timing. After 2.3 s it is at 4, and the finished tween no longer counts.
		ct.MoveTo(go, ValnorexTween.Hash("position", new Vector3(4, 0, 0), "time", 2, "easetype", ValnorexTween.EaseType.linear));
		Assert.Equal(1, ControlTweenAbstract.Count(go));

		Steps(10);
		Near(new Vector3(2, 0, 0), go.transform.position, 0.25f);
		Steps(13);
		Near(new Vector3(4, 0, 0), go.transform.position);
		Assert.Equal(0, ControlTweenAbstract.Count(go));
	}

	[Fact]
	public void ScaleRotateAndColorReachTheirEnds()
	{
		EngineHost.Reset();
		GameObject go = Make("box", out ControlTween ct);
		Renderer renderer = go.AddComponent<MeshRenderer>();
		renderer.material = new Material((Shader)null);

		ct.ScaleTo(go, new Vector3(2, 3, 4), 1f);
		ct.RotateTo(go, new Vector3(0, 90, 0), 1f);
		ct.ColorTo(go, Color.red, 1f);
		// The fade waits 0.5 s and then runs 1 s, so it ends at 1.5 s. Twenty steps (2 s) cover
		// all four tweens. ColorTo sets red and FadeTo sets alpha 0, which gives (1, 0, 0, 0).
		ct.FadeTo(go, ValnorexTween.Hash("alpha", 0, "time", 1, "delay", 0.5f));
		Steps(20);

		Near(new Vector3(2, 3, 4), go.transform.localScale);
		Near(new Vector3(0, 90, 0), go.transform.eulerAngles);
		Near(new Color(1, 0, 0, 0), renderer.material.color);
		Assert.Equal(0, ControlTweenAbstract.Count(go));
	}

	[Fact]
	public void DelayHoldsTheStartAndLoopTypesRepeat()
	{
		EngineHost.Reset();
		GameObject delayed = Make("delayed", out ControlTween ct);
		ct.MoveTo(delayed, ValnorexTween.Hash("position", new Vector3(0, 2, 0), "time", 1, "delay", 1));
		GameObject looped = Make("looped", out ControlTween ctLoop);
		ctLoop.MoveTo(looped, ValnorexTween.Hash("position", new Vector3(1, 0, 0), "time", 1, "looptype", ValnorexTween.LoopType.loop));
		GameObject pingPong = Make("pingpong", out ControlTween ctPing);
		ctPing.MoveTo(pingPong, ValnorexTween.Hash("position", new Vector3(1, 0, 0), "time", 1, "looptype", ValnorexTween.LoopType.pingPong));

		// The delayed tween waits 1 s, so at 0.8 s it has not moved and at 1.3 s it has. At 1.3 s
		// the loop has started over near x = 0.2, and the ping-pong is on its way back near 0.8.
		Steps(8);
		Near(Vector3.zero, delayed.transform.position);
		Steps(5);
		Assert.True(delayed.transform.position.y > 0.1f);
		Near(new Vector3(0.2f, 0, 0), looped.transform.position, 0.15f);
		Near(new Vector3(0.8f, 0, 0), pingPong.transform.position, 0.15f);
		Steps(10);
		Near(new Vector3(0, 2, 0), delayed.transform.position);
		// Looping tweens never finish, so they stay counted after 2.3 s.
		Assert.Equal(1, ControlTweenAbstract.Count(looped));
		Assert.Equal(1, ControlTweenAbstract.Count(pingPong));
	}

	[Fact]
	public void PauseResumeStopAndCountActOnTargetAndChildren()
	{
		EngineHost.Reset();
		GameObject parent = Make("parent", out ControlTween ct);
		GameObject child = Make("child", out ControlTween ctChild);
		child.transform.parent = parent.transform;
		ct.MoveTo(parent, new Vector3(10, 0, 0), 10f);
		ct.ScaleTo(parent, new Vector3(3, 3, 3), 10f);
		ctChild.ScaleTo(child, ValnorexTween.Hash("scale", new Vector3(5, 5, 5), "time", 1, "delay", 2));

		// Count(parent) sees the parent's two tweens and not the child's. The type filter ignores
		// case, and "MOVE" matches the MoveTo tween.
		Assert.Equal(2, ControlTweenAbstract.Count(parent));
		Assert.Equal(1, ControlTweenAbstract.Count(parent, "MOVE"));
		Assert.Equal(1, ControlTweenAbstract.Count(parent, "scaleto"));
		Steps(10);
		// Pausing with true also pauses the child, whose delay is then one second into its two.
		ControlTweenAbstract.Pause(parent, true);
		Vector3 held = parent.transform.position;
		Steps(30);
		Near(held, parent.transform.position);
		Near(Vector3.one, child.transform.localScale);

		// One second of the child's two-second delay is left after the resume.
		ControlTweenAbstract.Resume(parent, true);
		// At 0.8 s after the resume the child is still waiting. By 2.2 s the delay and the
		// one-second scale are done.
		Steps(8);
		Assert.True(parent.transform.position.x > held.x);
		Near(Vector3.one, child.transform.localScale);
		Steps(14);
		Near(new Vector3(5, 5, 5), child.transform.localScale);

		ControlTweenAbstract.Stop(parent, "move");
		Steps(2);
		Assert.Equal(1, ControlTweenAbstract.Count(parent));
		// Stopping leaves the scale where it was and removes the last tween.
		ControlTweenAbstract.Stop(parent, true);
		Vector3 scale = parent.transform.localScale;
		Steps(3);
		Assert.Equal(0, ControlTweenAbstract.Count(parent));
		Near(scale, parent.transform.localScale);
	}

	[Fact]
	public void ASecondPauseKeepsTheDelayLeft()
	{
		EngineHost.Reset();
		GameObject go = Make("waiting", out ControlTween ct);
		ct.MoveTo(go, ValnorexTween.Hash("position", new Vector3(1, 0, 0), "time", 1, "delay", 5));
		Steps(20);
		// Pausing at 2 s stores about 3 s of delay left.
		ControlTweenAbstract.Pause(go);
		Steps(10);
		// A second Pause while already paused must keep that stored delay.
		ControlTweenAbstract.Pause(go);
		ControlTweenAbstract.Resume(go);
		// About 3 s of the delay were left at the first pause.
		Steps(25);
		// At 2.5 s after the resume the tween is still in its delay. At 3.5 s it has started.
		Near(Vector3.zero, go.transform.position);
		Steps(10);
		Assert.True(go.transform.position.x > 0f);
	}

	[Fact]
	public void TweenRegisteredInsideTheUpdatePassIsDeferredAndStillRuns()
	{
		EngineHost.Reset();
		GameObject go = Make("mover", out ControlTween ct);
		int countInside = -1;
		// The first onupdate call registers a MoveTo during the update pass. Inside the callback
		// the count is still 1, because the new tween is held back until the pass ends.
		Callback<object> onUpdate = v =>
		{
			if (countInside < 0)
			{
				ct.MoveTo(go, new Vector3(1, 0, 0), 0.5f);
				countInside = ControlTweenAbstract.Count(go);
			}
		};
		ct.ValueTo(go, ValnorexTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", onUpdate));
		Steps(2);
		Assert.Equal(1, countInside);
		// Once the pass is over, the held-back tween has been added, so both count.
		Assert.Equal(2, ControlTweenAbstract.Count(go));
		Steps(8);
		Near(new Vector3(1, 0, 0), go.transform.position);
		Assert.Equal(0, ControlTweenAbstract.Count(go));

		// Once the pass is over, a new tween registers at once.
		ct.MoveTo(go, new Vector3(1, 1, 0), 0.5f);
		Assert.Equal(1, ControlTweenAbstract.Count(go));
		Steps(8);
		Near(new Vector3(1, 1, 0), go.transform.position);
	}

	[Fact]
	public void PhysicTweenMovesInFixedUpdateAndHandsTheRigidbodyBack()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("body");
		Rigidbody body = go.AddComponent<Rigidbody>();
		ControlTweenForPhysic ct = go.AddComponent<ControlTweenForPhysic>();
		// ControlTweenForPhysic makes the rigidbody kinematic while it moves the object, then
		// makes it non-kinematic again when the tween ends.
		ct.MoveTo(go, ValnorexTween.Hash("time", 1, "position", new Vector3(-7, 10, -16)));

		Steps(3);
		Assert.True(body.isKinematic);
		Assert.True(go.transform.position.y > 0f);
		Steps(10);
		Near(new Vector3(-7, 10, -16), go.transform.position);
		Assert.Equal(0, ControlTweenAbstract.Count(go));
		Assert.False(body.isKinematic);
	}

	/// <summary>
	/// Adds a renderer with its own material and a testValnorexTween set to run the given test type
	/// with this object's ControlTween.
	/// </summary>
	static GameObject Driver(testValnorexTween.ValnorexTweenTestEnum type, out Renderer renderer)
	{
		GameObject go = Make("driven", out ControlTween ct);
		renderer = go.AddComponent<MeshRenderer>();
		renderer.material = new Material((Shader)null);
		testValnorexTween test = go.AddComponent<testValnorexTween>();
		test.testType = type;
		test.ct = ct;
		return go;
	}

	[Fact]
	public void TestDriverMoveToFollowsThePathWhileColouringAndPausing()
	{
		EngineHost.Reset();
		GameObject go = Driver(testValnorexTween.ValnorexTweenTestEnum.MoveTo, out Renderer renderer);
		// The driver starts its tweens four seconds in.
		Steps(42);
		// At 4.2 s the driver has three tweens running on the object.
		Assert.Equal(3, ControlTweenAbstract.Count(go));
		Steps(10);
		// A quarter of the way along a path that starts at the object: its second point.
		Near(new Vector3(0, 10, 0), go.transform.position, 0.1f);
		// By then the colour tween has reached blue.
		Near(Color.blue, renderer.material.color);

		// Paused from two seconds after the start, for two seconds.
		Steps(11);
		Vector3 held = go.transform.position;
		Steps(15);
		Near(held, go.transform.position);
		Steps(10);
		Assert.True(Vector3.Distance(held, go.transform.position) > 1f);
	}

	[Fact]
	public void TestDriverColorationWaitsOutItsDelayThroughPauseAndResume()
	{
		EngineHost.Reset();
		GameObject go = Driver(testValnorexTween.ValnorexTweenTestEnum.Coloration, out Renderer renderer);
		GameObject child = new GameObject("child");
		child.transform.parent = go.transform;
		Renderer childRenderer = child.AddComponent<MeshRenderer>();
		childRenderer.material = new Material((Shader)null);

		// Registered four seconds in with a five-second delay, paused for two seconds of it.
		Steps(110);
		Near(Color.white, renderer.material.color);
		Near(Color.white, childRenderer.material.color);
		Steps(30);
		Assert.True(renderer.material.color.r < 0.5f && renderer.material.color.g == 1f);
		Assert.True(childRenderer.material.color.r < 0.5f && childRenderer.material.color.g == 1f);
	}

	[Fact]
	public void TestDriverPunchPositionMovesTheObjectAndSettles()
	{
		EngineHost.Reset();
		GameObject go = Driver(testValnorexTween.ValnorexTweenTestEnum.PunchPosition, out Renderer renderer);
		Steps(43);
		Assert.True(go.transform.position.x > 10f);
		// The punch moves x and z by the same amount and leaves the rotation at zero.
		Assert.Equal(go.transform.position.x, go.transform.position.z, 3);
		Near(Vector3.zero, go.transform.eulerAngles);
		float lowest = 0f;
		// Tracks the lowest x over the next 3.9 s.
		for (int i = 0; i < 39; i++)
		{
			EngineHost.Step(0.1f);
			lowest = Mathf.Min(lowest, go.transform.position.x);
		}
		// Swings back past the start, then settles on it at the end of the four seconds.
		Assert.True(lowest < -10f);
		Near(Vector3.zero, go.transform.position, 0.1f);
	}
}
