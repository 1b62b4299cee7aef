using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cuts a simple polygon (its corners in order, either winding) into triangles by ear clipping.
/// Triangulate returns the corner indices, three a triangle, wound clockwise so that Unity shows their front
/// to a camera looking along +z.
/// </summary>
public class Triangulator
{
	private Vector2[] points;

	public Triangulator(Vector2[] points)
	{
		this.points = points;
	}

	public int[] Triangulate()
	{
		List<int> triangles = new List<int>();
		int count = points.Length;
		if (count < 3)
		{
			return triangles.ToArray();
		}

		// the corners left, walked counter-clockwise
		List<int> remaining = new List<int>();
		bool counterClockwise = SignedArea() > 0f;
		for (int i = 0; i < count; i++)
		{
			remaining.Add(counterClockwise ? i : count - 1 - i);
		}

		// a whole round without an ear means the polygon is not simple: stop with what was cut
		int tries = remaining.Count;
		int corner = 0;
		while (remaining.Count > 2 && tries > 0)
		{
			corner %= remaining.Count;
			int previous = remaining[(corner + remaining.Count - 1) % remaining.Count];
			int current = remaining[corner];
			int next = remaining[(corner + 1) % remaining.Count];

			if (IsEar(previous, current, next, remaining))
			{
				triangles.Add(next);
				triangles.Add(current);
				triangles.Add(previous);
				remaining.RemoveAt(corner);
				tries = remaining.Count;
			}
			else
			{
				corner++;
				tries--;
			}
		}

		return triangles.ToArray();
	}

	// a convex corner whose triangle holds none of the other corners left
	private bool IsEar(int previous, int current, int next, List<int> remaining)
	{
		Vector2 a = points[previous];
		Vector2 b = points[current];
		Vector2 c = points[next];
		if (Cross(a, b, c) <= float.Epsilon)
		{
			return false;
		}

		foreach (int other in remaining)
		{
			if (other == previous || other == current || other == next)
			{
				continue;
			}
			Vector2 p = points[other];
			if (Cross(a, b, p) >= 0f && Cross(b, c, p) >= 0f && Cross(c, a, p) >= 0f)
			{
				return false;
			}
		}
		return true;
	}

	// > 0 when a, b, c turn counter-clockwise
	private static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	private float SignedArea()
	{
		float area = 0f;
		for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
		{
			area += points[j].x * points[i].y - points[i].x * points[j].y;
		}
		return area * 0.5f;
	}
}
