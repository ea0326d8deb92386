/*
 * Shows the arrow-and-text popups that mark a stat going up or down on a battle object, and holds
 * plain data classes used to set up battles. The static IsDrawStatus turns a passive or
 * status-change type and its multiplier into a direction, localized text and label category, or
 * rejects it. The manager queues requests and drops any whose owner and category are already
 * queued. Once m_start_ok is true, each Update spawns labels for queued requests whose owner has
 * no active label, then ticks every live label. A label follows its owner, clears m_flag when its
 * timer runs out, and is destroyed when its animation stops or its owner dies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One popup label; the manager instantiates it from a prefab, calls Set once, then calls Exec
/// every frame.
/// </summary>
public class BtlStatusChangeLabel : BtlSpriteBase {
	/// <summary>
	/// Copied into m_timer by Set and counted down by whatever GetFrameTimeConst returns per frame.
	/// </summary>
	public float            LABEL_TIME;

	/// <summary>
	/// True from Set until the timer runs out or the owner dies; while true, CheckPlayingLabel
	/// holds back new labels for the same owner.
	/// </summary>
	public bool				m_flag;
	public UICustomLabel    m_label;
	public Color            m_up_top;
	public Color            m_up_btm;
	public Color            m_down_top;
	public Color            m_down_btm;
	public Animation		m_anim;
	public BtlObject		m_owner;
	public float			m_scale;
	/// <summary>
	/// Height added to the owner's position every frame.
	/// </summary>
	public float			m_offset_y;
	public ST_CHANGE_LABEL_TYPE m_type;
	
	public float			m_timer;

	public BtlStatusChangeLabel() {
	}

	/// <summary>
	/// Must run right after instantiation. It picks colors, animation and arrow text from up,
	/// resets the local position, applies m_scale, restarts the timer and sets m_flag.
	/// </summary>
	public void Set(BtlObject owner, bool up, string str){
		SetColor(up);
		SetAnim(up);
		m_label.SetTagText(SetText(up, str));
		m_owner = owner;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one*m_scale;
		m_timer = LABEL_TIME;
		m_flag = true;
		CalcBillboard();
	}

	public override void Exec() {
		// A dead owner ends the label at once through the manager, which also removes it from the
		// list Update is looping over.
		if(!m_owner.IsLive() ){
			m_flag = false;
			BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Destroy(this);
			return;
		}
		// Example: an owner at y 2.0 with m_offset_y 1.5 puts the label at y 3.5, at the owner's x
		// and z.
		Vector3 pos = m_owner.GetPosition();
		pos.y += m_offset_y;
		transform.position = pos;

		m_timer -= BtlFunc.GetFrameTimeConst();
		// When the timer runs out only m_flag is cleared; the label stays on screen until its
		// animation finishes.
		if(m_timer <= 0.0f){
			m_flag = false;
		}
		// Destruction follows the animation rather than the timer, so a label can outlive
		// LABEL_TIME or vanish before it ends.
		if(!m_anim.isPlaying){
			BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Destroy(this);
		}
	}

	//////////////////////////////////////////////

	// パッシブによる表示かどうか
	public static bool IsDrawStatus(out bool up, out string str, out ST_CHANGE_LABEL_TYPE type, BtlObject obj, PASSIVE_TYPE passive_type, float val)
	{
		// Types missing from the first switch leave flag false and type NONE, so no label is
		// shown. Up means val is at or above 1.0, so 1.2 is up and 0.8 is down. GUARD_CHANGE
		// reverses the test, so 0.8 shows as up and exactly 1.0 as down.
		bool flag = false;
		up = false;
		str = string.Empty;
		type = ST_CHANGE_LABEL_TYPE.NONE;

		switch (passive_type) {
		case PASSIVE_TYPE.ATTACK_CHANGE:  flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_ATK"); type = ST_CHANGE_LABEL_TYPE.ATTACK;break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE: flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_ATK_SPD"); type = ST_CHANGE_LABEL_TYPE.SPEED; break;
		case PASSIVE_TYPE.RANGE_CHANGE:  	flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_RANGE"); type = ST_CHANGE_LABEL_TYPE.RANGE; break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:  	 flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_HIT_RANGE"); type = ST_CHANGE_LABEL_TYPE.RANGE; break;
		case PASSIVE_TYPE.SPEED_CHANGE:  	flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_SPD"); type = ST_CHANGE_LABEL_TYPE.SPEED; break;
		case PASSIVE_TYPE.GUARD_CHANGE:  	flag = true; up = val <  1.0f; str = Localization.Get("BTL_ST_GUARD"); type = ST_CHANGE_LABEL_TYPE.GUARD; break;
		case PASSIVE_TYPE.HP_CHANGE:  		flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_HP"); type = ST_CHANGE_LABEL_TYPE.HP; break;
		}

		// 武器を持たないオブジェクトには攻撃系を、船には速度を表示しない
		bool weapon_check = BtlFunc.IsShipObjectHadWeapon( obj );
		switch (passive_type) { //タイプによって、条件関数を達成した時にのみ、戻り値を偽にしたいので、switchで全員分かけるようにしている
		case PASSIVE_TYPE.ATTACK_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		case PASSIVE_TYPE.ATK_SPD_CHANGE: if ( weapon_check == false ) { flag = false; } break;
		case PASSIVE_TYPE.RANGE_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		case PASSIVE_TYPE.HIT_RANGE_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		case PASSIVE_TYPE.SPEED_CHANGE:  if ( obj is ShipObject ) { flag = false; } break;
		}

		return flag;
	}

	// ステータス変化状態からの表示かどうか
	public static bool IsDrawStatus(out bool up, out string str, out ST_CHANGE_LABEL_TYPE type, BtlObject obj, STATUS_CHANGE_TYPE st_type, float val)
	{
		// Same rules for status-change types, with no HP case. SPD_CHANGE shares the SPEED
		// category with ATK_SPD_CHANGE, and GUARD again counts val below 1.0 as up.
		bool flag = false;
		up = false;
		str = string.Empty;
		type = ST_CHANGE_LABEL_TYPE.NONE;

		switch (st_type) {
		case STATUS_CHANGE_TYPE.ATK_CHANGE: 		flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_ATK"); type = ST_CHANGE_LABEL_TYPE.ATTACK;break;
		case STATUS_CHANGE_TYPE.SPD_CHANGE: 		flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_SPD"); type = ST_CHANGE_LABEL_TYPE.SPEED; break;
		case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE: 	flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_ATK_SPD"); type = ST_CHANGE_LABEL_TYPE.SPEED; break;
		case STATUS_CHANGE_TYPE.GUARD: 		flag = true; up = val <  1.0f; str = Localization.Get("BTL_ST_GUARD"); type = ST_CHANGE_LABEL_TYPE.GUARD; break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE: 		flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_RANGE"); type = ST_CHANGE_LABEL_TYPE.RANGE; break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE: 	flag = true; up = val >= 1.0f; str = Localization.Get("BTL_ST_HIT_RANGE"); type = ST_CHANGE_LABEL_TYPE.RANGE; break;
		}

		// 武器を持たないオブジェクトには攻撃系を、船には速度を表示しない
		bool weapon_check = BtlFunc.IsShipObjectHadWeapon( obj );
		switch (st_type) { //タイプによって、条件関数を達成した時にのみ、戻り値を偽にしたいので、switchで全員分かけるようにしている
		case STATUS_CHANGE_TYPE.ATK_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		case STATUS_CHANGE_TYPE.SPD_CHANGE: if ( obj is ShipObject ) { flag = false; } break;
		case STATUS_CHANGE_TYPE.ATK_SPD_CHANGE: if ( weapon_check == false ) { flag = false; } break;
		case STATUS_CHANGE_TYPE.RANGE_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:  if ( weapon_check == false ) { flag = false; } break;
		}

		return flag;
	}

	/// <summary>
	/// Puts the up or down arrow icon tag in front of the text; Set passes the combined string to
	/// UICustomLabel.SetTagText.
	/// </summary>
	string SetText(bool up, string str)
	{
		string text = string.Empty;
		if (up) {
			text = "<icon=font_status_up_arrow_icon_32>";
		} else {
			text = "<icon=font_status_down_arrow_icon_32>";
		}

		text += str;

		return text;
	}

	void SetColor(bool up){
		if(up){
			m_label.gradientTop	   = m_up_top;
			m_label.gradientBottom = m_up_btm;
		}else{
			m_label.gradientTop	   = m_down_top;
			m_label.gradientBottom = m_down_btm;
		}
	}

	/// <summary>
	/// Which clip plays, and for how long, decides when Exec destroys the label.
	/// </summary>
	void SetAnim(bool up){
		if(up){
			m_anim.Play("BattleStatusUp");
		}else{
			m_anim.Play("BattleStatusDown");
		}
	}
}

/// <summary>
/// Needs m_label_prefab assigned; spawned labels become children of this object.
/// </summary>
public class BtlStatusChangeLabelManager : MonoBehaviour {
	public GameObject m_label_prefab;

	/// <summary>
	/// A queued request; the Set overload that did not build it leaves its own type field as NONE.
	/// </summary>
	public class StatusLabelSet {
		public BtlObject 			owner;
		public PASSIVE_TYPE			passive_type;
		public STATUS_CHANGE_TYPE	st_type;
		public float				val;
		public bool					up;
		public string				str;
		public ST_CHANGE_LABEL_TYPE type;
	}
	/// <summary>
	/// Labels currently alive, in the order they were spawned.
	/// </summary>
	public List<BtlStatusChangeLabel>	m_label_list = new List<BtlStatusChangeLabel>();
	/// <summary>
	/// Requests waiting until their owner has no active label.
	/// </summary>
	public List<StatusLabelSet> 		m_req_list = new List<StatusLabelSet>();

	/// <summary>
	/// Update does nothing until this becomes true; Start sets it false and nothing in this class
	/// sets it true.
	/// </summary>
	public bool m_start_ok;
	
	/******************************************************************************/
	// パブリック関数

	public void Set(BtlObject obj, PASSIVE_TYPE passive_type, float val){
		bool	up;
		string	str;
		ST_CHANGE_LABEL_TYPE type;

		// Rejected types are dropped before any request is built.
		if( !BtlStatusChangeLabel.IsDrawStatus(out up, out str, out type, obj, passive_type, val)) {
			return;
		}

		StatusLabelSet set = new StatusLabelSet();
		set.owner = obj;
		set.passive_type = passive_type;
		set.st_type = STATUS_CHANGE_TYPE.NONE;
		set.val = val;
		set.up = up;
		set.str = str;
		set.type = type;

		// Duplicates are matched by owner and label category, so a range change and a hit-range
		// change on the same owner both map to RANGE, and only the first is queued while it waits.
		if(CheckSameTypeRequest(set)){
			// 同じパラメータのものがすでにリクエストされてたら、破棄する
			return;
		}
		m_req_list.Add(set);
	}

	/// <summary>
	/// Status-change overload: the table value is scaled by coef first, so st.val 1.25 with coef
	/// 0.8 gives 1.0, which counts as up for every type but GUARD.
	/// </summary>
	public void Set(BtlObject obj, int st_id, float coef){
		StatusChangeData st = DataTableManager.GetData<StatusChangeData>( st_id );
		float val = st.val * coef;
		bool	up;
		string	str;
		ST_CHANGE_LABEL_TYPE type;
		if( !BtlStatusChangeLabel.IsDrawStatus(out up, out str, out type, obj, st.st_type, val)) {
			return;
		}

		StatusLabelSet set = new StatusLabelSet();
		set.owner = obj;
		set.passive_type = PASSIVE_TYPE.NONE;
		set.st_type = st.st_type;
		set.val = val;
		set.up = up;
		set.str = str;
		set.type = type;

		if(CheckSameTypeRequest(set)){
			// 同じパラメータのものがすでにリクエストされてたら、破棄する
			return;
		}
		m_req_list.Add(set);
	}

	/******************************************************************************/
	// ライフサイクル

	void Start() {
		m_start_ok = false;
	}

	// Update is called once per frame
	void Update() {
		if(!m_start_ok){
			return;
		}

		// Queued requests become labels before the live labels tick, so a new label gets its first
		// Exec in the same frame.
		SetRequestLabel();

		// Count is read on every pass because Exec can remove its own label from this list.
		for(int i=0; i<m_label_list.Count; i++){
			m_label_list[i].Exec();
		}
	}

	/******************************************************************************/
	// プライベート関数

	void SetRequestLabel(){
		// Requests whose owner still has an active label stay queued and are tried again on later
		// frames.
		for(int i=0; i<m_req_list.Count; i++){
			if(!CheckPlayingLabel(m_req_list[i])){
				SetRequestLabel(m_req_list[i]);
				m_req_list.Remove(m_req_list[i]);
			}
		}
	}

	void SetRequestLabel(StatusLabelSet set){
		// The instance is parented to the manager; if the prefab has no BtlStatusChangeLabel, the
		// object is still created but is not tracked.
		GameObject obj = SceneManager.Instantiate(m_label_prefab) as GameObject;
		obj.transform.parent = transform;
		BtlStatusChangeLabel label = obj.GetComponent<BtlStatusChangeLabel>();
		if(label != null){
			label.Set(set.owner, set.up, set.str);
			m_label_list.Add(label);
		}
	}

	/// <summary>
	/// True when any tracked label for the same owner still has m_flag set; null entries are
	/// skipped.
	/// </summary>
	public bool CheckPlayingLabel(StatusLabelSet set){
		for(int i=0; i<m_label_list.Count; i++){
			if(m_label_list[i] != null){
				if(m_label_list[i].m_owner == set.owner){
					if(m_label_list[i].m_flag){
						return true;
					}
				}
			}
		}
		return false;
	}

	public void Destroy(BtlStatusChangeLabel label){
		m_label_list.Remove(label);
		// This call resolves to Unity's Object.Destroy because the argument is a GameObject rather
		// than a label.
		Destroy(label.gameObject);
	}

	// 同じリクエストがあるか
	public bool CheckSameTypeRequest(StatusLabelSet set){
		// Compares only against queued requests; a live label of the same category does not stop
		// queuing and only delays spawning.
		for(int i=0; i<m_req_list.Count; i++){
			if(m_req_list[i] != null){
				if(m_req_list[i].owner == set.owner){
					if(m_req_list[i].type == set.type){
						return true;
					}
				}
			}
		}
		return false;
	}
}

/****************************************************************************************/

public class SortData {
	public int		idx;
	public float	val;
}



/******************************************************************************************/
// バトルキャラクターセットアップデータ

public class CharaBaseSetupData {
	public Vector3		pos;					// 開始座標
	public int 			ship_pl_idx;			// 所属船プレイヤーインデックス
	public int			ship_idx;				// 所属船プレイヤー内インデックス
	public Transform	parent;					// 親（乗ってる場所）
	public Vector3		def_pos;				// 配置デフォルト位置
	public int			mast_idx;				// マストインデックス
	public int			mast_yard_idx;			// マスト上のヤードインデックス
	public int			node_idx;				// 座標配置位置のインデックス
	public Team			team;					// チームカラー
	public int			team_idx;				// 味方or敵
	public float 		remain_hp_rate;			// 現在のHP割合

	public BtlUnitOneData unit_data;			// ユニットOneデータ
	public float rot_y;
	public bool item_drop;
}

public class CharaSoldierSetupData {
	public CharaBaseSetupData chara_base_setup;

	/// <summary>
	/// Each instance gets its own CharaBaseSetupData, so chara_base_setup is non-null after
	/// construction.
	/// </summary>
	public CharaSoldierSetupData() {
		chara_base_setup = new CharaBaseSetupData();
	}
}

public class CharaHeroSetupData {
	public CharaBaseSetupData chara_base_setup;

	/// <summary>
	/// Same as the soldier setup: the base setup is allocated here, one per instance.
	/// </summary>
	public CharaHeroSetupData() {
		chara_base_setup = new CharaBaseSetupData();
	}
}

/******************************************************************************************/
// 各パラメータ群

[System.Serializable]
public class AttackParam{
	public float	power;
	public float	bonus;
	public float	attack_speed;

	//プロパティを使用しない場合は以下で初期化する
	public void Init(){
		// A new instance has all three fields at 0; Init sets them to 1.0.
		power = 1.0f;
		bonus = 1.0f;
		attack_speed = 1.0f;
	}
}

[System.Serializable]
public class PassiveParam{
	public float	add_atk_rate;		// 攻撃力増加率
	public float	add_atk_spd_rate;	// 攻撃速度増加率

	public float	add_ship_atk_rate;		// 船攻撃力増加率
	public float	add_ship_atk_spd_rate;	// 船攻撃速度増加率

	public float	add_range_rate;		// 有効射程範囲増加率
	public float	add_hit_range_rate;		//　判定が有効になる射程範囲増加率

	public float	add_speed_rate;		// 移動速度増加率
	public float	add_guard_rate;		// 防御力増加率
	public float	add_hp_rate;		// 最大HP増加率

	public float	damage_ship_rate;		// 受けるダメージ
	public float	damage_chara_rate;		// 受けるダメージ
	public float	damage_monster_rate; 	// 受けるダメージ

	public float	damage_cut_chara;		// ダメージカット
	public float	damage_cut_ship;		// ダメージカット
	public float	damage_cut_monster;		// ダメージカット
	
	public float	damage_cut_mother_cannon;	// 母艦砲台に対するダメージカット

	// スキルリロード
	public float	skill_reload_rate;     // スキルリロード

	// 移動速度増加
	public float	move_speed_rate;	// 陸上、海上島限定
	public float	swim_speed_rate;	// 潜水　島限定

	// クリティカル確率増加
	public float	critical;     // クリティカル確率増加

	// 衝撃無効
	public bool		knock_back_off;

	// トラップ無効
	public bool		trap_release;
	
	// トラップ不発
	public bool  	trap_invalid;
	
	//砲撃無効
	public bool 	pierce_invalid;
	
	//状態異常耐性
	public float    paralysis_resist; //まひ無効
	public float    poison_resist;    //毒無効
	public float	debuff_resist; 	//妨害無効
	
	//プロパティを使用しない場合は以下で初期化する
	public void Init(){
		// Until Init runs, every field is 0 or false. Init sets every rate, damage rate and damage
		// cut to 1.0, while critical and the three resists stay at 0 and the four flags at false.
		add_atk_rate        =  1.0f;
		add_atk_spd_rate    =  1.0f;
		add_ship_atk_rate   =  1.0f;
		add_ship_atk_spd_rate=  1.0f;
		add_range_rate      =  1.0f;
		add_hit_range_rate  =  1.0f;
		add_speed_rate      =  1.0f;
		add_guard_rate      =  1.0f;
		add_hp_rate         =  1.0f;
		damage_ship_rate    =  1.0f;
		damage_chara_rate   =  1.0f;
		damage_monster_rate =  1.0f;
		damage_cut_chara    =  1.0f;
		damage_cut_ship     =  1.0f;
		damage_cut_monster  =  1.0f;
		damage_cut_mother_cannon  =  1.0f;
		skill_reload_rate   =  1.0f;
		move_speed_rate     =  1.0f;
		swim_speed_rate     =  1.0f;
		critical            = 0.0f;
		knock_back_off      = false;
		trap_release        = false;
		trap_invalid        = false;
		pierce_invalid      = false;
		paralysis_resist    = 0.0f;
		poison_resist       = 0.0f;
		debuff_resist		= 0.0f;
	}
}

[System.Serializable]
public class CharaSoldierParam{
	public int hp;
	public int max_hp;
	public int atk;
	public float ship_atk_power;
	public float ship_atk_speed;

	//プロパティを使用しない場合は以下で初期化する
	public void Init(){
		// hp and max_hp start at 1 rather than 0, atk at 0 and both ship multipliers at 1.0.
		hp = 1;
		max_hp = 1;
		atk = 0;
		ship_atk_power = 1.0f;
		ship_atk_speed = 1.0f;
	}
}

[System.Serializable]
public class ShipObjectParam{
	public int hp;
	public int max_hp;
	public int atk;

	//プロパティを使用しない場合は以下で初期化する
	public void Init(){
		// hp and max_hp start at 1 rather than the field default 0.
		hp = 1;
		max_hp = 1;
		atk = 0;
	}
}

[System.Serializable]
public class ShipCannonParam{
	public int atk;
}

[System.Serializable]
public class ShipParam{
	public int hp;
	public int max_hp;
}

//貼るスプライトのストック
public class SpriteDispStock {
	public BTL_SPRITE sprite_id;
	public SPRITE_DISP_STATE state;
	public int sprite_idx;
	public Vector3 offset_pos;
	public float disp_timer;
	
	public void Init(){
		sprite_id   = BTL_SPRITE.NONE;
		state       = SPRITE_DISP_STATE.NONE;
		// -1 marks no sprite index, unlike the field default 0.
		sprite_idx  = -1;
		offset_pos  = Vector3.zero;
		disp_timer  = 0f;
	}
}

//開始船データ
[System.Serializable]
public class BtlStartShipData  {
	
	public string name; //船のオブジェクトにつける名前

	public BTL_SHIP_TYPE btl_ship_type;

	/// <summary>
	/// SetPlayerData fills this with the server ship_id.
	/// </summary>
	public int btl_ship_id;

	public int preset_id;

	public int[] team_id;

	public Vector3 initial_pos_offset; //初期座標のオフセット

	public float speed;

	public float curve;
	
	/// <summary>
	/// Hidden in the inspector. SetPlayerOrder reads its key and sortie_index, and SetFriendHero
	/// may replace its soldiers array.
	/// </summary>
	[HideInInspector]
	public SvShipAllData ship_all_data;
}

//プレイヤーデータ
[System.Serializable]
public class BtlStartPlayerData {
	
	public string name; //プレイヤーの自分たちから見た名前

	/// <summary>
	/// Order matters: SetPlayerOrder sends ship keys and sortie indexes in this array's order, and
	/// SetPlayerData names them SHIP0, SHIP1 and so on.
	/// </summary>
	public BtlStartShipData[] ship_data;

	public int active_ship_idx;

	public Vector3 init_pos;

	public float   init_dir;

	/// <summary>
	/// When set, its user_id is sent as the helper id; null sends 0.
	/// </summary>
	public SvFriendProfileData helper_data;
	
	public AD_TYPE hero_ad_type;
	
	public bool ship_atk;
	
	/// <summary>
	/// Sets the same values the fields would already default to.
	/// </summary>
	public BtlStartPlayerData() {
		active_ship_idx = 0;
		ship_atk = false;
	}
}
