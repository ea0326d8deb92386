/// <summary>
/// Ways an item can be used: none, use, scout, upgrade, pub, or training.
/// </summary>
public enum ITEM_USAGE
{
	NONE,
	USE,
	SCOUT,
	UPGRADE,
	PUB,
	TRAINING
}
