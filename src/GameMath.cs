/*
 * Stateless vector math helpers: planar distance, direction and midpoint, angles in degrees, dot
 * product and norm, a closed ring of regular polygon vertices and z-axis rotation.
 * AngleOfPoints(Vector3) and AngleOfVectors build on VectorDot and VectorNorm, and MedianOfVector
 * builds on DirectionCalculate.
 */
using UnityEngine;

public static class GameMath
{
	public static float DistanceCalculate(Vector3 v1,Vector3 v2)
	{
		// Only x and y enter the distance, so (0,0,5) to (3,4,0) comes out as 5.
		float x = Mathf.Pow(v2.x - v1.x,2);
		float y = Mathf.Pow(v2.y - v1.y,2);
		return Mathf.Abs(Mathf.Sqrt(x+y));
	}

	public static Vector3 DirectionCalculate(Vector3 v1, Vector3 v2)
	{
		Vector3 v = new Vector3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
		return -(v);
	}

	public static Vector3 MedianOfVector(Vector3 v1,Vector3 v2)
	{
		Vector3 direction = DirectionCalculate(v1, v2);
		float x = direction.x / 2;
		float y = direction.y / 2;
		float z = direction.z / 2;
		return v1 + new Vector3(x, y, z);
	}
		
	public static Vector2 HeuristicVector(Vector3 center,Vector3 mousePos,float r)
	{
		// Gives the offset from center, of length r, toward mousePos in the x-y plane; equal
		// points make the divisor zero.
		return new Vector2(r*(mousePos.x-center.x)/DistanceCalculate(center,mousePos),r*(mousePos.y-center.y)/DistanceCalculate(center,mousePos));
	}

	public static float AngleOfPoints(Vector3 v1,Vector3 v2)
	{
		Vector3 difVec = new Vector3(v2.x - v1.x,v2.y - v1.y,v2.z - v1.z);
		// The angle is measured against the x axis.
		Vector3 xAxis = new Vector3 (1,0,0);
		// Acos limits the result to 0..180, so the sign of the y difference does not show in the
		// angle.
		return Mathf.Acos(VectorDot(difVec,xAxis) / (VectorNorm(difVec)*VectorNorm(xAxis)))*(180 / Mathf.PI);
	}

	public static float AngleOfPoints(Vector2 v1,Vector2 v2)
	{
		// Example: v1 (0,0) and v2 (0,1) give atan2(-1,0) = -90, minus 180 is -270, and the wrap
		// below turns it into 90.
		float angle = Mathf.Atan2(v1.y - v2.y, v1.x - v2.x) * Mathf.Rad2Deg - 180;
		if (angle < 0)
		{
			angle = angle + 360;
		}
		return angle;
	}

	public static float AngleOfVectors(Vector3 v1,Vector3 v2)
	{
		float vectorDot = VectorDot(v1,v2);
		float vectorNormalizer = VectorNorm(v1)*VectorNorm(v2);
		// The result is the cosine of the angle, in -1..1, not an angle in degrees.
		return vectorDot/vectorNormalizer;
	}

	public static float AngleRotation(Vector3 v)
	{
		return (Mathf.Rad2Deg*Mathf.Atan2(v.y,v.x))-90;
	}

	public static float VectorDot(Vector3 v1,Vector3 v2)
	{
		return v1.x*v2.x+v1.y*v2.y+v1.z*v2.z;
	}

	public static float VectorNorm(Vector3 v)
	{
		return Mathf.Sqrt(Mathf.Pow(v.x,2)+Mathf.Pow(v.y,2)+Mathf.Pow(v.z,2));
	}

	public static Vector2[] PolygonCreator(int edgeCount, float radius = 1f) 
	{
		Vector2[] points = new Vector2[edgeCount + 1];

		for (int i = 0; i < edgeCount; i++) 
		{
			float angle = (Mathf.PI * 2) * i / edgeCount;
			float cos = radius * Mathf.Cos(angle);
			float sin = radius * Mathf.Sin(angle);
			points[i] = new Vector2(cos, sin);
		}

		// The first vertex is repeated at the end to close the loop, so the array holds edgeCount
		// + 1 points.
		points[edgeCount] = points[0];

		return points;
	}

	public static Vector2 RotateVector(Vector2 v, float degrees)
	{
		return Quaternion.Euler(0,0,degrees)*v;
	}
}
