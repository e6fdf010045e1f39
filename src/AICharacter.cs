/*
 * Drives a computer-controlled character: on each frame after its spawn frame it blends its last
 * heading with the direction from Perception and moves through CharacterMovement. On death it
 * first steps toward (200, 0.5, 200), the point where AIManager parks pooled characters.
 */
using UnityEngine;

public class AICharacter : Character
{
    public Perception Perception;
    public float AvoidCollisionForce;

    public override void Spawn(int index, string name, Vector3 position, ColorData colorData, SkinData skinData, int _level)
    {
        base.Spawn(index, name, position, colorData, skinData, _level);

        moveDirection = Vector3.zero;
        AvoidCollisionForce = UnityEngine.Random.Range(GameManager.Instance.GameValues.AvoidCollisionForceMin, GameManager.Instance.GameValues.AvoidCollisionForceMax);
    }

    protected override void Update()
    {
        base.Update();

        if (Status != CharacterStatus.Dead)
        {
            // TimeData is set to Time.time in Spawn, so the spawn frame itself is skipped.
            if (Time.time - TimeData > Time.deltaTime)
            {
                moveDirection = (moveDirection + Perception.GetDirection()).normalized;
                CharacterMovement.Move(moveDirection, Speed);
            }
        }
    }

    public void Kill()
    {
        Die();

    }

    public override void Die()
    {
        // Runs before base.Die sets Dead, so the step is applied only if the character was still
        // Live or WaitForRespawn.
        CharacterMovement.Move(GameMath.DirectionCalculate(CharacterMovement.Position, new Vector3(200f, 0.5f, 200f)).normalized, GameManager.Instance.GameValues.CharacterMoveSpeed[0]);
        base.Die();
    }
}
