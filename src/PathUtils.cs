/*
 * Evaluates a Catmull-Rom style curve through a list of points at a fraction from 0 to 1. The list
 * is padded with mirrored end points so the curve reaches both ends.
 */
using System;
using UnityEngine;

public class PathUtils
{
	public static Vector3 pointOnPath(Vector3[] path, float percent)
	{
		return interp(pathControlPointGenerator(path), percent);	
	}
	
	public static Vector3 pointOnPath(PathPoint[] path, float percent)
	{
		return interp(pathControlPointGenerator(convertPathPointsToVector3(path)), percent);	
	}
	
	public static Vector3[] pathControlPointGenerator(Vector3[] path)
	{		
		Vector3[] suppliedPath = path;
		Vector3[] vector3s;
		
		int offset = 2;
		vector3s = new Vector3[suppliedPath.Length + offset];
		Array.Copy(suppliedPath, 0, vector3s, 1, suppliedPath.Length);

		// Mirrors the second point through the first, so two or more points are required.
		vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
		vector3s[vector3s.Length - 1] = vector3s[vector3s.Length - 2] + (vector3s[vector3s.Length - 2] - vector3s[vector3s.Length - 3]);
		
		return (vector3s);
	}

	public static Vector3 interp(Vector3[] pts, float t)
	{
		// With 5 points, pts holds 7 and there are 4 sections; t = 0.3 gives 1.2, so tSec = 1 and
		// u = 0.2.
		int numSections = pts.Length - 3;
		int tSec = Mathf.Min(Mathf.FloorToInt(t * (float) numSections), numSections - 1);
		float u = t * (float) numSections - (float) tSec;
		
		Vector3 a = pts[tSec + 0];
		Vector3 b = pts[tSec + 1];
		Vector3 c = pts[tSec + 2];
		Vector3 d = pts[tSec + 3];
		
		Vector3 a3 = a - b;
		Vector3 d3 = d - c;
		
		a3.Normalize();
		d3.Normalize();
		
		float g = (b - c).magnitude;
		
		// The outer points are moved to the b-to-c distance, so uneven spacing does not make the
		// curve overshoot.
		a3 *= g;
		d3 *= g;
		
		a = b + a3;
		d = c + d3;
		
		return 0.5f * ((-a + 3f*b - 3f*c + d) * (u*u*u) + (2f*a - 5f*b + 4f*c - d) * (u*u) + (-a + c) * u + 2f*b);
	}
	
	public static Vector3[] convertPathPointsToVector3(PathPoint[] path)
	{
		Vector3[] vPath = new Vector3[path.Length];
		
		for(int i = 0; i < path.Length; i++)
		{
			vPath[i] = path[i].getPosition();
		}
		
		return vPath;
	}
}
