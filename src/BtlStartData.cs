/*
 * Three plain data classes carry what a battle needs when it starts, what a continue needs, and
 * what comes back when it ends. BtlStartData gathers the battle id, per-player data, scene and
 * sound names, the quest or PvP server responses, and expedition state. BtlResultData pairs the
 * server's end data with the client's latest user data.
 */
using System.Collections.Generic;

// 戦闘開始時に必要なデータ
[System.Serializable]
public class BtlStartData
{
	public BATTLE_ID				battle_id;			// バトルID

	/// <summary>
	/// The array is created with BtlDef.PLAYER_MAX slots when the object is built, but its entries
	/// are not set here.
	/// </summary>
	public BtlStartPlayerData[] player_data = new BtlStartPlayerData[BtlDef.PLAYER_MAX];

	public int						star_ship_idx;		// 主導権を握る艦船インデックス(QUEST_PLAY_TYPE.PVPの時のみ有効)

	public string					bg_model;			// 戦闘場背景モデル
	public string					bgm_name;			// BGM名
	public int						time_limit = 0;		// 時間制限(秒数、0が制限無し)

	public GameStartQuestBattleResponse quest_battle_response;	// クエストバトルスタート時のレスポンスデータ

	public SvOpponentParam			pvp_oponent_param;	// PVP用対戦相手パラメータ
	public SvPvPPointData			pvp_point_data;		// PVP用ポイントデータ
	public SvPvPLeaderData 			pvp_leader_data;	// 総力戦用リーダー情報

	public bool						is_player_atk = true;	// プレイヤーが攻撃側かどうか

	public BtlContinueData			continue_data = null;
	public int						continue_count = 0;

	public int						next_ready_cost = 0;		// 次に降臨する船の必要降臨ポイント

	//遠征用
	public Dictionary<long,SvExpeditionSaveShip>		expedition_my_ship		= new Dictionary<long, SvExpeditionSaveShip>();
	/// <summary>
	/// All four expedition maps start empty rather than null and are keyed by long ids, so callers
	/// can add to them straight away.
	/// </summary>
	public Dictionary<long,SvExpeditionSaveHero>		expedition_my_hero		= new Dictionary<long, SvExpeditionSaveHero>();
	public Dictionary<long,SvExpeditionSaveShip>		expedition_enemy_ship	= new Dictionary<long, SvExpeditionSaveShip>();
	public Dictionary<long,SvExpeditionSaveHero>		expedition_enemy_hero	= new Dictionary<long, SvExpeditionSaveHero>();
}

// コンティニューするときに必要な情報
public class BtlContinueData
{
	public int		got_item_count;		// 戦闘中に獲得したアイテム数
	public int		sp_item_count;		// 戦闘中に獲得したリリース進化アイテム数

	public int[]	defeat_ship_lv;
	public long[]	defeat_ship_id;
	public int[]	defeat_hero_lv;
	public int[]	defeat_hero_id;
}

// 戦闘終了時の情報
public class BtlResultData
{
	public SvQuestResultData	result_data;	// サーバーから返ってきた終了時データ

	public UserData				user_data;		// クライアント側で取得した最新のユーザ情報
}
