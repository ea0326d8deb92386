public enum CREW_ACCESSORY_POS
{
	TOP = 0,	//上
	UNDER,		//下
}
