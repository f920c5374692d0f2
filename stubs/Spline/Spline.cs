// Stand-in for the spline plugin, written from the game's callers: a Catmull-Rom curve through the
// world positions of the component's child transforms, in child order, measured by arc length.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A curve through the child nodes. The normalized parameter runs from 0 at the first node to 1 at the
/// last, each span between two nodes taking an equal share; distances along the curve are converted to
/// it through a table of sampled arc lengths. The nodes are read at each call, so the curve follows its
/// object when it moves.
/// </summary>
public class Spline : MonoBehaviour
{
	private const int SAMPLES_PER_SPAN = 16;

	/// <summary>
	/// The curve's length in world units.
	/// </summary>
	public float Length
	{
		get
		{
			float[] lengths = ArcLengths(Nodes());
			return lengths[lengths.Length - 1];
		}
	}

	/// <summary>
	/// The normalized parameter at a distance along the curve, clamped to 0..1 (1 at and past the end).
	/// </summary>
	public float ConvertDistanceToNormalizedParameter(float i_Distance)
	{
		float[] lengths = ArcLengths(Nodes());
		float total = lengths[lengths.Length - 1];
		if (i_Distance >= total)
			return 1.0f;
		if (i_Distance <= 0.0f)
			return 0.0f;

		int i = 1;
		while (lengths[i] < i_Distance)
			++i;
		float fraction = (i_Distance - lengths[i - 1]) / (lengths[i] - lengths[i - 1]);
		return (i - 1 + fraction) / (lengths.Length - 1);
	}

	public Vector3 GetPositionOnSpline(float i_Param)
	{
		return Evaluate(Nodes(), i_Param);
	}

	private static Vector3 Evaluate(List<Vector3> i_Nodes, float i_Param)
	{
		int span;
		float u = SpanParam(i_Nodes, i_Param, out span);
		Vector3 p0, p1, p2, p3;
		SpanPoints(i_Nodes, span, out p0, out p1, out p2, out p3);
		return 0.5f * (2.0f * p1 + (p2 - p0) * u + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * (u * u)
			+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * (u * u * u));
	}

	/// <summary>
	/// The unit direction of travel at the parameter.
	/// </summary>
	public Vector3 GetTangentToSpline(float i_Param)
	{
		List<Vector3> nodes = Nodes();
		int span;
		float u = SpanParam(nodes, i_Param, out span);
		Vector3 p0, p1, p2, p3;
		SpanPoints(nodes, span, out p0, out p1, out p2, out p3);
		Vector3 derivative = 0.5f * ((p2 - p0) + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * (2.0f * u)
			+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * (3.0f * u * u));
		return derivative.normalized;
	}

	private List<Vector3> Nodes()
	{
		List<Vector3> nodes = new List<Vector3>();
		for (int i = 0; i < transform.childCount; ++i)
			nodes.Add(transform.GetChild(i).position);
		return nodes;
	}

	/// <summary>
	/// The span holding the parameter and the local parameter (0..1) inside it.
	/// </summary>
	private static float SpanParam(List<Vector3> i_Nodes, float i_Param, out int o_Span)
	{
		int spans = i_Nodes.Count - 1;
		float t = Mathf.Clamp01(i_Param) * spans;
		o_Span = Mathf.Min((int)t, spans - 1);
		return t - o_Span;
	}

	/// <summary>
	/// The four control points of a span; past the ends the curve is extended by mirroring the neighbour.
	/// </summary>
	private static void SpanPoints(List<Vector3> i_Nodes, int i_Span, out Vector3 o_P0, out Vector3 o_P1, out Vector3 o_P2, out Vector3 o_P3)
	{
		o_P1 = i_Nodes[i_Span];
		o_P2 = i_Nodes[i_Span + 1];
		o_P0 = i_Span > 0 ? i_Nodes[i_Span - 1] : 2.0f * o_P1 - o_P2;
		o_P3 = i_Span + 2 < i_Nodes.Count ? i_Nodes[i_Span + 2] : 2.0f * o_P2 - o_P1;
	}

	/// <summary>
	/// Arc length from the start at evenly spaced parameters: entry k is at parameter k / (count - 1).
	/// </summary>
	private static float[] ArcLengths(List<Vector3> i_Nodes)
	{
		int samples = (i_Nodes.Count - 1) * SAMPLES_PER_SPAN;
		float[] lengths = new float[samples + 1];
		Vector3 previous = i_Nodes[0];
		for (int k = 1; k <= samples; ++k)
		{
			Vector3 point = Evaluate(i_Nodes, (float)k / samples);
			lengths[k] = lengths[k - 1] + Vector3.Distance(previous, point);
			previous = point;
		}
		return lengths;
	}
}
