/*
 * A Character steered by the on-screen joystick: on each frame while alive, the stick axes become
 * moveDirection on x and z, which is passed to CharacterMovement.Move. The overrides for level-up,
 * death, waiting to respawn and respawn extend the base behaviour with changes to camera field of
 * view, grayscale, the respawn screen and layers. They also raise static events that all instances
 * share.
 */
using System;
using UnityEngine;

public class PlayerCharacter : Character 
{
	public FloatingJoystick Joystick;
	public static Action<bool> OnShowRespawn;
	public static Action OnDie;
	public static Action OnBorn;
	public static Action OnLevelUp;

	protected override void Start()
	{
		base.Start();
		CubeMesh.SetSortingLayer("Player");
		InnerCube.SetSortingLayer("Player");
	}

	public override void Spawn(int index, string name, Vector3 position,ColorData colorData ,SkinData skinData,int _level)
	{
		base.Spawn(index, name, position,colorData,skinData,_level);
		// moveDirection is cleared after the base spawn so no earlier stick direction carries into
		// the new life.
		moveDirection = Vector3.zero;
	}

	protected override void Update()
	{
		// The base update still runs while dead; only the joystick movement is skipped.
		base.Update();
		if(Status == CharacterStatus.Dead)
		{
			return;
		}
		moveDirection  = Vector3.right * Joystick.Horizontal + Vector3.forward * Joystick.Vertical;
		CharacterMovement.Move(moveDirection, Speed);
	}

	public override void IncreaseLevel(bool instantScaling = false)
	{
		base.IncreaseLevel(instantScaling);
		OnLevelUp?.Invoke();
		FollowingCamera.Instance.SetFOV(GameManager.Instance.GetFieldOfViewforLevel(level-1));
	}

	public void GameEnd()
	{
		SetCharacterStatus(CharacterStatus.Dead);
	}

	public override void Die()
	{
		base.Die();
		Joystick.SetPointerUp();
		FollowingCamera.Instance.SetFOVImmediate(GameManager.Instance.GetFieldOfViewforLevel(0));
	}

	protected override void WaitForRespawn(string killedBy, Color killerColor)
	{
		base.WaitForRespawn(killedBy, killerColor);
		FollowingCamera.Instance.postProcess.enabled =true;
		Grayscale.Instance.SetGrayScale(false);
		FollowingCamera.Instance.SetDeadCameraStatus(true);
		// The respawn screen is shown for 0.5 seconds longer than the respawn wait.
		RespawnScreen.Instance.Show(killedBy, killerColor,GameManager.Instance.RespawnWaitTime +0.5f);

		// Both meshes stay on the DeadCharacter layer until RespawnCharacter moves them back to
		// Character.
		CubeMesh.gameObject.layer = GameLayers.DeadCharacter.Value;
		InnerCube.gameObject.layer = GameLayers.DeadCharacter.Value;
		OnShowRespawn?.Invoke(true);
	}

	protected override void RespawnCharacter()
	{
		CubeMesh.gameObject.layer = GameLayers.Character.Value;
		InnerCube.gameObject.layer = GameLayers.Character.Value;
		FollowingCamera.Instance.postProcess.enabled = false;
		RespawnScreen.Instance.Close();
		FollowingCamera.Instance.SetDeadCameraStatus(false);
		base.RespawnCharacter();
		OnShowRespawn?.Invoke(false);
	}
}
