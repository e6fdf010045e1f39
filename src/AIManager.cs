/*
 * Keeps the pool of AI characters and tracks which of them are in play. Awake fills the pool and
 * records its fixed order in aiCharacters. Spawn queues requests that SpawnRoutine fulfils one per
 * frame through PutCharactertoField, and ReturnItem or ReturnAll take characters back off the
 * field. aiOnField holds the characters in play, and GameManager.PlayerCount rises on each
 * placement and falls in ReturnItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIManager : Pool<AICharacter>
{
    public static AIManager Instance { get { return instance; } }
    public List<AICharacter> AICharacters { get { return aiCharacters; } }
    public int aiCountOnField { get { return aiOnField.Count; } }
    private static AIManager instance;
    /// <summary>
    /// True while SpawnRoutine runs, so Spawn starts at most one routine at a time.
    /// </summary>
    private bool spawning;
    /// <summary>
    /// Spawns still owed; it drops only when the pool hands out a character.
    /// </summary>
    private int spawnCount;
    List<AICharacter> aiOnField;
    List<AICharacter> aiCharacters;
    Coroutine spawnRoutine;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        aiOnField = new List<AICharacter>();
        aiCharacters = new List<AICharacter>();

        SetInitialPosition(new Vector3(200, 0.5f, 200));

        Warm(GameManager.Instance.GameValues.AICount);

        // aiCharacters keeps the pool's order for good, so a character's position here stays the
        // base of its index after it leaves the field.
        foreach (var item in items)
        {
            aiCharacters.Add(item);
        }
    }

    public override void ReturnItem(AICharacter item)
    {
        // Looks the entry up by Index and removes only the first match; a character that is not on
        // the field is still parked and returned.
        for (int i = 0; i < aiOnField.Count; i++)
        {
            if (aiOnField[i].Index == item.Index)
            {
                aiOnField.RemoveAt(i);
                break;
            }
        }
        item.CharacterMovement.Position = initialPosition;
        item.gameObject.SetActive(false);
        base.ReturnItem(item);
        GameManager.Instance.PlayerCount--;
    }

    public void ReturnAll()
    {
        if (spawning)
        {
            if (spawnRoutine != null)
            {
                StopCoroutine(spawnRoutine);
                spawnRoutine = null;
            }
            spawnCount = 0;
            spawning = false;
        }

        // Calls base.ReturnItem instead of the override so aiOnField is not shrunk while it is
        // being walked; the list is cleared once after the loop.
        for (int i = 0; i < aiOnField.Count; i++)
        {
            aiOnField[i].Kill();
            aiOnField[i].CharacterMovement.Position = initialPosition;
            aiOnField[i].gameObject.SetActive(false);
            base.ReturnItem(aiOnField[i]);
        }
        aiOnField.Clear();
    }

    public void SetStatusAll(CharacterStatus status)
    {
        for (int i = 0; i < aiOnField.Count; i++)
        {
            aiOnField[i].SetCharacterStatus(status);
        }
    }

    public void Spawn(int count)
    {
        // Requests add up: Spawn(3) and then Spawn(2) while the routine runs leaves 5 characters
        // to place, one per frame.
        spawnCount += count;

        if (!spawning)
        {
            spawnRoutine = StartCoroutine(SpawnRoutine());
        }
    }

    IEnumerator SpawnRoutine()
    {
        spawning = true;

        while (spawnCount > 0)
        {
            int tries = 0;
            Vector3 tempPos;
            bool isInside;
            do
            {
                tries++;
                // The point is drawn in a square of side AiAreaSize centred on the origin, e.g.
                // size 40 gives x and z in [-20, 20].
                float halfArea = GameManager.Instance.GameValues.AiAreaSize / 2;
                tempPos = new Vector3(UnityEngine.Random.Range(-halfArea, halfArea), 0.5f, UnityEngine.Random.Range(-halfArea, halfArea));
                isInside = false;
            } while (tries < 10 && isInside);

            if (isInside == false)
            {
                AICharacter tempCharacter = GetItem();
                // If the pool has nothing to give, spawnCount stays as it is and the routine tries
                // again on the next frame.
                if (tempCharacter != null)
                {
                    spawnCount--;
                    PutCharactertoField(tempCharacter, tempPos);
                }
            }


            yield return null;
        }

        spawning = false;
    }

    private void PutCharactertoField(AICharacter character, Vector3 pos)
    {
        character.gameObject.SetActive(true);
        // The index is the character's place in the pool plus one, so it is unique on the field and
        // never equals 0, which marks the player.
        int index = aiCharacters.IndexOf(character) + 1;
        // The colour steps past the player's selected colour, wrapping around the colour list.
        // There is a 10% chance (1 to 10 of 1 to 100) of starting at level 4, otherwise level 1.
        character.Spawn(index, GameManager.Instance.GameValues.names[Random.Range(0, GameManager.Instance.GameValues.names.Length)], pos, GameManager.Instance.ColorStore.Colors[(GameManager.Instance.ColorStore.GetSelectedColor().Index + index) % GameManager.Instance.ColorStore.Colors.Length], GameManager.Instance.SkinStore.GetRandomSkin().SkinData, Random.Range(1, 101) <= 10 ? 4 : 1);
        aiOnField.Add(character);
        GameManager.Instance.PlayerCount++;
    }

    public Character GetAiFromField()
    {
        // Expects at least one AI on the field; on an empty list the indexer throws
        // ArgumentOutOfRangeException.
        return aiOnField[0];
    }
}
