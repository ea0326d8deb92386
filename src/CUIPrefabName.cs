/// <summary>
/// Holds UI prefab asset paths as string constants, each a full path that starts with
/// Assets/Resources/Prefabs/Interfaces and ends in .prefab. Four sit directly in that folder, and
/// the rest are grouped by subfolder, such as Battle, Common, Compose, Gacha, Icon, Map, Option,
/// Sim and Tutorial. Crew is split into L and S sets of seven numbered textures. Most names are the
/// file name in upper case, as BATTLE_MENU for battle_menu.prefab. Because the members are const,
/// their values are copied into calling code at compile time, so an edited path reaches other
/// assemblies only after they are rebuilt.
/// </summary>
public static class CUIPrefabName
{
	public const string BATTLEUIROOT = "Assets/Resources/Prefabs/Interfaces/BattleUIRoot.prefab";

	public const string DRAMA = "Assets/Resources/Prefabs/Interfaces/drama.prefab";

	public const string HERO_AWAKENING = "Assets/Resources/Prefabs/Interfaces/hero_awakening.prefab";

	public const string UIICON = "Assets/Resources/Prefabs/Interfaces/UIIcon.prefab";

	public const string BATTLE_MENU = "Assets/Resources/Prefabs/Interfaces/Battle/battle_menu.prefab";

	public const string RESULT_BATTLE_DAMAGE_WINDOW = "Assets/Resources/Prefabs/Interfaces/Battle/result_battle_damage_window.prefab";

	public const string RESULT_FRIEND = "Assets/Resources/Prefabs/Interfaces/Battle/result_friend.prefab";

	public const string RESULT_WINDOW = "Assets/Resources/Prefabs/Interfaces/Battle/result_window.prefab";

	public const string BOOT_UI = "Assets/Resources/Prefabs/Interfaces/Common/boot_ui.prefab";

	public const string CELL01_SCROLL_VIEW = "Assets/Resources/Prefabs/Interfaces/Common/cell01_scroll_view.prefab";

	public const string CHECKBOX_DIALOG = "Assets/Resources/Prefabs/Interfaces/Common/checkbox_dialog.prefab";

	public const string COMMON_CELL01 = "Assets/Resources/Prefabs/Interfaces/Common/common_cell01.prefab";

	public const string COMMON_FULL_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab";

	public const string COMMON_PL_PARAMETER = "Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab";

	public const string COMMON_TAB_LIST = "Assets/Resources/Prefabs/Interfaces/Common/common_tab_list.prefab";

	public const string CREDIT = "Assets/Resources/Prefabs/Interfaces/Common/credit.prefab";

	public const string CREW_INFO_FRAME = "Assets/Resources/Prefabs/Interfaces/Common/crew_info_frame.prefab";

	public const string DIALOG = "Assets/Resources/Prefabs/Interfaces/Common/dialog.prefab";

	public const string DIALOG_PARAMETER = "Assets/Resources/Prefabs/Interfaces/Common/dialog_parameter.prefab";

	public const string HELP = "Assets/Resources/Prefabs/Interfaces/Common/help.prefab";

	public const string HERO_GET_DIRECTION = "Assets/Resources/Prefabs/Interfaces/Common/hero_get_direction.prefab";

	public const string HERO_LIST = "Assets/Resources/Prefabs/Interfaces/Common/hero_list.prefab";

	public const string ICON_TEX = "Assets/Resources/Prefabs/Interfaces/Common/icon_tex.prefab";

	public const string ICON_TEX_NONE = "Assets/Resources/Prefabs/Interfaces/Common/icon_tex_none.prefab";

	public const string INSTANT_MESSAGE = "Assets/Resources/Prefabs/Interfaces/Common/instant_message.prefab";

	public const string ITEM_INFO_FRAME = "Assets/Resources/Prefabs/Interfaces/Common/item_info_frame.prefab";

	public const string ITEM_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/item_info_window.prefab";

	public const string ITEM_PART = "Assets/Resources/Prefabs/Interfaces/Common/item_part.prefab";

	public const string LOADING = "Assets/Resources/Prefabs/Interfaces/Common/loading.prefab";

	public const string MODELPREVIEWCAMERA1 = "Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera1.prefab";

	public const string MODELPREVIEWCAMERA2 = "Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera2.prefab";

	public const string MODELPREVIEWCAMERA3 = "Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera3.prefab";

	public const string PICTURE_BOOK = "Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab";

	public const string POLICY = "Assets/Resources/Prefabs/Interfaces/Common/policy.prefab";

	public const string POLICY_DIALOG = "Assets/Resources/Prefabs/Interfaces/Common/policy_dialog.prefab";

	public const string REDIST_AGE_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/redist_age_window.prefab";

	public const string SELECT_TAB_ITEM = "Assets/Resources/Prefabs/Interfaces/Common/select_tab_item.prefab";

	public const string SIMPLE_CREW_INFO = "Assets/Resources/Prefabs/Interfaces/Common/simple_crew_info.prefab";

	public const string SIMPLE_HERO_INFO = "Assets/Resources/Prefabs/Interfaces/Common/simple_hero_info.prefab";

	public const string SIMPLE_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/simple_info_window.prefab";

	public const string SORTIE_HELPER_BUTTON_CELL = "Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_button_cell.prefab";

	public const string SORTIE_HELPER_FIX_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_fix_window.prefab";

	public const string SORTIE_HELPER_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/sortie_helper_window.prefab";

	public const string SORTIE_SELECT_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window.prefab";

	public const string SORTIE_SELECT_WINDOW_BASE = "Assets/Resources/Prefabs/Interfaces/Common/sortie_select_window_base.prefab";

	public const string SORTIE_SHIP = "Assets/Resources/Prefabs/Interfaces/Common/sortie_ship.prefab";

	public const string SPINNER_ICON = "Assets/Resources/Prefabs/Interfaces/Common/spinner_icon.prefab";

	public const string STAMINA_RECOVERY_DIALOG = "Assets/Resources/Prefabs/Interfaces/Common/stamina_recovery_dialog.prefab";

	public const string SYSTEM_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/system_window.prefab";

	public const string TAP_POINT = "Assets/Resources/Prefabs/Interfaces/Common/tap_point.prefab";

	public const string TRANSFER_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/transfer_window.prefab";

	public const string USER_NAME_INPUT_WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/user_name_input_window.prefab";

	public const string WEBVIEW = "Assets/Resources/Prefabs/Interfaces/Common/webview.prefab";

	public const string WINDOW = "Assets/Resources/Prefabs/Interfaces/Common/window.prefab";

	public const string COMPOSE_ITEM_WINDOW = "Assets/Resources/Prefabs/Interfaces/Compose/compose_item_window.prefab";

	public const string COMPOSE_MAIN = "Assets/Resources/Prefabs/Interfaces/Compose/compose_main.prefab";

	public const string COMPOSE_SELECT = "Assets/Resources/Prefabs/Interfaces/Compose/compose_select.prefab";

	public const string ICON_MOVE = "Assets/Resources/Prefabs/Interfaces/Compose/icon_move.prefab";

	public const string L_CREW_TEX_1 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_1.prefab";

	public const string L_CREW_TEX_2 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_2.prefab";

	public const string L_CREW_TEX_3 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_3.prefab";

	public const string L_CREW_TEX_4 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_4.prefab";

	public const string L_CREW_TEX_5 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_5.prefab";

	public const string L_CREW_TEX_6 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_6.prefab";

	public const string L_CREW_TEX_7 = "Assets/Resources/Prefabs/Interfaces/Crew/L/l_crew_tex_7.prefab";

	public const string S_CREW_TEX_1 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_1.prefab";

	public const string S_CREW_TEX_2 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_2.prefab";

	public const string S_CREW_TEX_3 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_3.prefab";

	public const string S_CREW_TEX_4 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_4.prefab";

	public const string S_CREW_TEX_5 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_5.prefab";

	public const string S_CREW_TEX_6 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_6.prefab";

	public const string S_CREW_TEX_7 = "Assets/Resources/Prefabs/Interfaces/Crew/S/s_crew_tex_7.prefab";

	public const string GACHAUIROOT = "Assets/Resources/Prefabs/Interfaces/Gacha/GachaUIRoot.prefab";

	public const string GACHA_BANNER_CAMERA = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_camera.prefab";

	public const string GACHA_BANNER_HERO_POS = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_hero_pos.prefab";

	public const string GACHA_FREE = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free.prefab";

	public const string GACHA_FREE_BANNER = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free_banner.prefab";

	public const string GACHA_HERO_PREVIEW_WINDOW = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_hero_preview_window.prefab";

	public const string GACHA_RARE = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare.prefab";

	public const string GACHA_RARE_BANNER = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare_banner.prefab";

	public const string GACHA_STEPUP_BANNER = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_stepup_banner.prefab";

	public const string NORMAL_GACHA = "Assets/Resources/Prefabs/Interfaces/Gacha/normal_gacha.prefab";

	public const string CREW_ICON = "Assets/Resources/Prefabs/Interfaces/Icon/crew_icon.prefab";

	public const string HERO_ICON = "Assets/Resources/Prefabs/Interfaces/Icon/hero_icon.prefab";

	public const string ITEM_ICON = "Assets/Resources/Prefabs/Interfaces/Icon/item_icon.prefab";

	public const string ITEM_ICON_LOGINBONUS = "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_loginbonus.prefab";

	public const string ITEM_ICON_RESULT = "Assets/Resources/Prefabs/Interfaces/Icon/item_icon_result.prefab";

	public const string OBJ_ICON = "Assets/Resources/Prefabs/Interfaces/Icon/obj_icon.prefab";

	public const string SHIP_ICON = "Assets/Resources/Prefabs/Interfaces/Icon/ship_icon.prefab";

	public const string ANIM_COMING_SOON = "Assets/Resources/Prefabs/Interfaces/Map/anim_coming_soon.prefab";

	public const string AREA_JUMP_CELL = "Assets/Resources/Prefabs/Interfaces/Map/area_jump_cell.prefab";

	public const string EVENTMAPMAPUIROOT = "Assets/Resources/Prefabs/Interfaces/Map/EventMapMapUIRoot.prefab";

	public const string EVENT_AREA_REGULAR_CELL = "Assets/Resources/Prefabs/Interfaces/Map/event_area_regular_cell.prefab";

	public const string EVENT_AREA_SELECT_WINDOW = "Assets/Resources/Prefabs/Interfaces/Map/event_area_select_window.prefab";

	public const string EVENT_AREA_SPECIAL_CELL = "Assets/Resources/Prefabs/Interfaces/Map/event_area_special_cell.prefab";

	public const string EXPEDITIONMAPMAPUIROOT = "Assets/Resources/Prefabs/Interfaces/Map/ExpeditionMapMapUIRoot.prefab";

	public const string MAPUIROOT = "Assets/Resources/Prefabs/Interfaces/Map/MapUIRoot.prefab";

	public const string MAP_QUEST_WINDOW = "Assets/Resources/Prefabs/Interfaces/Map/map_quest_window.prefab";

	public const string MAP_SHIP_LINE_BEZIER = "Assets/Resources/Prefabs/Interfaces/Map/map_ship_line_bezier.prefab";

	public const string MAP_SYMBOL_ICON_2D = "Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_2d.prefab";

	public const string MAP_SYMBOL_ICON_3D = "Assets/Resources/Prefabs/Interfaces/Map/map_symbol_icon_3d.prefab";

	public const string MAP_TREASURE_GOLD_ICON_2D = "Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_icon_2d.prefab";

	public const string MAP_TREASURE_GOLD_LARGE_ICON_2D = "Assets/Resources/Prefabs/Interfaces/Map/map_treasure_gold_large_icon_2d.prefab";

	public const string MAP_TREASURE_ICON_2D = "Assets/Resources/Prefabs/Interfaces/Map/map_treasure_icon_2d.prefab";

	public const string NEXT_AREA_OPEN = "Assets/Resources/Prefabs/Interfaces/Map/next_area_open.prefab";

	public const string QUESTCLEAR_ANIMATION = "Assets/Resources/Prefabs/Interfaces/Map/questclear_animation.prefab";

	public const string QUESTCLEAR_LANDMARK_WINDOW = "Assets/Resources/Prefabs/Interfaces/Map/questclear_landmark_window.prefab";

	public const string QUESTCLEAR_SHIP_WINDOW = "Assets/Resources/Prefabs/Interfaces/Map/questclear_ship_window.prefab";

	public const string QUEST_CELL = "Assets/Resources/Prefabs/Interfaces/Map/quest_cell.prefab";

	public const string QUEST_ITEM_CELL = "Assets/Resources/Prefabs/Interfaces/Map/quest_item_cell.prefab";

	public const string QUEST_ITEM_WINDOW = "Assets/Resources/Prefabs/Interfaces/Map/quest_item_window.prefab";

	public const string QUEST_MESSAGE = "Assets/Resources/Prefabs/Interfaces/Map/quest_message.prefab";

	public const string COPYRIGHT_DIALOG = "Assets/Resources/Prefabs/Interfaces/Option/copyright_dialog.prefab";

	public const string LOGIN_WINDOW_01 = "Assets/Resources/Prefabs/Interfaces/Option/login_window_01.prefab";

	public const string LOGIN_WINDOW_02 = "Assets/Resources/Prefabs/Interfaces/Option/login_window_02.prefab";

	public const string OPTION_01 = "Assets/Resources/Prefabs/Interfaces/Option/option_01.prefab";

	public const string OPTION_02 = "Assets/Resources/Prefabs/Interfaces/Option/option_02.prefab";

	public const string OPTION_03 = "Assets/Resources/Prefabs/Interfaces/Option/option_03.prefab";

	public const string OPTION_04 = "Assets/Resources/Prefabs/Interfaces/Option/option_04.prefab";

	public const string OPTION_DOWNLOAD = "Assets/Resources/Prefabs/Interfaces/Option/option_download.prefab";

	public const string SCOUTUIROOT = "Assets/Resources/Prefabs/Interfaces/Scout/ScoutUIRoot.prefab";

	public const string SHOP_WINDOW = "Assets/Resources/Prefabs/Interfaces/Shop/shop_window.prefab";

	public const string ACHIEVEMENT_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/achievement_cell.prefab";

	public const string ACHIEVEMENT_TAB_LIST = "Assets/Resources/Prefabs/Interfaces/Sim/achievement_tab_list.prefab";

	public const string BUILDCOMPCURSOR = "Assets/Resources/Prefabs/Interfaces/Sim/buildCompCursor.prefab";

	public const string BUILDING_NAME_TAG = "Assets/Resources/Prefabs/Interfaces/Sim/building_name_tag.prefab";

	public const string CHAT_FRIEND_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/chat_friend_window.prefab";

	public const string CHAT_HERO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab";

	public const string CHAT_LOG_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/chat_log_window.prefab";

	public const string CREW_INFO_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/crew_info_cell.prefab";

	public const string CREW_SETTING = "Assets/Resources/Prefabs/Interfaces/Sim/crew_setting.prefab";

	public const string DAILY_EVENT_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/daily_event_cell.prefab";

	public const string EFF_POSITION_SELECT_ARROW = "Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow.prefab";

	public const string FLEETSETUI = "Assets/Resources/Prefabs/Interfaces/Sim/FleetSetUI.prefab";

	public const string FRIEND_LIST_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/friend_list_cell.prefab";

	public const string FRIEND_SEARCH = "Assets/Resources/Prefabs/Interfaces/Sim/friend_search.prefab";

	public const string FRIEND_SIM_MAIN_UI = "Assets/Resources/Prefabs/Interfaces/Sim/friend_sim_main_ui.prefab";

	public const string HERO_INFO_COMMON_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/hero_info_common_cell.prefab";

	public const string HERO_INFO_PART = "Assets/Resources/Prefabs/Interfaces/Sim/hero_info_part.prefab";

	public const string HERO_LIST_PART = "Assets/Resources/Prefabs/Interfaces/Sim/hero_list_part.prefab";

	public const string HERO_PICTUREBOOK = "Assets/Resources/Prefabs/Interfaces/Sim/hero_picturebook.prefab";

	public const string HERO_QUEST_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/hero_quest_cell.prefab";

	public const string HERO_SKILL_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/hero_skill_cell.prefab";

	public const string INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/info_window.prefab";

	public const string ITEM_BOX_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/item_box_cell.prefab";

	public const string ITEM_BOX_LIST = "Assets/Resources/Prefabs/Interfaces/Sim/item_box_list.prefab";

	public const string LANDMARK_LEVELUP_ANIM = "Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab";

	public const string LOGIN_BONUS_GOT_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_got_window.prefab";

	public const string LOGIN_BONUS_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/login_bonus_window.prefab";

	public const string LOG_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/log_cell.prefab";

	public const string MAIL_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/mail_window.prefab";

	public const string NONE_ICON_KARI = "Assets/Resources/Prefabs/Interfaces/Sim/none_icon_kari.prefab";

	public const string OBJ_INFO_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/obj_info_cell.prefab";

	public const string OBJ_INFO_LIST_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/obj_info_list_cell.prefab";

	public const string PRESENT_BOX_LIST = "Assets/Resources/Prefabs/Interfaces/Sim/present_box_list.prefab";

	public const string PRESENT_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/present_cell.prefab";

	public const string RANKING_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/ranking_cell.prefab";

	public const string RANKING_REWARD_CELL = "Assets/Resources/Prefabs/Interfaces/Sim/ranking_reward_cell.prefab";

	public const string RANKING_TAB_LIST = "Assets/Resources/Prefabs/Interfaces/Sim/ranking_tab_list.prefab";

	public const string RESOURCE_BAR_ANIMATION = "Assets/Resources/Prefabs/Interfaces/Sim/resource_bar_animation.prefab";

	public const string RESOURCE_GET = "Assets/Resources/Prefabs/Interfaces/Sim/resource_get.prefab";

	public const string SIMBUILDINGSETUI = "Assets/Resources/Prefabs/Interfaces/Sim/SimBuildingSetUI.prefab";

	public const string SIM_HERO_INFO_NEW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_info_new.prefab";

	public const string SIM_HERO_QUEST_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_hero_quest_window.prefab";

	public const string SIM_ICON = "Assets/Resources/Prefabs/Interfaces/Sim/sim_icon.prefab";

	public const string SIM_ITEM_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_item_info_window.prefab";

	public const string SIM_ITEM_PART = "Assets/Resources/Prefabs/Interfaces/Sim/sim_item_part.prefab";

	public const string SIM_LANDMARK_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_info_window.prefab";

	public const string SIM_LANDMARK_UPGRADE_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_landmark_upgrade_info_window.prefab";

	public const string SIM_MAIN_UI = "Assets/Resources/Prefabs/Interfaces/Sim/sim_main_ui.prefab";

	public const string SIM_OBJ_INFO_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_info_window.prefab";

	public const string SIM_OBJ_LEVEL_UP_WINDOW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_level_up_window.prefab";

	public const string SIM_SERIF_BALLOON = "Assets/Resources/Prefabs/Interfaces/Sim/sim_serif_balloon.prefab";

	public const string SIM_SHIP_INFO_NEW = "Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_info_new.prefab";

	public const string SIM_SHIP_LEVEL_UP_WINDOW_2 = "Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_level_up_window_2.prefab";

	public const string SIM_UNIT_ICON = "Assets/Resources/Prefabs/Interfaces/Sim/sim_unit_icon.prefab";

	public const string SOLDIER_ICON_KARI = "Assets/Resources/Prefabs/Interfaces/Sim/soldier_icon_kari.prefab";

	public const string STATUS_BAR_TEST = "Assets/Resources/Prefabs/Interfaces/Sim/status_bar_test.prefab";

	public const string UIHPBAR01_UPGRADE = "Assets/Resources/Prefabs/Interfaces/Sim/uiHPBar01_upgrade.prefab";

	public const string UIHPBAR02_BUILD = "Assets/Resources/Prefabs/Interfaces/Sim/uiHPBar02_build.prefab";

	public const string OP_SKIP = "Assets/Resources/Prefabs/Interfaces/Tutorial/op_skip.prefab";

	public const string OP_TEXT = "Assets/Resources/Prefabs/Interfaces/Tutorial/op_text.prefab";

	public const string TUTORIAL_ARROW_ICON = "Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_arrow_icon.prefab";

	public const string TUTORIAL_EXPLANATION = "Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_explanation.prefab";

	public const string TUTORIAL_FOCUS_CIRCLE = "Assets/Resources/Prefabs/Interfaces/Tutorial/tutorial_focus_circle.prefab";
}
