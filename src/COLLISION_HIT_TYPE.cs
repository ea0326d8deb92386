public enum COLLISION_HIT_TYPE
{
	NO_HIT = 0,
	OCEAN,		//海
	SHIP,		//船
}
