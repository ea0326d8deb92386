/*
 * Shows a stack of up to eight battle log lines (defeats, status changes, passive skills) and a
 * defeat cut-in for each side. Init builds a fixed pool of UIDefeatText slots. Each Set method
 * asks FindDefeatText for a slot, fills it, then calls SortDefeatPosition to re-lay out every
 * visible slot. Status-change messages are not shown at once: RequestStatusChangeText queues them
 * in m_req_list, and Exec drains that queue once m_start_ok is true and then ticks every busy
 * slot. A slot frees itself when its fade tween ends and calls SortDefeatPosition again through
 * BtlUI.Instance.defeatInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDefeatInfo : BtlUIComponent
{
	private const int DEFEAT_TEXT_MAX = 8;

	private const int DEFEAT_TEXT_Y = -80;

	private const int DEFEAT_TEXT_SHIFT_Y = -20;

	[SerializeField]
	private GameObject m_defeat_text_prefab;

	[SerializeField]
	private UIDefeatText[] m_defeat_text;

	[SerializeField]
	private GameObject[] m_defeat_cut_in_prefab;

	[SerializeField]
	private GameObject[] m_defeat_cut_in_attach_node;

	/// <summary>
	/// Scratch arrays reused by every SortDefeatPosition call: slot indices and their timers,
	/// sorted together.
	/// </summary>
	private int[] m_idx_work;

	private float[] m_val_work;

	private UIDefeatCutIn[] m_defeat_cut_in;

	/// <summary>
	/// Gate for Exec. Nothing in this class sets it true; until something does, queued requests
	/// pile up and no slot counts down.
	/// </summary>
	public bool m_start_ok;

	/// <summary>
	/// Pending status-change requests; RequestSet drains and clears this list on each Exec.
	/// </summary>
	private List<StatusChangeInfoSet> m_req_list;

	public override void Init()
	{
		// The pool size of 8 must match m_idx_work and m_val_work, because SortDefeatPosition
		// indexes all three in step.
		this.m_defeat_text = new UIDefeatText[8];
		this.m_idx_work = new int[8];
		this.m_val_work = new float[8];
		// One cut-in per player type, indexed by (int)PLAYER_TYPE in SetDefeatTextChara. The loop
		// below fills only as many entries as there are prefabs, and m_defeat_cut_in_attach_node
		// must be at least that long.
		this.m_defeat_cut_in = new UIDefeatCutIn[BtlDef.PLAYER_MAX];
		this.m_start_ok = false;
		this.m_req_list = new List<StatusChangeInfoSet>();
		for (int i = 0; i < this.m_defeat_text.Length; i++)
		{
			GameObject text_object = SceneManager.Instantiate(this.m_defeat_text_prefab) as GameObject;
			this.m_defeat_text[i] = text_object.GetComponent<UIDefeatText>();
			this.m_defeat_text[i].transform.parent = base.transform;
			// Copies the prefab's local position and scale after reparenting, so each instance
			// sits where the prefab was authored relative to this transform.
			this.m_defeat_text[i].transform.localPosition = this.m_defeat_text_prefab.transform.localPosition;
			this.m_defeat_text[i].transform.localScale = this.m_defeat_text_prefab.transform.localScale;
			// The slot index becomes the slot's tween group and label depth offset.
			this.m_defeat_text[i].Init(i);
		}
		for (int j = 0; j < this.m_defeat_cut_in_prefab.Length; j++)
		{
			GameObject cut_in_object = SceneManager.Instantiate(this.m_defeat_cut_in_prefab[j]) as GameObject;
			this.m_defeat_cut_in[j] = cut_in_object.GetComponent<UIDefeatCutIn>();
			this.m_defeat_cut_in[j].transform.parent = this.m_defeat_cut_in_attach_node[j].transform;
			this.m_defeat_cut_in[j].transform.localPosition = this.m_defeat_cut_in_prefab[j].transform.localPosition;
			this.m_defeat_cut_in[j].transform.localScale = this.m_defeat_cut_in_prefab[j].transform.localScale;
			this.m_defeat_cut_in[j].gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Returns the first slot not in use. If every slot is busy, it returns the busy one with the
	/// lowest remaining timer. Slots whose timer has already reached zero are fading out, so they
	/// are reused first. The result is -1 only if there are no slots or every timer equals
	/// float.MaxValue.
	/// </summary>
	public int FindDefeatText()
	{
		float min_timer = float.MaxValue;
		int result = -1;
		for (int i = 0; i < this.m_defeat_text.Length; i++)
		{
			if (!this.m_defeat_text[i].m_flag)
			{
				return i;
			}
			if (this.m_defeat_text[i].m_timer < min_timer)
			{
				result = i;
				min_timer = this.m_defeat_text[i].m_timer;
			}
		}
		return result;
	}

	/// <summary>
	/// For a defeated enemy killed by a hero, the line names both characters. The hero's defeat
	/// voice plays if its m_voice_wait_timer is at or below zero, and the timer is then set to 5. A
	/// non-hero attacker gets the single-name enemy line. A defeated own character always gets the
	/// my-chara line. In every case the defeated side's cut-in is shown.
	/// </summary>
	public void SetDefeatTextChara(BtlObject atk_object, CharaHero def_hero)
	{
		int idx = this.FindDefeatText();
		if (idx != -1)
		{
			CharaHero charaHero = atk_object as CharaHero;
			if (def_hero.GetPlayerType() == PLAYER_TYPE.ENEMY)
			{
				if (charaHero != null)
				{
					this.m_defeat_text[idx].SetDefeatTextEnemyChara(charaHero.m_name, def_hero.m_name);
					if (charaHero.m_voice_wait_timer <= 0f)
					{
						HeroUtil.PlayHeroVoice(charaHero.m_hero_id, HERO_VOICE_ID.BATTLE_DEFEAT);
						charaHero.m_voice_wait_timer = 5f;
					}
				}
				else
				{
					this.m_defeat_text[idx].SetDefeatTextEnemyChara(def_hero.m_name);
				}
			}
			else
			{
				this.m_defeat_text[idx].SetDefeatTextMyChara(def_hero.m_name);
			}
			this.m_defeat_cut_in[(int)def_hero.GetPlayerType()].SetCutIn(def_hero);
			this.SortDefeatPosition();
		}
	}

	/// <summary>
	/// Same flow as SetDefeatTextChara but without a cut-in. A ship whose owner is on the DEFENSE
	/// side gets enemy wording. Monster, fort (including fort-sub) and plain ship types each use
	/// their own template, with an attacker-named variant when the attacker is a hero. All other
	/// ships get the my-ship line.
	/// </summary>
	public void SetDefeatTextShip(BtlObject atk_object, Ship ship)
	{
		int idx = this.FindDefeatText();
		if (idx != -1)
		{
			CharaHero charaHero = atk_object as CharaHero;
			if (ship.m_my_player.m_ad == AD_TYPE.DEFENSE)
			{
				if (charaHero != null)
				{
					string ship_name = ship.m_sv_ship_data.ship_name;
					string chara_name = charaHero.m_name;
					if (ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MONSTER)
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyMonsterChara(ship_name, chara_name);
					}
					else if (ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT_SUB)
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyFortChara(ship_name, chara_name);
					}
					else
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyShipChara(ship_name, chara_name);
					}
					if (charaHero.m_voice_wait_timer <= 0f)
					{
						HeroUtil.PlayHeroVoice(charaHero.m_hero_id, HERO_VOICE_ID.BATTLE_DEFEAT);
						charaHero.m_voice_wait_timer = 5f;
					}
				}
				else
				{
					string ship_name = ship.m_sv_ship_data.ship_name;
					this.m_defeat_text[idx].SetDefeatTextEnemyShip(ship_name);
					if (ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MONSTER)
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyMonster(ship_name);
					}
					else if (ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT || ship.m_cl_ship_data.ship_type == BTL_SHIP_TYPE.FORT_SUB)
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyFort(ship_name);
					}
					else
					{
						this.m_defeat_text[idx].SetDefeatTextEnemyShip(ship_name);
					}
				}
			}
			else
			{
				this.m_defeat_text[idx].SetDefeatTextMyShip(ship.m_sv_ship_data.ship_name);
			}
			this.SortDefeatPosition();
		}
	}

	/// <summary>
	/// Queues a passive-based change; st_id 0 marks the request as taking the passive path. Nothing
	/// shows until Exec drains the queue.
	/// </summary>
	public void RequestStatusChangeText(BtlObject btl_obj, PASSIVE_TYPE passive_type, float val, float coef = 1f)
	{
		StatusChangeInfoSet item = new StatusChangeInfoSet
		{
			btl_obj = btl_obj,
			passive_type = passive_type,
			st_id = 0,
			val = val,
			coef = coef
		};
		this.m_req_list.Add(item);
	}

	/// <summary>
	/// Queues a status-table change by id. A passive_type of NONE tells SetRequestInfo to look up
	/// st_id instead.
	/// </summary>
	public void RequestStatusChangeText(BtlObject btl_obj, int st_id, float coef = 1f)
	{
		StatusChangeInfoSet item = new StatusChangeInfoSet
		{
			btl_obj = btl_obj,
			passive_type = PASSIVE_TYPE.NONE,
			st_id = st_id,
			val = 0f,
			coef = coef
		};
		this.m_req_list.Add(item);
	}

	private void SetStatusChangeText(BtlObject btl_obj, PASSIVE_TYPE passive_type, float val, float coef)
	{
		// The filter runs before a slot is taken, so a change that will not be shown never evicts
		// a visible line.
		if (!UIDefeatText.IsDrawStatusChangeText(btl_obj, passive_type, val))
		{
			return;
		}
		int idx = this.FindDefeatText();
		if (idx != -1)
		{
			string name = this.GetName(btl_obj);
			PLAYER_TYPE playerType = btl_obj.GetPlayerType();
			this.m_defeat_text[idx].SetStatusChangeText(playerType, name, passive_type, val, coef);
			this.SortDefeatPosition();
		}
	}

	private void SetStatusChangeText(BtlObject btl_obj, int st_id, float coef)
	{
		StatusChangeData data = DataTableManager.GetData<StatusChangeData>(st_id);
		// If there is no table row for st_id, the request is dropped without showing anything.
		if (data == null)
		{
			return;
		}
		if (!UIDefeatText.IsDrawStatusChangeText(btl_obj, data.st_type, data.val))
		{
			return;
		}
		int idx = this.FindDefeatText();
		if (idx != -1)
		{
			string name = this.GetName(btl_obj);
			PLAYER_TYPE playerType = btl_obj.GetPlayerType();
			this.m_defeat_text[idx].SetStatusChangeText(playerType, name, data.st_type, data.val, coef);
			this.SortDefeatPosition();
		}
	}

	/// <summary>
	/// Returns the CharaHero name, or for a ShipObject the name looked up from its id; any other
	/// object gives an empty string.
	/// </summary>
	public string GetName(BtlObject btl_obj)
	{
		CharaHero charaHero = btl_obj as CharaHero;
		if (charaHero != null)
		{
			return charaHero.m_name;
		}
		ShipObject shipObject = btl_obj as ShipObject;
		if (shipObject != null)
		{
			return ShipObjectUtil.GetObjName(shipObject.m_ship_obj_id);
		}
		return string.Empty;
	}

	public override void Exec()
	{
		if (!this.m_start_ok)
		{
			return;
		}
		// Queued requests are drained before ticking, so lines added this frame already lose this
		// frame's time.
		this.RequestSet();
		for (int i = 0; i < this.m_defeat_text.Length; i++)
		{
			if (this.m_defeat_text[i].m_flag)
			{
				this.m_defeat_text[i].Exec();
			}
		}
	}

	/// <summary>
	/// Orders visible slots by remaining timer, lowest first, and stacks them downward from y = -80
	/// in steps of -20, keeping the prefab's x and z. Example: visible timers of 0.5, 2.1 and 3
	/// place those lines at y = -80, -100 and -120, so the newest line sits lowest. Free slots are
	/// sorted too but skipped, so they leave no gaps.
	/// </summary>
	public void SortDefeatPosition()
	{
		for (int i = 0; i < this.m_defeat_text.Length; i++)
		{
			this.m_idx_work[i] = i;
			this.m_val_work[i] = this.m_defeat_text[i].m_timer;
		}
		// Array.Sort with keys and items reorders the index array by the timer values.
		Array.Sort<float, int>(this.m_val_work, this.m_idx_work);
		int shown_count = 0;
		for (int i = 0; i < this.m_defeat_text.Length; i++)
		{
			int line_idx = this.m_idx_work[i];
			if (this.m_defeat_text[line_idx].m_flag)
			{
				Vector3 localPosition = this.m_defeat_text_prefab.transform.localPosition;
				localPosition.y = -80f + (float)shown_count * -20f;
				this.m_defeat_text[line_idx].transform.localPosition = localPosition;
				shown_count++;
			}
		}
	}

	private void RequestSet()
	{
		for (int i = 0; i < this.m_req_list.Count; i++)
		{
			this.SetRequestInfo(this.m_req_list[i]);
		}
		this.m_req_list.Clear();
	}

	/// <summary>
	/// A request whose passive_type is not NONE goes down the passive path; otherwise it needs a
	/// nonzero st_id. Liveness is checked when the queue is drained, so an object that died after
	/// queueing gets no line.
	/// </summary>
	private void SetRequestInfo(StatusChangeInfoSet set)
	{
		if (set.passive_type != PASSIVE_TYPE.NONE)
		{
			if (set.btl_obj.IsLive())
			{
				this.SetStatusChangeText(set.btl_obj, set.passive_type, set.val, set.coef);
			}
		}
		else if (set.st_id != 0 && set.btl_obj.IsLive())
		{
			this.SetStatusChangeText(set.btl_obj, set.st_id, set.coef);
		}
	}

	public void SetPassiveSkillText(int pl_idx, string chara_name, string skill_name)
	{
		int idx = this.FindDefeatText();
		if (idx != -1)
		{
			this.m_defeat_text[idx].SetPassiveSkillText(pl_idx, chara_name, skill_name);
			this.SortDefeatPosition();
		}
	}

	/// <summary>
	/// One queued request. SetRequestInfo routes it either by passive_type and val or by st_id.
	/// </summary>
	public class StatusChangeInfoSet
	{
		public BtlObject btl_obj;

		public PASSIVE_TYPE passive_type;

		public int st_id;

		public float val;

		public float coef;
	}
}
