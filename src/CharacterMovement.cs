/*
 * Moves a character's transform each time Move is called and stops it from pushing into walls it
 * touches. HandleTriggerEnter and HandleTriggerExit, called from Character's trigger handlers, set
 * the left, right, top and bottom flags and count wall contacts. Move zeroes any part of the
 * direction that points into a flagged wall and sends AI characters in a corner toward a random
 * escape point. It applies the step only while the owner is Live or WaitForRespawn.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class CharacterMovement : MonoBehaviour
{
    public Rigidbody Rigidbody;
    public Transform CharacterVisuals;
    public Vector3 Position
    {
        get
        {
            return Rigidbody.position;
        }
        set
        {
            Rigidbody.position = value;
        }
    }

    Vector3 dir;
    bool left, right, top, bottom;
    bool isColliding;
    /// <summary>
    /// The Character on the Rigidbody's object, read for its index and status.
    /// </summary>
    Character owner;
    float timer;
    /// <summary>
    /// Number of wall triggers touched now; two or more means a corner.
    /// </summary>
    int collideCount;

    private void Awake()
    {
        owner = Rigidbody.gameObject.GetComponent<Character>();
    }

    /// <summary>
    /// Called from Character.Spawn so a pooled character does not keep wall contacts from its
    /// previous life.
    /// </summary>
    public void Initialize()
    {
        left = right = top = bottom = false;
        collideCount = 0;
    }

    /// <summary>
    /// Zero means no escape is in progress; the target's y holds the world z coordinate.
    /// </summary>
    Vector3 cornerEscapeTarget = Vector3.zero;
    public void Move(Vector3 moveDirection, float speed)
    {
        if (moveDirection != Vector3.zero)
        {
            // Example: against the left wall, a direction (-0.6, 0, 0.8) becomes (0, 0, 0.8), so
            // the character slides along the wall.
            if (left && moveDirection.x < 0)
            {
                moveDirection.x = 0f;
            }
            if (right && moveDirection.x > 0)
            {
                moveDirection.x = 0f;
            }
            if (top && moveDirection.z > 0)
            {
                moveDirection.z = 0f;
            }
            if (bottom && moveDirection.z < 0)
            {
                moveDirection.z = 0f;
            }

            if (left && top)
            {
                if (moveDirection.z > 0)
                {
                    moveDirection.z = 0f;
                }

                if (moveDirection.x < 0)
                {
                    moveDirection.x = 0f;
                }
            }

            if (right && top)
            {
                if (moveDirection.z > 0)
                {
                    moveDirection.z = 0f;
                }
                if (moveDirection.x > 0)
                {
                    moveDirection.x = 0f;
                }
            }

            if (left && bottom)
            {
                if (moveDirection.z < 0)
                {
                    moveDirection.z = 0f;
                }
                if (moveDirection.x < 0)
                {
                    moveDirection.x = 0f;
                }
            }

            if (right && bottom)
            {
                if (moveDirection.z < 0)
                {
                    moveDirection.z = 0f;
                }
                if (moveDirection.x > 0)
                {
                    moveDirection.x = 0f;
                }
            }

            dir = moveDirection;

            // Only AI characters (index not 0) escape corners. The target lies within 4 units of
            // the origin. It is cleared only after the character has left the corner and 1.5 s
            // have passed since the target was chosen.
            if (owner.Index != 0 && collideCount >= 2)
            {
                if (cornerEscapeTarget == Vector3.zero)
                {
                    cornerEscapeTarget = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(2f, 4f);
                    timer = Time.time;
                }
            }
            else
            {
                if (Time.time - timer > 1.5f)
                {
                    cornerEscapeTarget = Vector3.zero;
                }
            }

            if (cornerEscapeTarget != Vector3.zero)
            {
                // While escaping, the wall-clamped direction is replaced by the heading toward the
                // target at the current height.
                dir = GameMath.DirectionCalculate(transform.localPosition, new Vector3(cornerEscapeTarget.x, transform.localPosition.y, cornerEscapeTarget.y)).normalized;
            }

            if (owner.Status == CharacterStatus.Live || owner.Status == CharacterStatus.WaitForRespawn)
            {
                // Time.deltaTime makes speed a per-second rate, e.g. speed 5 at 60 fps moves about
                // 0.083 units a frame.
                transform.Translate(dir * speed * Time.deltaTime);
            }

            if (dir != Vector3.zero)
            {
                CharacterVisuals.rotation = Quaternion.LookRotation(dir);
            }
        }
        else
        {
            // A zero direction stops any physics velocity instead of moving the character.
            Rigidbody.velocity = Vector3.zero;
        }
    }

    public void HandleTriggerEnter(Collider collider)
    {
        // Any trigger contact clears the Rigidbody's velocity, not only contact with a wall.
        Rigidbody.velocity = Vector3.zero;
        GameObject coll = collider.gameObject;

        if (coll.layer == GameLayers.Wall.Value)
        {
            if (coll.CompareTag(GameTags.LeftWallTag))
            {
                left = true;
                collideCount++;
            }

            if (coll.CompareTag(GameTags.RightWallTag))
            {
                right = true;
                collideCount++;
            }

            if (coll.CompareTag(GameTags.TopWallTag))
            {
                top = true;
                collideCount++;
            }

            if (coll.CompareTag(GameTags.BottomWallTag))
            {
                bottom = true;
                collideCount++;
            }
        }
    }

    public void HandleTriggerExit(Collider collider)
    {
        GameObject coll = collider.gameObject;

        if (coll.layer == GameLayers.Wall.Value)
        {
            if (coll.CompareTag(GameTags.LeftWallTag))
            {
                left = false;
                collideCount--;
            }

            if (coll.CompareTag(GameTags.RightWallTag))
            {
                right = false;
                collideCount--;
            }

            if (coll.CompareTag(GameTags.TopWallTag))
            {
                top = false;
                collideCount--;
            }

            if (coll.CompareTag(GameTags.BottomWallTag))
            {
                bottom = false;
                collideCount--;
            }
        }
    }
}
