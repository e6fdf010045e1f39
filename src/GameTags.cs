/// <summary>
/// Tag strings compared with CompareTag on colliders: characters, the four walls, obstacles and the
/// power-up kinds.
/// </summary>
public class GameTags 
{
	public const string CharacterTag = "Character";
	public const string LeftWallTag = "leftwall";
	public const string RightWallTag = "rightwall";
	public const string TopWallTag = "topwall";
	public const string BottomWallTag = "bottomwall";
	public const string ObstacleTag = "Obstacle";
	public const string SpeedBoostTag = "SpeedBoost";
	public const string ColorBombTag = "ColorBomb";

}
