/*
 * Computes an AI character's steering direction on each GetDirection call. It first rescans
 * physics overlaps for other characters and walls within CameraSize, and for power-ups within
 * three times that distance. It then sums pursuit of a chosen lower-level target or wandering,
 * evasion of the first higher-level character, seeking of every scanned power-up and a timed push
 * away from the border. The target and the border push persist between calls, and the target
 * choice is re-rolled at most once per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class Perception : MonoBehaviour
{ 
	public AICharacter owner = default;

	private float perceptionRange;
	/// <summary>
	/// Both overlap queries share this buffer, and OverlapSphereNonAlloc fills at most its 20
	/// slots, dropping any further hits.
	/// </summary>
	private Collider[] colliders = new Collider[20];
	public List<Character> _characters;
	private Vector3[] _characterPositions;
	private List<Collider> _obstacles;
    private Vector3 displacement;
    private bool  wanderActive = true;
	private Vector3 _forward = Vector3.forward;
	private List<Transform> _powerUps;
	private Character _targetCharacter;
	private float runAwayFromBorderTill;
	private Vector3 runAwayFromBorder;
	private Vector3 runPos;
	private float runFromCharacterTill;
	private float lastTargetRollTime;

	void Awake()
	{
		_characters = new List<Character>();
		_obstacles = new List<Collider>();
		_powerUps = new List<Transform>();
		perceptionRange = GameManager.Instance.GameValues.CameraSize;		
	}

    public void ResetPerception()
    {
		_targetCharacter = null;
	}

 	private void DetectAllObjectsAround()
	{		
		_characters.Clear();
		_obstacles.Clear();
		_powerUps.Clear();

		Character character;
		Vector3 pos = transform.position;
		pos.y = 0;

		int colliderCount = Physics.OverlapSphereNonAlloc(pos, perceptionRange, colliders, 1 << GameLayers.Character.Value | 1 << GameLayers.Wall.Value);
		for (int i = 0; i < colliderCount; i++)
		{
			if (colliders[i].CompareTag(GameTags.CharacterTag))
			{
				character = colliders[i].GetComponent<Character>();
				// Characters are matched by Index, and this is how the owner leaves itself out.
				if(character.Index != owner.Index) {
					_characters.Add(character);
				}	
			}
			else if (colliders[i].CompareTag(GameTags.LeftWallTag) || colliders[i].CompareTag(GameTags.RightWallTag) ||
						colliders[i].CompareTag(GameTags.BottomWallTag) || colliders[i].CompareTag(GameTags.TopWallTag))
			{
				_obstacles.Add(colliders[i]);
			}
		}
		colliderCount = Physics.OverlapSphereNonAlloc(pos, perceptionRange*3, colliders, 1 << GameLayers.PowerUp.Value);
		for (int i = 0; i < colliderCount; i++)
		{
			_powerUps.Add(colliders[i].transform);
		}
		
		_characterPositions = new Vector3[_characters.Count];
		for (int i = 0; i < _characterPositions.Length; i++)
		{
			_characterPositions[i] = _characters[i].CharacterMovement.Position;
		}
	}

	public Vector3 GetDirection()
	{
		Vector3 pos = owner.CharacterMovement.Position;
		Vector3 direction = GameUtilities.v2_zero;
		
		DetectAllObjectsAround();

		if (_targetCharacter != null)
		{
			// The target is dropped once it dies, leaves the scanned set or is no longer lower in
			// level than the owner.
			if (!IsEnemyInPerception(_targetCharacter))
			{
				_targetCharacter = null;
			}
			else
			{
				// Steering works on x and z as 2D vectors, so the y of its result is written back
				// into z.
				Vector3 followDirection = Steering.Pursuit(vector3Tovector2(pos), vector3Tovector2(owner.MoveDirection), owner.Speed, vector3Tovector2(_targetCharacter.CharacterMovement.Position), vector3Tovector2(_targetCharacter.MoveDirection), _targetCharacter.Speed);
				followDirection = new Vector3(followDirection.x, 0, followDirection.y);
				direction += followDirection;
			}
		}
		else
		{
			// displacement is passed by ref so the wander state carries over from one call to the
			// next.
			Vector3 wanderDir = (Steering.Wander(_forward, 1f, 1f, 40f, ref displacement));
			wanderDir = new Vector3(wanderDir.x, 0, wanderDir.y);
			direction += wanderDir;
		}

		// Lower-level characters are offered as targets, and characters of equal level are
		// ignored. The first higher-level character clears any target, adds an evade term and ends
		// the loop, so characters later in the list are not considered.
		for (int i = 0; i < _characters.Count; i++)
		{
			if (owner.Level > _characters[i].Level)
			{
				SetTargetEnemy(_characters[i]);
			}
			else if(owner.Level < _characters[i].Level)
			{
				if (_targetCharacter != null)
				{
					_targetCharacter = null;
				}			
				Vector3 escapeDirection = Steering.Evade(vector3Tovector2(pos), vector3Tovector2(owner.MoveDirection), owner.Speed, vector3Tovector2(_characters[i].CharacterMovement.Position), vector3Tovector2(_characters[i].MoveDirection), _characters[i].Speed);				
				escapeDirection = new Vector3(escapeDirection.x, 0, escapeDirection.y);
				direction += escapeDirection;
				break;
			}
		}
		for (int i = 0; i < _powerUps.Count; i++)
		{
			// Each scanned power-up adds its own seek term, scaled by 10.
			Vector3 powerUpDir = (Steering.Seek(owner.MoveDirection, _powerUps[i].position,pos,owner.Speed))*10;
			powerUpDir = new Vector3(powerUpDir.x, 0, powerUpDir.y);
			direction += powerUpDir;
		}	
		// The border check runs only after the previous push has expired. A non-zero push is then
		// held for a random 0.5 to 0.9 seconds, while a zero result leaves the deadline in the
		// past and adds nothing.
		if (runAwayFromBorderTill < Time.time )
		{
			if((runAwayFromBorder = Steering.RunAwayFromBorder(owner.MoveDirection,pos,owner.Speed, owner.AvoidCollisionForce))!=GameUtilities.v3_zero)
			{
				runAwayFromBorderTill = Time.time + Random.Range(0.5f,0.9f);
			}
		}
		if (runAwayFromBorderTill > Time.time)
		{
			direction += new Vector3(runAwayFromBorder.x,0, runAwayFromBorder.y); 			
		}
		
		// The sum is reduced to length 0.1; Vector3.Normalize leaves a near-zero sum as zero.
		direction.Normalize();
		direction *= 0.1f;

		return direction;
	}

	private void SetTargetEnemy(Character enemy)
	{
		// Offering the current target again changes nothing. Otherwise a roll happens at most once
		// per second and succeeds with probability TargetAsEnemyChance, and a failed roll clears
		// any existing target.
		if (_targetCharacter == null || (enemy.Index != _targetCharacter.Index))
		{
			if (Time.time - lastTargetRollTime > 1)
			{
				if (Random.Range(0,1f) <= GameManager.Instance.GameValues.TargetAsEnemyChance)
				{
					_targetCharacter = enemy;
				}
				else
				{
					_targetCharacter = null;
				}
				lastTargetRollTime = Time.time;
			}	
		}
	}

	private bool IsEnemyInPerception(Character character)
	{
		if (character.Status == CharacterStatus.Live)
		{
			for (int i = 0; i < _characters.Count; i++)
			{
				if (_characters[i].Index == character.Index && owner.Level > character.Level)
				{
					return true;
				}
			}
		}
		return false;		
	}

	private Vector2 vector3Tovector2(Vector3 vector)
	{
		return new Vector2(vector.x,vector.z);
	}
}
