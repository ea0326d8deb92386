/// <summary>
/// Numeric item type codes that IconTagDef's Get_20, Get_24 and Get_32(int) switch on to pick an
/// icon tag. The codes have gaps between them, and the ticket codes 1000 and 2000 sit far from the
/// rest.
/// </summary>
public class ItemDef
{
	public const int GOLD = 1;

	public const int FOOD = 2;

	public const int CP = 3;

	public const int SHIP = 4;

	public const int SHIP_OBJECT = 5;

	public const int HERO = 6;

	public const int CREW = 7;

	public const int STAMINA_RECOVERY_POTION = 8;

	public const int PVP_RECOVERY_POTION = 9;

	public const int GACHA_TICKET = 10;

	public const int SHIP_DESIGN_DRAWING = 17;

	public const int HERO_WANTED_POSTER = 18;

	public const int STAMINA_RECOVERY = 19;

	public const int LANDMARK = 20;

	public const int PVP_RECOVERY = 25;

	public const int FREE_GACHA_POINT = 26;

	public const int DECORATION_POINT = 27;

	public const int MONKEY = 100;

	public const int PARROT = 200;

	public const int MONKEY_LADY = 300;

	public const int GOLD_RESOURCE_TICKET = 1000;

	public const int FOOD_RESOURCE_TICKET = 2000;
}
