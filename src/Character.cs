/*
 * Holds the behaviour shared by the player and AI characters. This covers spawning with a colour,
 * a skin and a starting level, painting the floor and levelling up from paint progress, and
 * fighting on contact. It also runs the shrink-and-regrow respawn cycle. Spawn resets every
 * per-life value, Update paints and runs GameLogicUpdate only while the character is Live, and
 * OnTriggerEnter decides kills and power-ups before passing every trigger to CharacterMovement.
 * Status goes to Idle in Spawn, Live when play runs, WaitForRespawn during RespawnRoutine and Dead
 * in Die. Index 0 marks the player, which gets camera, respawn-screen and kill-count handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PaintIn3D;
using DG.Tweening;

[RequireComponent(typeof(CharacterMovement), typeof(CharacterPainter), typeof(P3dTeam))]
public class Character : MonoBehaviour
{
    public Transform CharacterVisuals;
    public CubeMesh CubeMesh;
    public InnerCube InnerCube;
    public CharacterMovement CharacterMovement;
    public CharacterPainter CharacterPainter;
    public P3dTeam Team;
    public ParticleSystem ParticleSystem;
    ParticleSystemRenderer ParticleSystemRenderer;
    public ParticleSystem TrailParticle;
    public GameObject Crown;
    public SphereCollider sphereCollider;
    public Vector3 scale;
    public Vector3 visualScale;
    public Vector3 lastPosition;
    public CharacterUiController CharacterUiController;
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }
    public float Speed
    {
        get { return speed; }
    }
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }
    public string Name
    {
        get
        {
            return name;
        }
    }
    public float ProgressPercentage
    {
        get
        {
            return progressPercentage;
        }
    }
    public Vector3 MoveDirection
    {
        get
        {
            return moveDirection;
        }
    }
    public CharacterStatus Status
    {
        get { return characterStatus; }
    }
    public ColorData ColorData
    {
        get { return colorData; }
    }

    public float TimeData { get => timeData; set => timeData = value; }
    public Action onLevelIncreased;

    /// <summary>
    /// Score thresholds per level: when progressPercentage reaches levelValues[level - 1], the
    /// level goes up.
    /// </summary>
    List<int> levelValues;
    protected ColorData colorData;
    
    protected int index;
    protected float speed;
    protected string name;
    float progressPercentage;
    float timeData;
    protected Vector3 moveDirection;
    protected int level = 1;
    /// <summary>
    /// Starts as Dead, so a new character neither paints nor reacts to triggers until it is made
    /// Live.
    /// </summary>
    protected CharacterStatus characterStatus = CharacterStatus.Dead;
    int currentPaintScore;
    /// <summary>
    /// Collider radius per unit of visual scale: scale 1 gives 0.5405405 and scale 1.4 gives about
    /// 0.757.
    /// </summary>
    float colliderRadiusMultiplier = .5405405f;
    /// <summary>
    /// Time.time until which the speed boost applies; a new pickup restarts the boost from the
    /// current time instead of adding to it.
    /// </summary>
    float boostEnd;
    /// <summary>
    /// Half the side of the square playable area, MapScale × 5, set in Spawn.
    /// </summary>
    float mapScale;
    public Transform CostumeContainer;
    GameObject _costume;
    private void FireOnlevelIncreased()
    {
        if (onLevelIncreased != null)
        {
            onLevelIncreased();
        }
    }

    public Action onSpawned;
    private void FireOnSpawned()
    {
        if (onSpawned != null)
        {
            onSpawned();
        }
    }

    protected virtual void Awake()
    {
        InnerCube.Initialize();
        CubeMesh.Initialize();
        _costume = null;
    }

    protected virtual void Start()
    {
        levelValues = GameManager.Instance.GameValues.LevelScores;
    }

    public virtual void Spawn(int index, string name, Vector3 position, ColorData colorData, SkinData skinData, int _level)
    {
        this.index = index;
        this.name = gameObject.name = name;
        this.colorData = colorData;
        CharacterMovement.transform.position = position;
        mapScale = GameManager.Instance.MapScale * 5;
        SetColor(colorData.Color);
        SetCharacterStatus(CharacterStatus.Idle);
        TimeData = Time.time;
        // Level restarts at 1 so a pooled character drops the level of its previous life; the
        // requested level is reached later in the tween callback.
        level = 1;
        speed = GameManager.Instance.GameValues.CharacterMoveSpeed[level - 1];
        CharacterPainter.PaintSize = GameManager.Instance.GameValues.PaintRadius[level - 1];
        // Offset by one, so the player (index 0) paints with index 1 and an AI with index n paints
        // with n + 1.
        CharacterPainter.PaintIndex = index + 1;
        CharacterMovement.Initialize();
        progressPercentage = 0f;
        CharacterVisuals.DOScale(1, 0.5f).SetEase(Ease.InCubic);
        // Collider and trail return to their level 1 sizes, undoing growth from an earlier life.
        sphereCollider.radius = 1 * colliderRadiusMultiplier;
        TrailParticle.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // After the 0.5 s scale-in, onSpawned fires and then IncreaseLevel(true) runs _level - 1
        // times, e.g. _level 4 gives three instant level-ups.
        transform.DOScale(1, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            FireOnSpawned();
            for (int i = 1; i < _level; i++)
            {
                IncreaseLevel(true);
            }
        });
        gameObject.layer = GameLayers.Character.Value;
        lastPosition = position;
        Crown.gameObject.SetActive(false);

        // A costume from a previous spawn is removed before a new one is placed under
        // CostumeContainer at local height -0.9; without skin data the character has no costume.
        DestroyCostume();
        if (skinData != null)
        {
            Vector3 pos = Vector3.zero;
            pos.y = -.9f;
            Transform sk = GameObject.Instantiate(skinData.SkinPrefab, Vector3.zero, Quaternion.identity, CostumeContainer);
            sk.localScale = Vector3.one;
            sk.localEulerAngles = Vector3.zero;
            sk.localPosition = pos;
            _costume = sk.gameObject;
        }

        SetSkinMaterials(colorData);
    }

    void DestroyCostume()
    {
        if (_costume != null)
        {
            Destroy(_costume);
            _costume = null;
        }
    }

    public void SetCharacterStatus(CharacterStatus status)
    {
        characterStatus = status;

        if (status == CharacterStatus.Live)
        {
            TrailParticle.gameObject.SetActive(true);
        }
        else
        {
            TrailParticle.gameObject.SetActive(false);
        }
    }

    protected virtual void Update()
    {
        if (Status == CharacterStatus.Live)
        {
            CharacterPainter.Paint();
            GameLogicUpdate();

            // Leaving the square sends the character to the centre at its last recorded height and
            // starts a respawn credited to "_TheGame_" with killer index 99.
            if (!IsCharacterInsideMap(transform.localPosition))
            {
                CharacterMovement.transform.position = new Vector3(0, lastPosition.y, 0);
                StartRespawn("_TheGame_", Color.grey, 99, index);
            }
        }
    }

    public void SetProgressPercentage(float percentage)
    {
        progressPercentage = percentage;
    }

    protected virtual void SetColor(Color color)
    {
        CharacterPainter.SetColor(color);
        Team.Color = color;
    }

    public virtual void IncreaseLevel(bool instantScaling = false)
    {
        // Example with ratio 0.4 at level 1: the trail grows by about 0.133, the visuals go from 1
        // to 1.4, the body rises 0.2, the collider becomes about 0.757 and the level becomes 2.
        // PaintRadius needs an entry for the new level.
        float ratio = GameManager.Instance.GameValues.ScaleRatioByLevel[level - 1];
        TrailParticle.transform.localScale += Vector3.one * (ratio / 3f);
        if (!instantScaling)
        {
            CharacterVisuals.DOScale(CharacterVisuals.localScale + new Vector3(ratio, ratio, ratio), 1).SetEase(Ease.OutElastic);
            gameObject.transform.DOMoveY(transform.position.y + (ratio / 2), 1f).OnComplete(() =>
            {
                // lastPosition takes the raised height once the tween ends; Update uses its y when
                // it puts the character back in the map.
                lastPosition = gameObject.transform.position;
            });
        }
        else
        {
            CharacterVisuals.localScale += new Vector3(ratio, ratio, ratio);
            gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + (ratio / 2), transform.position.z);
        }

        // The radius includes this step's ratio on top of the current scale while tweening, since
        // localScale has not grown yet; instant scaling has already added it.
        sphereCollider.radius = (CharacterVisuals.localScale.x + (instantScaling ? 0 : ratio)) * colliderRadiusMultiplier;

        level++;
        CharacterPainter.PaintSize = GameManager.Instance.GameValues.PaintRadius[level - 1];
        FireOnlevelIncreased();
    }

    void GameLogicUpdate()
    {
        // At most one level is gained per frame, and none once level is higher than the number of
        // thresholds.
        if (levelValues.Count >= level)
        {
            if (progressPercentage >= levelValues[level - 1])
            {
                IncreaseLevel();
            }
        }

        // Levels past the end of CharacterMoveSpeed keep its last speed; e.g. with three entries,
        // level 5 uses entry 2.
        if (GameManager.Instance.GameValues.CharacterMoveSpeed.Length >= level)
        {
            speed = GameManager.Instance.GameValues.CharacterMoveSpeed[level - 1];
        }
        else
        {
            speed = GameManager.Instance.GameValues.CharacterMoveSpeed[GameManager.Instance.GameValues.CharacterMoveSpeed.Length - 1];
        }

        if (boostEnd > Time.time)
            speed *= GameManager.Instance.GameValues.SpeedBoostMultiplier;

    }

    public virtual void StartRespawn(string killedBy, Color killerColor, int killedByIndex, int killedIndex)
    {
        // Only a Live character can start a respawn, so more hits during WaitForRespawn start no
        // further routine.
        if (Status == CharacterStatus.Live)
        {
            StartCoroutine(RespawnRoutine(killedBy, killerColor, killedByIndex, killedIndex));
        }
    }

    IEnumerator RespawnRoutine(string killedBy, Color killerColor, int killedByIndex, int killedIndex)
    {
        // Scales are saved before WaitForRespawn shrinks the root to 0. After 0.5 s the root grows
        // back to the saved scale while the visuals shrink to 0.3. RespawnCharacter later returns
        // the visuals to their saved size.
        scale = transform.localScale;
        visualScale = CharacterVisuals.localScale;

        WaitForRespawn(killedBy, killerColor);

        yield return new WaitForSeconds(0.5f);
        SetSkinMaterials(GameManager.Instance.ColorStore.DeadColor);
        transform.DOScale(scale, 0.5f).SetEase(Ease.InCubic);
        CharacterVisuals.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f);

        // The whole cycle lasts 0.5 s plus RespawnWaitTime plus the 0.2 s regrow before the
        // character is Live again.
        yield return new WaitForSeconds(GameManager.Instance.RespawnWaitTime);
        RespawnCharacter();
    }
    bool IsCharacterInsideMap(Vector3 pos)
    {
        // Bounds are strict: with mapScale 20, x and z must lie strictly between -20 and 20.
        if (pos.x > -mapScale && pos.x < mapScale && pos.z > -mapScale && pos.z < mapScale)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    protected virtual void WaitForRespawn(string killedBy, Color killerColor)
    {
        SetCharacterStatus(CharacterStatus.WaitForRespawn);
        transform.DOScale(0f, 0.5f).SetEase(Ease.OutCubic);
        ParticleSystem.Play();
    }

    protected virtual void RespawnCharacter()
    {
        if (GameManager.Instance.IsGameRunning)
        {
            SetSkinMaterials(colorData);
            CharacterVisuals.DOScale(visualScale, 0.2f).OnComplete(() =>
           {
               // Checked again because the game may end during the 0.2 s tween; the character then
               // stays in WaitForRespawn.
               if (GameManager.Instance.IsGameRunning)
                   SetCharacterStatus(CharacterStatus.Live);
           });
        }
        else
        {
            Die();
        }
    }

    public virtual void Die()
    {
        SetCharacterStatus(CharacterStatus.Dead);
        // Collider, trail and visuals return to their level 1 sizes while the root shrinks away.
        CharacterVisuals.DOScale(1, 0.5f).SetEase(Ease.OutCubic);
        sphereCollider.radius = 1 * colliderRadiusMultiplier;
        TrailParticle.transform.localScale = new Vector3(1, 1, 1);
        transform.DOScale(0f, 0.5f).SetEase(Ease.OutCubic);

        // Index 0 is the player: its respawn screen closes and the camera goes back to the field
        // of view for level 0.
        if (index == 0)
        {
            RespawnScreen.Instance.Close();
            FollowingCamera.Instance.SetFOV(GameManager.Instance.GetFieldOfViewforLevel(0));
        }

        ParticleSystem.Play();
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (Status == CharacterStatus.Live)
        {
            if (collider.gameObject.layer == GameLayers.Character.Value)
            {
                Character character = collider.GetComponent<Character>();

                // Only a strictly higher level wins, and characters of equal level do nothing to
                // each other. The splash radius is taken from the loser's level.
                if (Level > character.Level)
                {
                    if (character.Status == CharacterStatus.Live)
                    {
                        CharacterPainter.PaintAtPoint(CharacterMovement.Position, GameManager.Instance.GameValues.SplashRadius[character.Level - 1]);
                        character.StartRespawn(Name, colorData.Color, index, character.index);

                        if (index == 0)
                        {
                            ScoreManager.LastKillCount++;
                            GameManager.OnPlayerHasKill.Invoke();
                        }
                    }
                }
            }
            else if (collider.gameObject.layer == GameLayers.PowerUp.Value)
            {
                if (collider.CompareTag(GameTags.SpeedBoostTag))
                {
                    boostEnd = Time.time + GameManager.Instance.GameValues.SpeedBoostDuration;
                }
                else if (collider.CompareTag(GameTags.ColorBombTag))
                {
                    // A colour bomb uses the last SplashRadius entry.
                    int i = GameManager.Instance.GameValues.SplashRadius.Length - 1;
                    CharacterPainter.PaintAtPoint(CharacterMovement.Position, GameManager.Instance.GameValues.SplashRadius[i]);
                }
                collider.GetComponent<PowerUp>().Relocate();
            }
        }
        // Runs whatever the status, so wall flags set here stay paired with HandleTriggerExit.
        CharacterMovement.HandleTriggerEnter(collider);
    }

    private void OnTriggerExit(Collider collider)
    {
        CharacterMovement.HandleTriggerExit(collider);
    }

    protected void SetSkinMaterials(ColorData colorData)
    {
        if (colorData.Index != -1)
        {
            // The colour index picks a cell of a 4 × 4 grid: index 6 passes 6 % 4 = 2 and 6 / 4 =
            // 1. Index -1 uses cell (2, 2).
            CubeMesh.SetUVs(4, 4, colorData.Index % 4, Mathf.FloorToInt(colorData.Index / 4));
        }
        else
        {
            CubeMesh.SetUVs(4, 4, 2, 2);
        }

        // The renderer is looked up on first use and then cached.
        if (ParticleSystemRenderer == null)
        {
            ParticleSystemRenderer = ParticleSystem.GetComponent<ParticleSystemRenderer>();
        }

        TrailParticle.startColor = colorData.TrailColor;
        ParticleSystemRenderer.material = colorData.DeathParticleMaterial;
        InnerCube.SetColor(colorData.InnerColor);
    }
}
