public enum BTL_MOTION
{
	/// <summary>
	/// NONE is -1 so IDLE is zero and MAX equals the number of motions.
	/// </summary>
	NONE = -1,
	IDLE = 0,
	IDLE_SWIM,
	WALK,
	ATTACK_01,
	ATTACK_02,
	DAMAGE,
	HUKITOBI,		//吹っ飛び
	DEATH,
	SWIM,			//泳ぎ
	SKILL_ATTACK_01,
	SKILL_ATTACK_02,
	SKILL_SUPPORT_01,
	GUNNER_SKILL_SHIP_01,
	GUNNER_WALK,		//GUNNER
	GUNNER_IDLE,		//GUNNER用のアイドルアニメ
	GUNNER_SAILING,		//GUNNER用の大砲に乗ったアニメ
	GUNNER_ORDER,		//船長の号令中のアニメ

	WIN,			//レストランのアニメ
	WIN_SWIM,		//水中レストランのアニメ
	WIN_GUNNER,		//GUNNERのレストランのアニメ
	WIN_GUNNER_SWIM,

	IDLE_AJITO_GYM,		//ギルド：アジトのジム
	IDLE_AJITO_LYING,	//ギルド：アジトで寝そべる

	MAX,
}
