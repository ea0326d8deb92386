/// <summary>
/// The two sides of a battle as player indexes: A is the player, B the enemy.
/// </summary>
public enum TEAM
{
	TEAM_A = (int)PLAYER_TYPE.PLAYER,
	TEAM_B = (int)PLAYER_TYPE.ENEMY,
}
