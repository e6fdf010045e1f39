/*
 * Angle, direction and rectangle helpers in 2D, working in degrees with angles normalized to
 * 0..360. IsInAngleRange handles ranges above 180 by recursing on the opposite sector.
 * ClosestPointofRect combines the two private per-axis edge offsets.
 */
using UnityEngine;

public class GameUtilities
{	
	public static float DegFromVector2(Vector2 p_vector2) 
	{
		var l_angle = Mathf.Atan2(p_vector2.y, p_vector2.x) * Mathf.Rad2Deg;

		// Atan2 returns -180..180; adding 360 to negatives maps (0,-1) from -90 to 270.
		if (l_angle < 0) {l_angle += 360;}

		return l_angle;
	}

	public static Vector2 DegtoVector2(float angle)
	{
		return new Vector2(Mathf.Cos(Mathf.Deg2Rad*angle),Mathf.Sin(Mathf.Deg2Rad*angle));
	}
	public static Vector2 Rotate(Vector2 rotationVector,float degrees)
	{
		float sin = Mathf.Sin(degrees*Mathf.Deg2Rad);
		float cos = Mathf.Cos(degrees*Mathf.Deg2Rad);
		float tx = rotationVector.x;
		float ty = rotationVector.y;
		rotationVector.x = (cos * tx) - (sin*ty);
		rotationVector.y = (sin * tx) + (cos*ty);	
		// Vector2 is a struct, so only the local copy is changed and the caller's vector stays as
		// it was; positive degrees rotate counterclockwise.
		return rotationVector;
	}

	public static float Angle(Vector2 vec1,Vector2 vec2)
	{
		float angle = Mathf.Atan2(vec1.y - vec2.y, vec1.x - vec2.x) *Mathf.Rad2Deg- 180;
		if (angle < 0)
		{
			angle = angle + 360;
		}
		return angle;
	}

	/// <summary>
	/// Angles are in degrees 0..360. A range of more than 180 is tested as the complement: not
	/// inside the opposite sector of width 360 - angleRange.
	/// </summary>
	public static bool IsInAngleRange(int angle,int targetAngle,float angleRange)
	{
		// The casts truncate toward zero: angle 10 with range 41 gives left -10 (from -10.5) and
		// right 30 (from 30.5).
		int leftPoint = (int)(angle - (angleRange/2));
		int rightPoint = (int)(angle + (angleRange/2));
		if (leftPoint<0) {leftPoint = leftPoint + 360;}
		if (rightPoint>=360) {rightPoint = rightPoint - 360;}
		if (angleRange <= 180)
		{
			// An edge wrapped past 0 or 360 puts the right edge before the left one, so the sector
			// crosses 0 and either bound is enough.
			if (rightPoint < leftPoint)
			{
				// Example: angle 350 with range 40 gives left 330 and right 10, so targets 5 and
				// 340 are both inside.
				if (targetAngle <= rightPoint||targetAngle >= leftPoint)
				{
					return true;
				}
				return false;
			}
			else
			{
				if (targetAngle <= rightPoint&&targetAngle >= leftPoint)
				{
					return true;
				}
				return false;
			}
		}
		else
		{
			float reverseAngle = angle - 180;
			if (reverseAngle<0) 
			{
				reverseAngle = reverseAngle+360;
			}
			// Example: angle 90 with range 200 tests the opposite sector 190..350 around 270;
			// target 90 lies outside it, so the result is true.
			return !IsInAngleRange((int)reverseAngle,targetAngle,360-angleRange);
		}
	}

	public static Vector2 ClosestPointofRect(Vector2 point,Rect rect)
	{
		float xOffset = MinXDistance(point,rect);
		float yOffset = MinYDistance(point,rect);
		// The offset with the smaller magnitude is kept, so the point moves along one axis only. A
		// point on either centre line has a zero offset on that axis and is returned unchanged.
		if (Mathf.Abs(xOffset)>Mathf.Abs(yOffset))
		{
			xOffset = 0;
		}
		else
		{
			yOffset = 0;
		}		
		return new Vector2(point.x+xOffset,point.y+yOffset);
	}

	private static float MinXDistance(Vector2 point,Rect rect)
	{
		if (point.x<rect.center.x)
		{
			return rect.left - point.x;
		}
		else if(point.x>rect.center.x)
		{
			return rect.right - point.x;
		}
		else
		{
			return 0;
		}
	}

	private static float MinYDistance(Vector2 point,Rect rect)
	{
		if (rect.center.y<point.y)
		{
			return rect.bottom - point.y;
		}
		else if(rect.center.y>point.y)
		{
			return rect.top - point.y;
		}
		else
		{
			return 0;
		}
	}
		
	public static readonly Vector2 v2_zero=Vector2.zero;
	public static readonly Vector3 v3_zero=Vector3.zero;
	public static readonly Vector2 v2_one=Vector2.one;
	public static readonly Vector3 v3_one=Vector3.one;
}
