public enum BTL_SKILL_TYPE
{
	ACTIVE = 0,		//アクティブスキル
	ACTIVE_SELF,	//自分自身だけに効くアクティブスキル

	PASSIVE,		//パッシブスキル

	SUB,			//副効果
}
