public enum BTL_SPRITE
{
	/// <summary>
	/// NONE is -1 so HP_BAR_ATTACK is zero and MAX is five.
	/// </summary>
	NONE = -1,

	HP_BAR_ATTACK = 0,			//攻撃側・HPバー
	HP_BAR_DEFENSE,				//防御側・HPバー
	HP_BAR_LEADER_ATTACK,		//攻撃側・リーダー・HPバー
	HP_BAR_LEADER_DEFENSE,		//防御側・リーダー・HPバー
	TARGET_CURSOR,

	MAX,
}
