public enum BRIDGE_STATE
{
	NONE = 0,
	BUILDING,	//建造中
	COMPLETE,	//建造完了
}
