/*
 * Holds designer-tuned game settings as a ScriptableObject asset that is created from the asset
 * menu and read through getter properties. The values come from the serialized asset. Array and
 * list getters return the stored instances, so a caller that edits their contents changes the
 * shared settings. PlayerName is the exception: it reads and writes PlayerPrefs instead of the
 * asset.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "GameValues", menuName = "GameValues")]
public class GameValues : ScriptableObject
{
	[Header("Map Settings")]
	[SerializeField] private int currentAreaSize = default;
	/// <summary>
	/// Perception uses this as its detection radius for characters and walls, and three times it
	/// for power-ups.
	/// </summary>
	[SerializeField] private int cameraSize = default;
	[SerializeField] private int[] cameraFieldOfView = default;
	[SerializeField] private float cameraShakeAmount = default;
	[SerializeField] private float cameraLerpValue = default;
	[SerializeField] private float cameraShakeDuration = default;

	[Header("AI Settings")]
	[SerializeField] private int aiCount = default;
	[SerializeField] private float avoidCollisionForceMax = default;
	[SerializeField] private float avoidCollisionForceMin = default;
	/// <summary>
	/// It is compared with Random.Range(0,1f), so it acts as a probability from 0 to 1 of taking a
	/// lower-level character as the target.
	/// </summary>
	[SerializeField] private float targetAsEnemyChance = default;
	[SerializeField] private int aiAreaSize = default;

	[Header("Character Settings")]
	[SerializeField] private float[] characterMoveSpeed= default;
	[SerializeField] private float[] splashRadius = default;

	[Header("Camera Settings")]
	[SerializeField] private float cameraOffsetY = default;
	[SerializeField] private float cameraOffsetZ = default;
	[SerializeField] private float cameraRotation = default;

	[Header("UI Settings")]
	[SerializeField] private Color scoreBoardOddColor = default;
	[SerializeField] private Color scoreBoardEvenColor = default;
	[SerializeField] private Color scoreBoardHighLightColor = default;
	[SerializeField] private float[] scoreBoardWidths = default;

	[Header("Level Settings")]
	[SerializeField] private List<int> levelScores = default;
	[SerializeField] private float[] scaleRatioByLevel = default;
	[SerializeField] private float[] paintRadius = default;
	[SerializeField] private float getReadyCountDown = default;
	[SerializeField] private List<int> remainingTimeNotifications = default;

	[Header("Powerup Settings")]
	[SerializeField] private float speedBoostMultiplier = default;
	[SerializeField] private float speedBoostDuration = default;

	public int CurrentAreaSize{get{return currentAreaSize;}}
	public int CameraSize{get{return cameraSize;}}
	public int[] CameraFieldOfView{get{return cameraFieldOfView;}}
	public float CameraShakeAmount{get{return cameraShakeAmount;}}
	public float CameraLerpValue{get{return cameraLerpValue;}}
	public float CameraShakeDuration{get{return cameraShakeDuration;}}

	public int AICount{get{return aiCount;}}
	public float AvoidCollisionForceMax{get{return avoidCollisionForceMax;}}
	public float AvoidCollisionForceMin{get{return avoidCollisionForceMin;}}
	public float TargetAsEnemyChance{get{return targetAsEnemyChance;}}
	public int AiAreaSize{get{return aiAreaSize;}}

	public float[] CharacterMoveSpeed{get{return characterMoveSpeed;}}
	public float[] SplashRadius{get{return splashRadius;}}

	public float CameraOffsetY{get{return cameraOffsetY;}}
	public float CameraOffsetZ{get{return cameraOffsetZ;}}
	public float CameraRotation{get{return cameraRotation;}}

	public Color ScoreBoardOddColor{get{return scoreBoardOddColor;}}
	public Color ScoreBoardEvenColor{get{return scoreBoardEvenColor;}}
	public Color ScoreBoardHighLightColor{get{return scoreBoardHighLightColor;}}
	public float[] ScoreBoardWidths{get{return scoreBoardWidths;}}

	public List<int> LevelScores{get{return levelScores;}}
	public float[] ScaleRatioByLevel{get{return scaleRatioByLevel;}}
	public float[] PaintRadius{get{return paintRadius;}}
	public float GetReadyCountDown{get{return getReadyCountDown;}}
	public List<int> RemainingTimeNotifications{get{return remainingTimeNotifications;}}

	public string PlayerName
    {
        // Falls back to the application's product name until a value has been stored under the
        // PlayerName key.
        get { return PlayerPrefs.GetString("PlayerName",Application.productName); }
        set { PlayerPrefs.SetString("PlayerName",value);}
    }

	public float SpeedBoostMultiplier{get{return speedBoostMultiplier;}}
	public float SpeedBoostDuration{get{return speedBoostDuration;}}
	
	/// <summary>
	/// This field is public and serialized directly, while the other fields are private and use
	/// SerializeField.
	/// </summary>
	public string[] names;

}
