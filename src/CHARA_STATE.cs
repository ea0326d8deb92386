public enum CHARA_STATE
{
	LIVE = 0,	//生きている
	DEAD,		//死んでいる

	DEAD_WAIT,	//死ぬまでの間待ち
}
