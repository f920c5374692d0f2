// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Game time, advanced only by EngineHost.Step (never the wall clock), so runs repeat exactly.</summary>
	public static class Time
	{
		static double s_Time;
		static double s_RealTime;
		static double s_FixedTime;
		static float s_DeltaTime;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;
		static bool s_InFixedStep;

		/// <summary>Seconds the last frame took, scaled by timeScale (fixedDeltaTime inside FixedUpdate).</summary>
		public static float deltaTime
		{
			get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		/// <summary>Game time since the start, scaled by timeScale.</summary>
		public static float time
		{
			get { return (float)s_Time; }
		}

		/// <summary>Time since the start, not scaled by timeScale.</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)s_RealTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		internal static void Advance(float dt)
		{
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_RealTime += dt;
		}

		/// <summary>True while a fixed step of game time is due in this frame.</summary>
		internal static bool NextFixedStep()
		{
			if (s_FixedDeltaTime <= 0f || s_FixedTime + s_FixedDeltaTime > s_Time + 1e-6)
				return false;
			s_FixedTime += s_FixedDeltaTime;
			s_InFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps()
		{
			s_InFixedStep = false;
		}

		internal static void Reset()
		{
			s_Time = s_RealTime = s_FixedTime = 0;
			s_DeltaTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_InFixedStep = false;
		}
	}
}
