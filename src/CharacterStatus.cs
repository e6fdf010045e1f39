/// <summary>
/// The states a character's Status can hold.
/// </summary>
public enum CharacterStatus { Idle, Live, WaitForRespawn, Dead, Kill }
