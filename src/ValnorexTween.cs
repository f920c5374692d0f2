using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SavedVariables = ControlTweenAbstract.SavedVariables;

/// <summary>
/// The tween engine behind ControlTween and ControlTweenForPhysic, in two halves. A starter (MoveTo,
/// ColorTo, PunchScale...) replaces the caller's table with one holding the new pending tween, and
/// RetrieveArgs turns it into a SavedVariables entry. The control then drives the entry with
/// TweenStart (once, after the delay), TweenUpdate (each step) and TweenComplete (at the end).
/// </summary>
public class ValnorexTween
{
	#region TYPES
	public enum EaseType
	{
		linear,
		easeOutCirc
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	/// <summary>
	/// The type of SavedVariables.namedcolorvalue; no value of it is named or read.
	/// </summary>
	public enum NamedValueColor
	{
	}

	/// <summary>
	/// Returns the value between start and end at progress value (0 to 1).
	/// </summary>
	public delegate float EasingFunction(float start, float end, float value);

	/// <summary>
	/// Sets the target to the tween's value at its current percentage.
	/// </summary>
	public delegate void ApplyTween();

	/// <summary>
	/// A Catmull-Rom curve through the given points, read from 0 (first point) to 1 (last point),
	/// each section between two points taking an equal share.
	/// </summary>
	public class CRSpline
	{
		public Vector3[] pts;

		public CRSpline(params Vector3[] path)
		{
			// The end points are doubled so the curve starts and ends on them.
			pts = new Vector3[path.Length + 2];
			System.Array.Copy(path, 0, pts, 1, path.Length);
			pts[0] = path[0];
			pts[pts.Length - 1] = path[path.Length - 1];
		}

		public Vector3 Interp(float t)
		{
			int sections = pts.Length - 3;
			int i = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(t) * sections), sections - 1);
			float u = Mathf.Clamp01(t) * sections - i;
			Vector3 a = pts[i];
			Vector3 b = pts[i + 1];
			Vector3 c = pts[i + 2];
			Vector3 d = pts[i + 3];
			return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
		}
	}
	#endregion

	#region MEMBERS
	private const float DEFAULT_TIME = 1f;
	private static int s_NextId = 0;
	#endregion

	#region ARGUMENTS
	/// <summary>
	/// Builds an argument table from name, value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// Replaces tweens with a table holding only this tween, so a table cloned earlier for a
	/// deferred registration is never registered twice.
	/// </summary>
	private static void Launch(GameObject target, Hashtable args, string type, string method, ref Hashtable tweens)
	{
		Hashtable tween = new Hashtable(args);
		tween["type"] = type;
		tween["method"] = method;
		tween["target"] = target;
		tweens = new Hashtable();
		tweens.Add((s_NextId++).ToString(), tween);
	}

	/// <summary>
	/// Turns the pending tweens into entries of into and empties the table. Keys read here: time
	/// (1 second when missing), delay, looptype, easetype (linear when missing) and userealtime.
	/// </summary>
	public static void RetrieveArgs(Hashtable tweens, List<SavedVariables> into)
	{
		foreach (DictionaryEntry pending in tweens)
		{
			Hashtable args = (Hashtable)pending.Value;
			SavedVariables sv = new SavedVariables();
			sv.id = (string)pending.Key;
			sv.type = (string)args["type"];
			sv.method = (string)args["method"];
			sv.target = (GameObject)args["target"];
			sv.targetTransform = sv.target.transform;
			sv.tweenArguments = args;
			sv.time = args.Contains("time") ? ToFloat(args["time"]) : DEFAULT_TIME;
			sv.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
			sv.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
			sv.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
			sv.ease = GetEasingFunction(sv.easeType);
			sv.useRealTime = args.Contains("userealtime") && (bool)args["userealtime"];
			into.Add(sv);
		}
		tweens.Clear();
	}

	private static float ToFloat(object value)
	{
		return System.Convert.ToSingle(value);
	}
	#endregion

	#region STARTERS
	public static void ValueTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "value", "to", ref tweens); }

	public static void FadeFrom(GameObject target, float alpha, float time, ref Hashtable tweens) { FadeFrom(target, Hash("alpha", alpha, "time", time), ref tweens); }
	public static void FadeFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "fade", "from", ref tweens); }
	public static void FadeTo(GameObject target, float alpha, float time, ref Hashtable tweens) { FadeTo(target, Hash("alpha", alpha, "time", time), ref tweens); }
	public static void FadeTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "fade", "to", ref tweens); }

	public static void ColorFrom(GameObject target, Color color, float time, ref Hashtable tweens) { ColorFrom(target, Hash("color", color, "time", time), ref tweens); }
	public static void ColorFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "color", "from", ref tweens); }
	public static void ColorTo(GameObject target, Color color, float time, ref Hashtable tweens) { ColorTo(target, Hash("color", color, "time", time), ref tweens); }
	public static void ColorTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "color", "to", ref tweens); }

	public static void LookFrom(GameObject target, Vector3 looktarget, float time, ref Hashtable tweens) { LookFrom(target, Hash("looktarget", looktarget, "time", time), ref tweens); }
	public static void LookFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "look", "from", ref tweens); }
	public static void LookTo(GameObject target, Vector3 looktarget, float time, ref Hashtable tweens) { LookTo(target, Hash("looktarget", looktarget, "time", time), ref tweens); }
	public static void LookTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "look", "to", ref tweens); }

	public static void MoveTo(GameObject target, Vector3 position, float time, ref Hashtable tweens) { MoveTo(target, Hash("position", position, "time", time), ref tweens); }
	public static void MoveTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "move", "to", ref tweens); }
	public static void MoveFrom(GameObject target, Vector3 position, float time, ref Hashtable tweens) { MoveFrom(target, Hash("position", position, "time", time), ref tweens); }
	public static void MoveFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "move", "from", ref tweens); }
	public static void MoveAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { MoveAdd(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void MoveAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "move", "add", ref tweens); }
	public static void MoveBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { MoveBy(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void MoveBy(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "move", "by", ref tweens); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time, ref Hashtable tweens) { ScaleTo(target, Hash("scale", scale, "time", time), ref tweens); }
	public static void ScaleTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "scale", "to", ref tweens); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time, ref Hashtable tweens) { ScaleFrom(target, Hash("scale", scale, "time", time), ref tweens); }
	public static void ScaleFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "scale", "from", ref tweens); }
	public static void ScaleAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ScaleAdd(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void ScaleAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "scale", "add", ref tweens); }
	public static void ScaleBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ScaleBy(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void ScaleBy(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "scale", "by", ref tweens); }

	public static void RotateTo(GameObject target, Vector3 rotation, float time, ref Hashtable tweens) { RotateTo(target, Hash("rotation", rotation, "time", time), ref tweens); }
	public static void RotateTo(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "rotate", "to", ref tweens); }
	public static void RotateFrom(GameObject target, Vector3 rotation, float time, ref Hashtable tweens) { RotateFrom(target, Hash("rotation", rotation, "time", time), ref tweens); }
	public static void RotateFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "rotate", "from", ref tweens); }
	public static void RotateAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { RotateAdd(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void RotateAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "rotate", "add", ref tweens); }
	public static void RotateBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { RotateBy(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void RotateBy(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "rotate", "by", ref tweens); }

	public static void ShakePosition(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakePosition(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void ShakePosition(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "shake", "position", ref tweens); }
	public static void ShakeScale(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakeScale(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void ShakeScale(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "shake", "scale", ref tweens); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakeRotation(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void ShakeRotation(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "shake", "rotation", ref tweens); }

	public static void PunchPosition(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchPosition(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void PunchPosition(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "punch", "position", ref tweens); }
	public static void PunchRotation(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchRotation(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void PunchRotation(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "punch", "rotation", ref tweens); }
	public static void PunchScale(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchScale(target, Hash("amount", amount, "time", time), ref tweens); }
	public static void PunchScale(GameObject target, Hashtable args, ref Hashtable tweens) { Launch(target, args, "punch", "scale", ref tweens); }
	#endregion

	#region RUN
	/// <summary>
	/// Takes the start values and applies the first one. A running tween of the same type and
	/// method on the same target is handed to done, so the newer one takes over. Returns true when
	/// there is nothing to tween: the target is gone.
	/// </summary>
	public static bool TweenStart(List<SavedVariables> all, ref SavedVariables sv, List<SavedVariables> done)
	{
		if (sv.target == null)
		{
			return true;
		}

		foreach (SavedVariables other in all)
		{
			if (other != sv && other.isRunning && other.target == sv.target && other.type == sv.type && other.method == sv.method && !done.Contains(other))
			{
				done.Add(other);
			}
		}

		// A rigidbody is made kinematic while the tween moves it; TweenComplete hands it back.
		Rigidbody body = sv.target.rigidbody;
		if (body != null && !body.isKinematic)
		{
			body.isKinematic = true;
			sv.kinematic = true;
		}

		switch (sv.type)
		{
			case "move": StartMove(sv); break;
			case "scale":
			case "rotate": StartScaleOrRotate(sv); break;
			case "look": StartLook(sv); break;
			case "shake":
			case "punch": StartShakeOrPunch(sv); break;
			case "color":
			case "fade": StartColor(sv); break;
			default: StartValue(sv); break;
		}

		sv.runningTime = 0f;
		sv.percentage = 0f;
		sv.lastRealTime = Time.realtimeSinceStartup;
		sv.isRunning = true;
		sv.apply();
		return false;
	}

	/// <summary>
	/// Advances the tween by this step's time (real time for a useRealTime tween), backward while
	/// reverse is set, and applies the eased value.
	/// </summary>
	public static void TweenUpdate(ref SavedVariables sv)
	{
		float step = Time.deltaTime;
		if (sv.useRealTime)
		{
			step = Time.realtimeSinceStartup - sv.lastRealTime;
			sv.lastRealTime = Time.realtimeSinceStartup;
		}

		sv.runningTime = Mathf.Clamp(sv.runningTime + (sv.reverse ? -step : step), 0f, sv.time);
		if (sv.time > 0f)
		{
			sv.percentage = sv.runningTime / sv.time;
		}
		else
		{
			sv.percentage = sv.reverse ? 0f : 1f;
		}
		sv.apply();
	}

	/// <summary>
	/// Called once the tween has reached its end. Returns true when it is done (LoopType.none); a
	/// loop starts again from the start values, a ping-pong turns back.
	/// </summary>
	public static bool TweenComplete(ref SavedVariables sv)
	{
		switch (sv.loopType)
		{
			case LoopType.loop:
				sv.runningTime = 0f;
				sv.percentage = 0f;
				sv.apply();
				return false;

			case LoopType.pingPong:
				sv.reverse = !sv.reverse;
				return false;

			default:
				ControlTweenAbstract.DisableKinematic(sv);
				return true;
		}
	}

	/// <summary>
	/// Turns target toward args["looktarget"] (a Vector3 or a Transform): at once, or by the part
	/// of args["looktime"] seconds that this step takes.
	/// </summary>
	public static void LookUpdate(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 from = t.eulerAngles;
		Vector3 to = LookAngles(t, args["looktarget"]);
		float lookTime = args.Contains("looktime") ? ToFloat(args["looktime"]) : 0f;
		float part = lookTime > 0f ? Mathf.Clamp01(Time.deltaTime / lookTime) : 1f;
		t.eulerAngles = from + DeltaAngles(from, to) * part;
	}
	#endregion

	#region START VALUES
	/// <summary>
	/// The eased value between start and end on each axis.
	/// </summary>
	private static Vector3 EaseVector(SavedVariables sv, Vector3 start, Vector3 end)
	{
		return new Vector3(sv.ease(start.x, end.x, sv.percentage), sv.ease(start.y, end.y, sv.percentage), sv.ease(start.z, end.z, sv.percentage));
	}

	/// <summary>
	/// Tweens a Vector3 from current to other ("to", "add", "by"), or from other to current
	/// ("from"), through set.
	/// </summary>
	private static void Between(SavedVariables sv, Vector3 current, Vector3 other, System.Action<Vector3> set)
	{
		sv.vector3s = sv.method == "from" ? new Vector3[] { other, current } : new Vector3[] { current, other };
		sv.apply = () => set(EaseVector(sv, sv.vector3s[0], sv.vector3s[1]));
	}

	private static void StartMove(SavedVariables sv)
	{
		Transform t = sv.targetTransform;
		Hashtable args = sv.tweenArguments;
		if (args.Contains("path"))
		{
			// With movetopath the object first travels from where it is onto the path.
			List<Vector3> points = new List<Vector3>((Vector3[])args["path"]);
			if (args.Contains("movetopath") && (bool)args["movetopath"])
			{
				points.Insert(0, t.position);
			}
			sv.path = new CRSpline(points.ToArray());
			sv.apply = () => t.position = sv.path.Interp(sv.ease(0f, 1f, sv.percentage));
		}
		else if (sv.method == "add" || sv.method == "by")
		{
			// Add moves along the world axes, by along the object's own axes.
			sv.space = sv.method == "add" ? Space.World : Space.Self;
			sv.preUpdate = Vector3.zero;
			Vector3 amount = (Vector3)args["amount"];
			sv.apply = () =>
			{
				sv.postUpdate = EaseVector(sv, Vector3.zero, amount);
				t.Translate(sv.postUpdate - sv.preUpdate, sv.space);
				sv.preUpdate = sv.postUpdate;
			};
		}
		else
		{
			Between(sv, t.position, (Vector3)args["position"], v => t.position = v);
		}
	}

	/// <summary>
	/// Add adds amount. By multiplies a scale, and adds whole turns to a rotation. To and from
	/// turn a rotation the shortest way round.
	/// </summary>
	private static void StartScaleOrRotate(SavedVariables sv)
	{
		Transform t = sv.targetTransform;
		Hashtable args = sv.tweenArguments;
		bool scale = sv.type == "scale";
		Vector3 start = scale ? t.localScale : t.eulerAngles;
		Vector3 end;
		switch (sv.method)
		{
			case "add": end = start + (Vector3)args["amount"]; break;
			case "by": end = scale ? Vector3.Scale(start, (Vector3)args["amount"]) : start + (Vector3)args["amount"] * 360f; break;
			default: end = scale ? (Vector3)args["scale"] : start + DeltaAngles(start, (Vector3)args["rotation"]); break;
		}
		if (scale)
		{
			Between(sv, start, end, v => t.localScale = v);
		}
		else
		{
			Between(sv, start, end, v => t.eulerAngles = v);
		}
	}

	private static void StartLook(SavedVariables sv)
	{
		Transform t = sv.targetTransform;
		Vector3 start = t.eulerAngles;
		Between(sv, start, start + DeltaAngles(start, LookAngles(t, sv.tweenArguments["looktarget"])), v => t.eulerAngles = v);
	}

	/// <summary>
	/// Shake offsets the value randomly within amount, shrinking to nothing at the end; punch
	/// pushes it out by amount, swings back past the start and settles on it.
	/// </summary>
	private static void StartShakeOrPunch(SavedVariables sv)
	{
		Transform t = sv.targetTransform;
		System.Action<Vector3> set;
		Vector3 start;
		switch (sv.method)
		{
			case "position": start = t.position; set = v => t.position = v; break;
			case "scale": start = t.localScale; set = v => t.localScale = v; break;
			default: start = t.eulerAngles; set = v => t.eulerAngles = v; break;
		}
		Vector3 amount = (Vector3)sv.tweenArguments["amount"];
		sv.vector3s = new Vector3[] { start, amount };
		if (sv.type == "shake")
		{
			sv.apply = () =>
			{
				float left = 1f - sv.percentage;
				set(start + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * left);
			};
		}
		else
		{
			sv.apply = () => set(start + amount * ((1f - sv.percentage) * Mathf.Sin(sv.percentage * 3f * Mathf.PI)));
		}
	}

	/// <summary>
	/// Colour and fade act on the material colour of the target's renderer, and of its children's
	/// with includechildren. Fade changes the alpha only.
	/// </summary>
	private static void StartColor(SavedVariables sv)
	{
		Hashtable args = sv.tweenArguments;
		List<Renderer> renderers = new List<Renderer>();
		CollectRenderers(sv.targetTransform, args.Contains("includechildren") && (bool)args["includechildren"], renderers);

		sv.colors = new Color[renderers.Count, 2];
		for (int i = 0; i < renderers.Count; i++)
		{
			Color current = renderers[i].material.color;
			Color other = current;
			if (sv.type == "fade")
			{
				other.a = ToFloat(args["alpha"]);
			}
			else
			{
				other = (Color)args["color"];
			}
			bool from = sv.method == "from";
			sv.colors[i, 0] = from ? other : current;
			sv.colors[i, 1] = from ? current : other;
		}

		sv.apply = () =>
		{
			for (int i = 0; i < renderers.Count; i++)
			{
				Color a = sv.colors[i, 0];
				Color b = sv.colors[i, 1];
				Color value = renderers[i].material.color;
				if (sv.type == "color")
				{
					value = new Color(sv.ease(a.r, b.r, sv.percentage), sv.ease(a.g, b.g, sv.percentage), sv.ease(a.b, b.b, sv.percentage));
				}
				value.a = sv.ease(a.a, b.a, sv.percentage);
				renderers[i].material.color = value;
			}
		};
	}

	private static void CollectRenderers(Transform t, bool includechildren, List<Renderer> into)
	{
		Renderer renderer = t.GetComponent<Renderer>();
		if (renderer != null)
		{
			into.Add(renderer);
		}
		if (includechildren)
		{
			foreach (Transform child in t)
			{
				CollectRenderers(child, true, into);
			}
		}
	}

	/// <summary>
	/// A value tween eases a float from args["from"] to args["to"] and hands it to
	/// args["onupdate"] (a Callback&lt;object&gt;) each step.
	/// </summary>
	private static void StartValue(SavedVariables sv)
	{
		Hashtable args = sv.tweenArguments;
		sv.floats = new float[] { ToFloat(args["from"]), ToFloat(args["to"]), 0f };
		sv.m_callbackWithArgsUpdate = (Callback<object>)args["onupdate"];
		sv.apply = () =>
		{
			sv.floats[2] = sv.ease(sv.floats[0], sv.floats[1], sv.percentage);
			if (sv.m_callbackWithArgsUpdate != null)
			{
				sv.m_callbackWithArgsUpdate(sv.floats[2]);
			}
		};
	}

	/// <summary>
	/// The euler angles that make t face looktarget (a Vector3 or a Transform); t is left as it was.
	/// </summary>
	private static Vector3 LookAngles(Transform t, object looktarget)
	{
		Vector3 point = looktarget is Transform ? ((Transform)looktarget).position : (Vector3)looktarget;
		Quaternion rotation = t.rotation;
		t.LookAt(point);
		Vector3 angles = t.eulerAngles;
		t.rotation = rotation;
		return angles;
	}

	/// <summary>
	/// The shortest turn, in degrees on each axis, from angles from to angles to.
	/// </summary>
	private static Vector3 DeltaAngles(Vector3 from, Vector3 to)
	{
		return new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
	}
	#endregion

	#region EASING
	/// <summary>
	/// The curves come from Tween; they take the progress and give the eased share of the way.
	/// </summary>
	private static EasingFunction GetEasingFunction(EaseType type)
	{
		switch (type)
		{
			case EaseType.easeOutCirc: return Curve(Tween.outCirc);
			default: return Curve(Tween.linear);
		}
	}

	private static EasingFunction Curve(System.Func<float, float> share)
	{
		return (start, end, value) => start + (end - start) * share(value);
	}

	/// <summary>
	/// A spring: rushes toward end, swings past it and settles, its swing halving every tenth of
	/// value. From 1 on it gives end.
	/// </summary>
	public static float easeOutElastic(float start, float end, float value)
	{
		if (value >= 1f)
		{
			return end;
		}
		return start + (end - start) * (1f - Mathf.Pow(2f, -10f * value) * Mathf.Cos(value * 2f * Mathf.PI / 0.3f));
	}
	#endregion
}
