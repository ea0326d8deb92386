/*
 * Sets up item-get effects for boss and test battles. Init builds one hidden BtlItemGetPlayer for
 * each enemy ship or hero flagged to drop, subscribes its Play to that unit's eventDead, and
 * tallies the expected normal and special item totals. When the unit dies, Play places the effect
 * above the unit, runs CalcBillboard, adds to the game parameters' item or special item count, and
 * shows the effect. Load does nothing.
 */
using UnityEngine;

#region cs class BtlItemGetPlayer

public class BtlItemGetPlayer : BtlSpriteBase
{
	public bool IsSPTreasureShip	{ private get; set; }
	public Transform TargetNode	{ private get; set; }
	public float OffsetPosY		{ private get; set; }

	/**
	 * 再生
	 */
	public void Play()
	{
		// 座標設定
		transform.position = TargetNode.position + Vector3.up * OffsetPosY;

		// 回転
		base.CalcBillboard();

		// アイテム獲得数加算
		if( IsSPTreasureShip ){
			// 超弩級重武装戦艦
			if( !BtlDef.TEST_FORCE_SPSHIP ) BtlMain.GetBtlMain().m_game_param.PlusSPItemCount();
		}
		else{
			// 通常艦
			if( !BtlDef.TEST_FORCE_ITEMGET ) BtlMain.GetBtlMain().m_game_param.PlusItemCount();
		}

		// Activated last, because CreateItemGetPlayer leaves the object inactive until the death
		// event fires.
		this.gameObject.SetActive( true );
	}

}
#endregion

// アイテムゲットの演出を管理するクラス

public class BtlItemGetPlayManager : MonoBehaviour
{
	[SerializeField]	private GameObject	m_prefab;

	public int		m_total_item_count		= 0;
	public int		m_total_sp_item_count	= 0;

	[SerializeField]	private float		m_scale				= 5.0f;
	[SerializeField]	private float		m_ship_offset_pos_y	= 1.0f * 15.0f;
	[SerializeField]	private float		m_hero_offset_pos_y	= 1.0f * 15.0f;


	/**
	 * ロード
	 */
	public void Load()
	{
	}

	/**
	 * 初期化
	 */
	public void Init()
	{
		// Totals are cleared before the battle type check, so other battle types report zero.
		m_total_item_count		= 0;
		m_total_sp_item_count	= 0;
		BtlMain btl_main		= BtlMain.GetBtlMain();

		if( btl_main.m_start_data.battle_id != BATTLE_ID.BOSS &&
			btl_main.m_start_data.battle_id != BATTLE_ID.TEST )
		{
			// 再生条件を満たさない
			return;
		}

		BtlPlayer tgt_player	= btl_main.GetBtlPlayer( PLAYER_TYPE.ENEMY );

		// 船
		foreach( Ship ship in tgt_player.m_ship ){
			// With TEST_FORCE_ITEMGET set, every enemy ship gets an effect, and Play then skips
			// PlusItemCount for the non-special ones.
			if( ship.m_ship_all_data.is_drop == 1 || BtlDef.TEST_FORCE_ITEMGET ){
				// すでにアイテム獲得
				BtlItemGetPlayer clip	= CreateItemGetPlayer();
				bool is_sp_ship			= ship.IsSPTreasureShip();

				// 超弩級重武装戦艦かどうか
				clip.IsSPTreasureShip	= is_sp_ship;

				// 座標設定
				clip.TargetNode		= ship.transform;
				clip.OffsetPosY		= m_ship_offset_pos_y;

				// アイテムゲットを待機
				ship.eventDead += clip.Play;

				if( is_sp_ship ){
					m_total_sp_item_count++;
				}
				else{
					m_total_item_count++;
				}
			}
		}

		// 主人公
		foreach( CharaHero hero in tgt_player.m_hero ){
			// Hero slots can be null; heroes always count as normal items, since IsSPTreasureShip
			// stays false on their effects.
			if( hero != null && hero.m_item_drop ){
				BtlItemGetPlayer clip	= CreateItemGetPlayer();

				// 座標設定
				clip.TargetNode		= hero.transform;
				clip.OffsetPosY		= m_hero_offset_pos_y;

				// アイテムゲットを待機
				hero.eventDead += clip.Play;

				// アイテム獲得数
				m_total_item_count++;
			}
		}
	}

	private BtlItemGetPlayer CreateItemGetPlayer()
	{
		GameObject clip_obj	= (GameObject)Instantiate( m_prefab );
		clip_obj.SetActive( false );
		clip_obj.transform.parent		= this.transform;
		clip_obj.transform.localScale	= Vector3.one * m_scale;

		return clip_obj.AddComponent<BtlItemGetPlayer>();
	}
}
