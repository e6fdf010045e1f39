using UnityEngine;

/// <summary>
/// Planar steering behaviours for the opponents. Floor positions (x, z) map to the plane's (x, y), and
/// every result is a steering force on x/y: the desired velocity minus the current one.
/// </summary>
public static class Steering
{
	/// <summary>
	/// Share of the map's half-extent, next to each edge, in which RunAwayFromBorder pushes inward.
	/// </summary>
	private const float BorderMarginRatio = 0.15f;

	public static Vector2 Seek(Vector3 moveDirection, Vector3 target, Vector3 position, float speed)
	{
		return SeekPoint(Flat(position), Flat(moveDirection), speed, Flat(target));
	}

	/// <summary>
	/// Seeks where the target will be after the time needed to reach its current position.
	/// </summary>
	public static Vector2 Pursuit(Vector2 position, Vector2 moveDirection, float speed, Vector2 targetPosition, Vector2 targetDirection, float targetSpeed)
	{
		return SeekPoint(position, moveDirection, speed, Predict(position, speed, targetPosition, targetDirection, targetSpeed));
	}

	/// <summary>
	/// Flees from where the pursuer will be.
	/// </summary>
	public static Vector2 Evade(Vector2 position, Vector2 moveDirection, float speed, Vector2 targetPosition, Vector2 targetDirection, float targetSpeed)
	{
		Vector2 threat = Predict(position, speed, targetPosition, targetDirection, targetSpeed);
		return (position - threat).normalized * speed - moveDirection * speed;
	}

	/// <summary>
	/// Aims at a point on a circle of the given radius, distance ahead of the heading; the point sits
	/// up to jitter degrees either side of straight ahead. The result is kept in displacement and is
	/// the next call's heading, so the heading drifts at random; forward gives the first heading.
	/// </summary>
	public static Vector2 Wander(Vector3 forward, float distance, float radius, float jitter, ref Vector3 displacement)
	{
		Vector2 heading = new Vector2(displacement.x, displacement.y);
		if (heading == Vector2.zero)
		{
			heading = Flat(forward);
		}
		heading = heading.normalized;
		Vector2 offset = GameUtilities.Rotate(heading, Random.Range(-jitter, jitter)) * radius;
		Vector2 target = heading * distance + offset;
		displacement = new Vector3(target.x, target.y, 0);
		return target;
	}

	/// <summary>
	/// Zero unless the position is within the margin of an edge of the map (half-extent MapScale * 5);
	/// there a push toward the inside, stronger the deeper in the margin, scaled by avoidForce.
	/// </summary>
	public static Vector3 RunAwayFromBorder(Vector3 moveDirection, Vector3 position, float speed, float avoidForce)
	{
		float half = GameManager.Instance.MapScale * 5;
		float margin = half * BorderMarginRatio;
		Vector2 push = new Vector2(Inward(position.x, half, margin), Inward(position.z, half, margin));
		if (push == Vector2.zero)
		{
			return GameUtilities.v3_zero;
		}
		return push * speed * avoidForce;
	}

	/// <summary>
	/// 0 outside the margin; toward the centre, from 0 at the margin's inner line to 1 at the edge.
	/// </summary>
	private static float Inward(float value, float half, float margin)
	{
		float depth = Mathf.Abs(value) - (half - margin);
		if (depth <= 0)
		{
			return 0;
		}
		return -Mathf.Sign(value) * Mathf.Min(depth / margin, 1f);
	}

	private static Vector2 Predict(Vector2 position, float speed, Vector2 targetPosition, Vector2 targetDirection, float targetSpeed)
	{
		float time = speed > 0 ? Vector2.Distance(position, targetPosition) / speed : 0;
		return targetPosition + targetDirection * targetSpeed * time;
	}

	private static Vector2 SeekPoint(Vector2 position, Vector2 moveDirection, float speed, Vector2 target)
	{
		return (target - position).normalized * speed - moveDirection * speed;
	}

	private static Vector2 Flat(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}
}
