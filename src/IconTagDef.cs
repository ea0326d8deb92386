/// <summary>
/// Maps item type numbers, resource kinds, scout costs and unit types to inline icon tags of the
/// form &lt;icon=name_size&gt; for use in label text, in sizes 20, 24 and 32. Numeric and enum
/// lookups return ready-made constants. Unit-type tags are built at run time from a base name plus
/// color and awakening suffixes, with the size added last. An input with no mapping gets its own
/// ToString text back instead of a tag, so a number or enum name can appear in the label.
/// </summary>
public static class IconTagDef
{
	private const string HT_CANNON = "font_hero_type_cannon_icon";

	private const string HT_CASTER = "font_hero_type_caster_icon";

	private const string HT_DEFENSE = "font_hero_type_defense_icon";

	private const string HT_FLY = "font_hero_type_fly_icon";

	private const string HT_GIANT = "font_hero_type_giant_icon";

	private const string HT_GUNNER = "font_hero_type_gunner_icon";

	private const string HT_KNIGHT = "font_hero_type_knight_icon";

	private const string HT_SWORD = "font_hero_type_sword_icon";

	private const string HT_THIEF = "font_hero_type_thief_icon";

	private const string HT_HEALER = "font_hero_type_recover_icon";

	private const string HT_SUPPORT = "font_hero_type_support_icon";

	/// <summary>
	/// Each public constant is complete markup, an icon name with a size suffix inside
	/// &lt;icon=...&gt;, ready to be joined into label text.
	/// </summary>
	public const string ARROW_20 = "<icon=font_arrow_icon_20>";

	public const string ARROW_24 = "<icon=font_arrow_icon_24>";

	public const string ARROW_32 = "<icon=font_arrow_icon_32>";

	public const string LANDMARK_20 = "<icon=font_building_icon_20>";

	public const string LANDMARK_24 = "<icon=font_building_icon_24>";

	public const string LANDMARK_32 = "<icon=font_building_icon_32>";

	public const string DECOR_20 = "<icon=font_decoration_icon_20>";

	public const string DECOR_24 = "<icon=font_decoration_icon_24>";

	public const string DECOR_32 = "<icon=font_decoration_icon_32>";

	public const string FREE_GACHA_20 = "<icon=font_pp_icon_20>";

	public const string FREE_GACHA_24 = "<icon=font_pp_icon_24>";

	public const string FREE_GACHA_32 = "<icon=font_pp_icon_32>";

	public const string GACHA_TICKET_20 = "<icon=font_item_gacha_ticket_icon_20>";

	public const string GACHA_TICKET_24 = "<icon=font_item_gacha_ticket_icon_24>";

	public const string GACHA_TICKET_32 = "<icon=font_item_gacha_ticket_icon_32>";

	public const string GOLD_TICKET_20 = "<icon=font_item_gold_ticket_icon_20>";

	public const string GOLD_TICKET_24 = "<icon=font_item_gold_ticket_icon_24>";

	public const string GOLD_TICKET_32 = "<icon=font_item_gold_ticket_icon_32>";

	public const string FOOD_TICKET_20 = "<icon=font_item_food_ticket_icon_20>";

	public const string FOOD_TICKET_24 = "<icon=font_item_food_ticket_icon_24>";

	public const string FOOD_TICKET_32 = "<icon=font_item_food_ticket_icon_32>";

	public const string CREW_20 = "<icon=font_follower_icon_20>";

	public const string CREW_24 = "<icon=font_follower_icon_24>";

	public const string CREW_32 = "<icon=font_follower_icon_32>";

	public const string CREW_P_20 = "<icon=font_follower_p_icon_20>";

	public const string CREW_P_24 = "<icon=font_follower_p_icon_24>";

	public const string CREW_P_32 = "<icon=font_follower_p_icon_32>";

	public const string FOOD_20 = "<icon=font_food_icon_20>";

	public const string FOOD_24 = "<icon=font_food_icon_24>";

	public const string FOOD_32 = "<icon=font_food_icon_32>";

	/// <summary>
	/// The CP tags use the gem icon name; item codes 3, 4 and 6 and the scout Gem cost all resolve
	/// to these.
	/// </summary>
	public const string CP_20 = "<icon=font_gem_icon_20>";

	public const string CP_24 = "<icon=font_gem_icon_24>";

	public const string CP_32 = "<icon=font_gem_icon_32>";

	public const string GOLD_20 = "<icon=font_gold_icon_20>";

	public const string GOLD_24 = "<icon=font_gold_icon_24>";

	public const string GOLD_32 = "<icon=font_gold_icon_32>";

	public const string DRAUGHT_20 = "<icon=font_item_draught_icon_20>";

	public const string DRAUGHT_24 = "<icon=font_item_draught_icon_24>";

	public const string DRAUGHT_32 = "<icon=font_item_draught_icon_32>";

	public const string PVP_POTION_20 = "<icon=font_item_recovery_pvp_icon_20>";

	public const string PVP_POTION_24 = "<icon=font_item_recovery_pvp_icon_24>";

	public const string PVP_POTION_32 = "<icon=font_item_recovery_pvp_icon_32>";

	public const string STAMINA_POTION_20 = "<icon=font_item_recovery_stamina_icon_20>";

	public const string STAMINA_POTION_24 = "<icon=font_item_recovery_stamina_icon_24>";

	public const string STAMINA_POTION_32 = "<icon=font_item_recovery_stamina_icon_32>";

	public const string TEHAI_20 = "<icon=font_item_tehai_icon_20>";

	public const string TEHAI_24 = "<icon=font_item_tehai_icon_24>";

	public const string TEHAI_32 = "<icon=font_item_tehai_icon_32>";

	public const string RANK_20 = "<icon=font_rank_icon_20>";

	public const string RANK_24 = "<icon=font_rank_icon_24>";

	public const string RANK_32 = "<icon=font_rank_icon_32>";

	public const string SHIP_20 = "<icon=font_ship_icon_20>";

	public const string SHIP_24 = "<icon=font_ship_icon_24>";

	public const string SHIP_32 = "<icon=font_ship_icon_32>";

	public const string STAMINA_20 = "<icon=font_stamina_icon_20>";

	public const string STAMINA_24 = "<icon=font_stamina_icon_24>";

	public const string STAMINA_32 = "<icon=font_stamina_icon_32>";

	public const string PVP_20 = "<icon=font_pvp_icon_20>";

	public const string PVP_24 = "<icon=font_pvp_icon_24>";

	public const string PVP_32 = "<icon=font_pvp_icon_32>";

	public const string RARITY_20 = "<icon=font_rarity_icon_20>";

	public const string RARITY_24 = "<icon=font_rarity_icon_24>";

	public const string RARITY_32 = "<icon=font_rarity_icon_32>";

	/// <summary>
	/// Status arrows come only in sizes 24 and 32.
	/// </summary>
	public const string STATUS_UP_ARROW_24 = "<icon=font_status_up_arrow_icon_24>";

	public const string STATUS_UP_ARROW_32 = "<icon=font_status_up_arrow_icon_32>";

	public const string STATUS_DOWN_ARROW_24 = "<icon=font_status_down_arrow_icon_24>";

	public const string STATUS_DOWN_ARROW_32 = "<icon=font_status_down_arrow_icon_32>";

	/// <summary>
	/// These hold the same tags as RARITY_20, RARITY_24 and RARITY_32.
	/// </summary>
	public const string RARE_STAR_20 = "<icon=font_rarity_icon_20>";

	public const string RARE_STAR_24 = "<icon=font_rarity_icon_24>";

	public const string RARE_STAR_32 = "<icon=font_rarity_icon_32>";

	/// <summary>
	/// The item box tag exists only in size 20.
	/// </summary>
	public const string ITEM_BOX_20 = "<icon=font_item_itemset_icon_20>";

	/// <summary>
	/// Switches on the ItemDef codes; for example 1000 gives GOLD_TICKET_20 and 26 gives
	/// FREE_GACHA_20, while 27 has no case here and takes the default.
	/// </summary>
	public static string Get_20(int item_type)
	{
		switch (item_type)
		{
		case 1:
			return GOLD_20;
		case 2:
			return FOOD_20;
		case 3:
			return CP_20;
		// SHIP (4) and HERO (6) share the gem icon with CP (3).
		case 4:
		case 6:
			return CP_20;
		case 7:
			return CREW_20;
		case 8:
			return STAMINA_POTION_20;
		case 9:
			return PVP_POTION_20;
		case 1000:
			return GOLD_TICKET_20;
		case 2000:
			return FOOD_TICKET_20;
		case 17:
			return DRAUGHT_20;
		case 18:
			return TEHAI_20;
		case 19:
			return STAMINA_20;
		case 20:
			return LANDMARK_20;
		case 26:
			return FREE_GACHA_20;
		case 10:
			return GACHA_TICKET_20;
		// A code with no case comes back as its number, so 5 returns "5" and not a tag.
		default:
			return item_type.ToString();
		}
	}

	public static string Get_20(RESOURCE_TYPE type)
	{
		switch (type)
		{
		case RESOURCE_TYPE.GOLD:
			return GOLD_24;
		case RESOURCE_TYPE.FOOD:
			return FOOD_24;
		case RESOURCE_TYPE.CP:
			return CP_24;
		default:
			return type.ToString();
		}
	}

	/// <summary>
	/// Uses the same codes as Get_20(int) and adds code 27.
	/// </summary>
	public static string Get_24(int item_type)
	{
		switch (item_type)
		{
		case 1:
			return GOLD_24;
		case 2:
			return FOOD_24;
		case 3:
			return CP_24;
		case 4:
		case 6:
			return CP_24;
		case 7:
			return CREW_24;
		case 8:
			return STAMINA_POTION_24;
		case 9:
			return PVP_POTION_24;
		case 1000:
			return GOLD_TICKET_24;
		case 2000:
			return FOOD_TICKET_24;
		case 17:
			return DRAUGHT_24;
		case 18:
			return TEHAI_24;
		case 19:
			return STAMINA_24;
		case 20:
			return LANDMARK_24;
		case 26:
			return FREE_GACHA_24;
		case 10:
			return GACHA_TICKET_24;
		// Of the three item-code lookups, only the 24 size maps 27 to the decoration icon.
		case 27:
			return DECOR_24;
		default:
			return item_type.ToString();
		}
	}

	/// <summary>
	/// Covers the same codes as Get_20(int) at size 32; 27 falls to the default.
	/// </summary>
	public static string Get_32(int item_type)
	{
		switch (item_type)
		{
		case 1:
			return GOLD_32;
		case 2:
			return FOOD_32;
		case 3:
			return CP_32;
		case 4:
		case 6:
			return CP_32;
		case 7:
			return CREW_32;
		case 8:
			return STAMINA_POTION_32;
		case 9:
			return PVP_POTION_32;
		case 1000:
			return GOLD_32;
		case 2000:
			return FOOD_32;
		case 17:
			return DRAUGHT_32;
		case 18:
			return TEHAI_32;
		case 19:
			return STAMINA_32;
		case 20:
			return LANDMARK_32;
		case 26:
			return FREE_GACHA_32;
		case 10:
			return GACHA_TICKET_32;
		default:
			return item_type.ToString();
		}
	}

	/// <summary>
	/// Only GOLD, FOOD and CP have tags here; every other value returns the enum member name.
	/// </summary>
	public static string Get_24(RESOURCE_TYPE type)
	{
		switch (type)
		{
		case RESOURCE_TYPE.GOLD:
			return GOLD_24;
		case RESOURCE_TYPE.FOOD:
			return FOOD_24;
		case RESOURCE_TYPE.CP:
			return CP_24;
		default:
			return type.ToString();
		}
	}

	/// <summary>
	/// Gem maps to the CP icon and GachaPoint to the free gacha icon; any other value returns the
	/// enum member name.
	/// </summary>
	public static string Get_24(Scout.ReqResource type)
	{
		switch (type)
		{
		case Scout.ReqResource.Gold:
			return GOLD_24;
		case Scout.ReqResource.Food:
			return FOOD_24;
		case Scout.ReqResource.Gem:
			return CP_24;
		case Scout.ReqResource.GachaPoint:
			return FREE_GACHA_24;
		case Scout.ReqResource.DecoPoint:
			return DECOR_24;
		default:
			return type.ToString();
		}
	}

	/// <summary>
	/// Builds a bare icon name with no tag and no size. It takes the base name for the type, then
	/// adds _b, _g, _r or _w when the color is one of those four, then _s when awakened. Example:
	/// KNIGHT, RED and awakened give font_hero_type_knight_icon_r_s. NONE, MAX and unknown types
	/// start from an empty string, so the result can be just suffixes such as _r.
	/// </summary>
	private static string Get_UnitType(UNIT_TYPE type, ColorTypeDef color, bool is_awaken)
	{
		string text = string.Empty;
		switch (type)
		{
		case UNIT_TYPE.CANNONEER:
			text = "font_hero_type_cannon_icon";
			break;
		case UNIT_TYPE.CASTER:
			text = "font_hero_type_caster_icon";
			break;
		case UNIT_TYPE.FLY:
			text = "font_hero_type_fly_icon";
			break;
		case UNIT_TYPE.GIANT:
			text = "font_hero_type_giant_icon";
			break;
		case UNIT_TYPE.GUNNER:
			text = "font_hero_type_gunner_icon";
			break;
		case UNIT_TYPE.HEALER:
			text = "font_hero_type_recover_icon";
			break;
		case UNIT_TYPE.KNIGHT:
			text = "font_hero_type_knight_icon";
			break;
		case UNIT_TYPE.NONE:
		case UNIT_TYPE.MAX:
			text = string.Empty;
			break;
		case UNIT_TYPE.SHIELD:
			text = "font_hero_type_defense_icon";
			break;
		case UNIT_TYPE.SWORD:
			text = "font_hero_type_sword_icon";
			break;
		case UNIT_TYPE.THIEF:
			text = "font_hero_type_thief_icon";
			break;
		default:
			text = string.Empty;
			break;
		}
		// Colors other than the four listed add no suffix.
		switch (color)
		{
		case ColorTypeDef.BLUE:
			text += "_b";
			break;
		case ColorTypeDef.GREEN:
			text += "_g";
			break;
		case ColorTypeDef.RED:
			text += "_r";
			break;
		case ColorTypeDef.WHITE:
			text += "_w";
			break;
		}
		// The awakening suffix always follows the color suffix, so the order is base, color, _s.
		if (is_awaken)
		{
			text += "_s";
		}
		return text;
	}

	/// <summary>
	/// The size goes after all suffixes: SWORD, BLUE and not awakened give
	/// &lt;icon=font_hero_type_sword_icon_b_20&gt;.
	/// </summary>
	public static string Get_20(UNIT_TYPE type, ColorTypeDef color, bool is_awaken)
	{
		return string.Format("<icon={0}_20>", Get_UnitType(type, color, is_awaken));
	}

	/// <summary>
	/// Builds the same name as Get_20 but with size 24.
	/// </summary>
	public static string Get_24(UNIT_TYPE type, ColorTypeDef color, bool is_awaken)
	{
		return string.Format("<icon={0}_24>", Get_UnitType(type, color, is_awaken));
	}

	/// <summary>
	/// Builds the same name as Get_20 but with size 32.
	/// </summary>
	public static string Get_32(UNIT_TYPE type, ColorTypeDef color, bool is_awaken)
	{
		return string.Format("<icon={0}_32>", Get_UnitType(type, color, is_awaken));
	}
}
