public enum BTL_SORTIE_LINE_TYPE
{
	FRONT = 0,		//前列
	MIDDLE,			//中列
	BACK,			//後列
}
