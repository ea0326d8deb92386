/*
 * Runs one log-line slot. It fills a localized template, turns colour placeholders into label
 * colour tags, holds the line for three seconds, then plays a fade tween and frees itself. The
 * status-change methods decide whether a change is worth showing and turn a multiplier into an up
 * or down percentage message. m_flag marks the slot busy and m_timer holds its remaining hold
 * time; UIDefeatInfo reads both to pick and order slots.
 */
using System;
using UnityEngine;

public class UIDefeatText : MonoBehaviour
{
	private const float DEFEAT_TEXT_DRAW_TIME = 3f;

	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private UITweener m_tween;

	/// <summary>
	/// Seconds left before the fade starts; it stays 0 while the line fades and while the slot is
	/// free.
	/// </summary>
	public float m_timer;

	/// <summary>
	/// Set true by SetDefeatText and cleared only by OnTweenFinished.
	/// </summary>
	public bool m_flag;

	public int m_index;

	/// <summary>
	/// Placeholders that localized templates may contain. SetDefeatText swaps each one for the
	/// matching colour tag below, and END_COL_CODE for the closing tag "[-]".
	/// </summary>
	private static string PL_COL_CODE = "{pl_color}";

	private static string EN_COL_CODE = "{en_color}";

	private static string DEFEAT_COL_CODE = "{defeat_color}";

	private static string ST_COL_CODE = "{st_color}";

	private static string ST_VAL_UP_COL_CODE = "{st_val_up_color}";

	private static string ST_VAL_DOWN_COL_CODE = "{st_val_down_color}";

	private static string DEAD_COL_CODE = "{dead_color}";

	private static string PSV_COL_CODE = "{psv_color}";

	private static string END_COL_CODE = "{col_end}";

	/// <summary>
	/// Colour tags in the label's bracket markup, inserted in place of the placeholders above.
	/// </summary>
	private static string m_pl_color = "[00adff]";

	private static string m_en_color = "[ff6633]";

	private static string m_defeat_color = "[ffffff]";

	private static string m_dead_color = "[aaaaaa]";

	private static string m_st_color = "[66ff66]";

	private static string m_st_val_up_color = "[ffff00]";

	private static string m_st_val_down_color = "[9393ff]";

	private static string m_psv_color = "[66ff66]";

	public void Init(int idx)
	{
		this.m_index = idx;
		this.m_timer = 0f;
		this.m_flag = false;
		// Hooks the end of the fade so the slot can release itself; the tween stays disabled until
		// Exec starts it.
		this.m_tween.AddOnFinished(new EventDelegate(new EventDelegate.Callback(this.OnTweenFinished)));
		this.m_tween.enabled = false;
		this.m_tween.tweenGroup = this.m_index;
		// Each slot gets its own depth, with higher-indexed slots drawing above lower ones.
		this.m_label.depth = 100 + this.m_index;
	}

	/// <summary>
	/// The common finish for every line type. Colours are replaced, the slot is marked busy with a
	/// 3 second hold and shown, and the tween is rewound and paused so the line appears in its
	/// starting state. Calling this on a busy slot overwrites the line and restarts the hold.
	/// </summary>
	private void SetDefeatText(string str)
	{
		str = str.Replace(UIDefeatText.PL_COL_CODE, UIDefeatText.m_pl_color);
		str = str.Replace(UIDefeatText.EN_COL_CODE, UIDefeatText.m_en_color);
		str = str.Replace(UIDefeatText.DEFEAT_COL_CODE, UIDefeatText.m_defeat_color);
		str = str.Replace(UIDefeatText.DEAD_COL_CODE, UIDefeatText.m_dead_color);
		str = str.Replace(UIDefeatText.END_COL_CODE, "[-]");
		str = str.Replace(UIDefeatText.ST_COL_CODE, UIDefeatText.m_st_color);
		str = str.Replace(UIDefeatText.ST_VAL_UP_COL_CODE, UIDefeatText.m_st_val_up_color);
		str = str.Replace(UIDefeatText.ST_VAL_DOWN_COL_CODE, UIDefeatText.m_st_val_down_color);
		str = str.Replace(UIDefeatText.PSV_COL_CODE, UIDefeatText.m_psv_color);
		this.m_flag = true;
		this.m_timer = 3f;
		this.m_label.text = str;
		base.gameObject.SetActive(true);
		this.m_tween.ResetToBeginning();
		this.m_tween.enabled = false;
	}

	/// <summary>
	/// Each setter below loads one localization key and fills its name placeholders before calling
	/// SetDefeatText.
	/// </summary>
	public void SetDefeatTextEnemyChara(string chara_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_CHARA_1");
		text = text.Replace("{chara_name_1}", chara_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyChara(string chara_name_1, string chara_name_2)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_CHARA_2");
		text = text.Replace("{chara_name_1}", chara_name_1);
		text = text.Replace("{chara_name_2}", chara_name_2);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextMyChara(string chara_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_MY_CHARA");
		text = text.Replace("{chara_name_1}", chara_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextMyShip(string ship_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_MY_SHIP");
		text = text.Replace("{ship_name_1}", ship_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyShip(string ship_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_SHIP");
		text = text.Replace("{ship_name_1}", ship_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyFort(string ship_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_FORT");
		text = text.Replace("{ship_name_1}", ship_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyMonster(string ship_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_MONSTER");
		text = text.Replace("{ship_name_1}", ship_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyShipChara(string ship_name_1, string chara_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_SHIP_CHARA");
		text = text.Replace("{ship_name_1}", ship_name_1);
		text = text.Replace("{chara_name_1}", chara_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyFortChara(string ship_name_1, string chara_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_FORT_CHARA");
		text = text.Replace("{ship_name_1}", ship_name_1);
		text = text.Replace("{chara_name_1}", chara_name_1);
		this.SetDefeatText(text);
	}

	public void SetDefeatTextEnemyMonsterChara(string ship_name_1, string chara_name_1)
	{
		string text = Localization.Get("BTL_DEFEAT_TEXT_ENEMY_MONSTER_CHARA");
		text = text.Replace("{ship_name_1}", ship_name_1);
		text = text.Replace("{chara_name_1}", chara_name_1);
		this.SetDefeatText(text);
	}

	/// <summary>
	/// Only the seven listed passive types can ever show. For an enemy, the multiplier types show
	/// only when val is below 1, and guard only when val is 1 or more, so only changes that hurt
	/// the enemy appear; every player-side change passes this step. The second switch then hides
	/// weapon-related types for objects without a weapon, and speed for any ShipObject. Example: an
	/// enemy ATTACK_CHANGE of 0.8 with a weapon shows, while 1.2 does not.
	/// </summary>
	public static bool IsDrawStatusChangeText(BtlObject btl_obj, PASSIVE_TYPE passive_type, float val)
	{
		bool result = false;
		switch (passive_type)
		{
		case PASSIVE_TYPE.ATTACK_CHANGE:
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
		case PASSIVE_TYPE.RANGE_CHANGE:
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
		case PASSIVE_TYPE.SPEED_CHANGE:
		case PASSIVE_TYPE.HP_CHANGE:
			result = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val >= 1f)
			{
				result = false;
			}
			break;
		case PASSIVE_TYPE.GUARD_CHANGE:
			result = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val < 1f)
			{
				result = false;
			}
			break;
		}
		bool has_weapon = BtlFunc.IsShipObjectHadWeapon(btl_obj);
		switch (passive_type)
		{
		case PASSIVE_TYPE.ATTACK_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case PASSIVE_TYPE.RANGE_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case PASSIVE_TYPE.SPEED_CHANGE:
			if (btl_obj is ShipObject)
			{
				result = false;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same rules as the passive overload, applied to status-table types. It has no HP type, and
	/// SPD_CHANGE is hidden for a ShipObject.
	/// </summary>
	public static bool IsDrawStatusChangeText(BtlObject btl_obj, STATUS_CHANGE_TYPE st_type, float val)
	{
		bool result = false;
		switch (st_type)
		{
		case STATUS_CHANGE_TYPE.ATK_CHANGE:
		case STATUS_CHANGE_TYPE.SPD_CHANGE:
		case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE:
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
			result = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val >= 1f)
			{
				result = false;
			}
			break;
		case STATUS_CHANGE_TYPE.GUARD:
			result = true;
			if (BtlFunc.GetPlayerType(btl_obj.m_pl_idx) == PLAYER_TYPE.ENEMY && val < 1f)
			{
				result = false;
			}
			break;
		}
		bool has_weapon = BtlFunc.IsShipObjectHadWeapon(btl_obj);
		switch (st_type)
		{
		case STATUS_CHANGE_TYPE.ATK_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case STATUS_CHANGE_TYPE.SPD_CHANGE:
			if (btl_obj is ShipObject)
			{
				result = false;
			}
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
			if (!has_weapon)
			{
				result = false;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Guard counts as up when val is below 1; every other type counts as up when val is 1 or more.
	/// The value from BtlFunc.ToPercentage becomes a distance from 100 and is then made positive,
	/// because the chosen template carries the direction. Example: 120 shows "20" with the up
	/// template. A guard value of 80 gives 100 - 80 = 20, also up. A type not in the switch keeps
	/// the raw percentage, an empty param name and the down template.
	/// </summary>
	public void SetStatusChangeText(PLAYER_TYPE pl_type, string name, PASSIVE_TYPE passive_type, float val, float coef)
	{
		string message = string.Empty;
		string param_name = string.Empty;
		bool is_up = false;
		int percent = BtlFunc.ToPercentage(val, coef);
		switch (passive_type)
		{
		case PASSIVE_TYPE.ATTACK_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_ATK");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_ATK_SPD");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case PASSIVE_TYPE.RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_RANGE");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_HIT_RANGE");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case PASSIVE_TYPE.SPEED_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_SPD");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case PASSIVE_TYPE.GUARD_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_GUARD");
			is_up = (val < 1f);
			percent = 100 - percent;
			break;
		case PASSIVE_TYPE.HP_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_HP");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		}
		percent = BtlFunc.BtlAbsI(percent);
		string side = string.Empty;
		// Any side other than PLAYER uses the EN templates, for example BTL_STATUS_TEXT_DOWN_EN.
		if (pl_type == PLAYER_TYPE.PLAYER)
		{
			side = "PL";
		}
		else
		{
			side = "EN";
		}
		if (is_up)
		{
			message = Localization.Get("BTL_STATUS_TEXT_UP_" + side);
		}
		else
		{
			message = Localization.Get("BTL_STATUS_TEXT_DOWN_" + side);
		}
		message = message.Replace("{name}", name);
		message = message.Replace("{param}", param_name);
		message = message.Replace("{val}", percent.ToString());
		this.SetDefeatText(message);
	}

	/// <summary>
	/// Same message building as the passive overload, applied to status-table types.
	/// </summary>
	public void SetStatusChangeText(PLAYER_TYPE pl_type, string name, STATUS_CHANGE_TYPE st_type, float val, float coef)
	{
		string message = string.Empty;
		string param_name = string.Empty;
		bool is_up = false;
		int percent = BtlFunc.ToPercentage(val, coef);
		switch (st_type)
		{
		case STATUS_CHANGE_TYPE.ATK_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_ATK");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case STATUS_CHANGE_TYPE.SPD_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_SPD");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_ATK_SPD");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case STATUS_CHANGE_TYPE.GUARD:
			param_name = Localization.Get("BTL_ST_LOG_GUARD");
			is_up = (val < 1f);
			percent = 100 - percent;
			break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_RANGE");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
			param_name = Localization.Get("BTL_ST_LOG_HIT_RANGE");
			is_up = (val >= 1f);
			percent -= 100;
			break;
		}
		percent = BtlFunc.BtlAbsI(percent);
		string side = string.Empty;
		if (pl_type == PLAYER_TYPE.PLAYER)
		{
			side = "PL";
		}
		else
		{
			side = "EN";
		}
		if (is_up)
		{
			message = Localization.Get("BTL_STATUS_TEXT_UP_" + side);
		}
		else
		{
			message = Localization.Get("BTL_STATUS_TEXT_DOWN_" + side);
		}
		message = message.Replace("{name}", name);
		message = message.Replace("{param}", param_name);
		message = message.Replace("{val}", percent.ToString());
		this.SetDefeatText(message);
	}

	/// <summary>
	/// Counts the hold down by frame time. On reaching zero it clamps the timer to 0 and starts the
	/// fade. While the line fades the timer stays 0, so this does nothing more until
	/// OnTweenFinished runs.
	/// </summary>
	public void Exec()
	{
		if (this.m_timer > 0f)
		{
			this.m_timer -= BtlFunc.GetFrameTime(false);
			if (this.m_timer <= 0f)
			{
				this.m_timer = 0f;
				this.m_tween.ResetToBeginning();
				this.m_tween.PlayForward();
			}
		}
	}

	/// <summary>
	/// Releases the slot and asks the shared UIDefeatInfo, reached through BtlUI.Instance, to
	/// re-stack the remaining lines.
	/// </summary>
	public void OnTweenFinished()
	{
		this.m_flag = false;
		this.m_timer = 0f;
		this.m_label.text = string.Empty;
		base.gameObject.SetActive(false);
		BtlUI.Instance.defeatInfo.SortDefeatPosition();
	}

	/// <summary>
	/// Only the player side gets a line. For any other side the method returns before
	/// SetDefeatText, leaving the slot as it was.
	/// </summary>
	public void SetPassiveSkillText(int pl_idx, string chara_name, string skill_name)
	{
		PLAYER_TYPE playerType = BtlFunc.GetPlayerType(pl_idx);
		string text = string.Empty;
		if (playerType == PLAYER_TYPE.PLAYER)
		{
			text = Localization.Get("BTL_ST_LOG_PSV_SKILL_PL");
		}
		else
		{
			text = Localization.Get("BTL_ST_LOG_PSV_SKILL_EN");
			return;
		}
		// {0} takes the character name and {1} the skill name.
		text = text.Replace("{0}", chara_name);
		text = text.Replace("{1}", skill_name);
		this.SetDefeatText(text);
	}
}
