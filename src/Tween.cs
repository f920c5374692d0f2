/*
 * Static easing curves that turn a progress value into an eased value, in power, sine,
 * exponential, circular and back/bounce families. Every curve except impulse and expPulse clamps x
 * below 0 to 0 and above 1 to 1 before applying its formula, so progress outside the range returns
 * the end values. inOutPow, inOutExp, inOutCirc and inOutBack split at x = 0.5, and each half
 * covers half of the output range.
 */
using UnityEngine;

public class Tween
{
		
		#region Power
		public static float linear (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);
				return(x);
		}

		public static float inPow (float x, float p)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(Mathf.Pow(x, p));
		}

		public static float outPow (float x, float p)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				int sign;
		
				// For even p, (x-1)^p is never negative, so negating it gives 1 - (x-1)^p; for odd
				// p it is never positive, and adding 1 already rises to 1. For example, p=2 and
				// x=0.5 give -(0.25 - 1) = 0.75.
				if (p % 2 == 0)
						sign = -1;
				else
						sign = 1;

				return(sign * (Mathf.Pow((x - 1f), p) + sign));
		}

		public static float inOutPow (float x, float p)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);
		
				// Doubling maps each half onto 0..2, and the first half reuses inPow halved; for
				// example, p=2 and x=0.75 give x=1.5, sign -1, and the result -0.5 * (0.25 - 2) =
				// 0.875.
				x *= 2f;
				if (x < 1)
						return (inPow(x, p) / 2f);

				int sign;

				if (p % 2 == 0)
						sign = -1;
				else
						sign = 1;

				return(sign / 2f * (Mathf.Pow((x - 2), p) + sign * 2f));
		}
		#endregion

		#region Sin
		public static float inSin (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(-Mathf.Cos(x * (Mathf.PI / 2)) + 1);
		}

		public static float outSin (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(Mathf.Sin(x * (Mathf.PI / 2)));
		}

		public static float inOutSin (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(-.5f * (Mathf.Cos(Mathf.PI * x) - 1));
		}
		#endregion
    
		#region Exponential
		public static float inExp (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				// The ends are not exact: x=0 gives 2^-10, about 0.001, and outExp at x=1 gives 1
				// - 2^-10.
				return(Mathf.Pow(2, 10 * (x - 1)));
		}

		public static float outExp (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(-Mathf.Pow(2, -10 * x) + 1f);
		}

		public static float inOutExp (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				if (x < .5f)
						return(.5f * Mathf.Pow(2, (10 * ((2 * x) - 1))));

				return(.5f * (-Mathf.Pow(2, (-10 * ((2 * x) - 1))) + 2));
		}
		#endregion

		#region Circular
		public static float inCirc (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(-(Mathf.Sqrt(1 - x * x) - 1));
		}

		public static float outCirc (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				return(Mathf.Sqrt(1 - (x - 1) * (x - 1)));
		}

		public static float inOutCirc (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				if (x < 0.5f)
						return(-0.5f * (Mathf.Sqrt(1 - (2 * x) * (2 * x)) - 1));
				else
						return(0.5f * (Mathf.Sqrt(1 - (2 * x - 2) * (2 * x - 2)) + 1));
		}
		#endregion
		
		#region Back
		public static float rebound (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				// The curve is four parabola segments. The first reaches 1 at x = 4/11. Each later
				// segment dips to 0.75, 0.9375 and 0.984375 at its lowest point and climbs back to
				// exactly 1 at its right edge.
				if (x < (4 / 11.0))
						return(7.5625f * x * x);
				else if (x < (8 / 11.0))
						return(7.5625f * (x - (6 / 11.0f)) * (x - (6 / 11.0f)) + .75f);
				else if (x < (10 / 11.0))
						return(7.5625f * (x - (9 / 11.0f)) * (x - (9 / 11.0f)) + .9375f);

				return(7.5625f * (x - (21 / 22.0f)) * (x - (21 / 22.0f)) + .984375f);
		}

		public static float inBack (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				float s = 1.70158f;
				// With this s the curve dips below zero before rising; for example, x=0.5 gives
				// about -0.088.
				return(x * x * ((s + 1f) * x - s));
		}

		public static float outBack (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				float s = 1.70158f;
				// This mirrors inBack: it overshoots above 1, for example about 1.088 at x=0.5,
				// before settling at 1 at x=1.
				return((x - 1f) * (x - 1f) * ((s + 1f) * (x - 1f) + s) + 1f);
		}
	
		public static float inOutBack (float x)
		{
				if (x < 0f)
						return (0f);
				else if (x > 1f)
						return (1f);

				// Each half uses the larger s32 and is squeezed into half the range, so the curve
				// dips below 0 early (about -0.1 at x=0.25) and overshoots 1 late.
				float s32 = 1.70158f * 1.525f;
				if (x < 0.5f)
						return(0.5f * (4f * x * x * ((s32 + 1f) * (2f * x) - s32)));
				else
						return(0.5f * (((2f * x - 2f) * (2f * x - 2f)) * ((s32 + 1f) * (2f * x - 2f) + s32) + 2f));
		}
		#endregion

		#region specialized Wobbles
		/// <summary>
		/// Not clamped: h * e^(1-h) rises to a peak of exactly 1 at x = 1/k and then decays toward
		/// 0.
		/// </summary>
		public static float impulse (float x, float k)
		{
				float h = k * x;

				return(h * Mathf.Exp(1 - h));
		}

		/// <summary>
		/// Not clamped: the value is 1 at x = 0 and falls as x grows; with the example values, x =
		/// 3 gives e^-0.648, about 0.52.
		/// </summary>
		public static float expPulse (float x, float k, float n)
		{
				//example: k=.008 n=4
				return(Mathf.Exp(-k * Mathf.Pow(x, n)));
		}
		#endregion
}
