// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Vector4 one { get { return new Vector4(1.0f, 1.0f, 1.0f, 1.0f); } }

		public override bool Equals(object other) { return other is Vector4 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

		/// <summary>"(x.x, y.y, z.z, w.w)": one decimal per component, halves away from zero (0.25 gives "0.3"), invariant culture (the game saves and parses it back).</summary>
		public override string ToString()
		{
			return "(" + F1(x) + ", " + F1(y) + ", " + F1(z) + ", " + F1(w) + ")";
		}

		private static string F1(float f)
		{
			if (float.IsNaN(f) || float.IsInfinity(f) || Math.Abs(f) > 1e15f)
				return f.ToString("F1", CultureInfo.InvariantCulture);
			// The float's 7 significant digits, then rounded to one decimal.
			return Math.Round((decimal)f, 1, MidpointRounding.AwayFromZero).ToString("F1", CultureInfo.InvariantCulture);
		}
	}
}
