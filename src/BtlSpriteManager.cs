/*
 * Keeps a pool of battle sprites for each BTL_SPRITE kind, built from serialized setup data, and
 * forwards per-frame updates to them and to its sub-managers. Battle objects hold SpriteDispStock
 * requests. ExeDispSprite moves each request from READY, where a sprite is claimed, configured and
 * started, to PLAY, where HP gauges follow their owner's HP and position until the sprite stops
 * and the request is reset. Load runs first, then Init, then Exec and LateExec each frame.
 */
using UnityEngine;
using ExtensionMethods;

public class BtlSpriteManager : MonoBehaviour {
	[SerializeField]
	private SpriteSetupData[] m_setup_data;

	private BtlSpriteBase[][] m_sprite;

	public BtlDamageLabelManager m_bdlm;
	private BtlSkillCursorManager m_skill_cursor_mgr;
	public BtlTargetMarkManager m_target_mark_mgr;
	public BtlItemGetPlayManager m_drop_item_play_mgr;
	public BtlStatusChangeLabelManager m_status_change_mgr;
	
	public void Load()
	{
		// Setup data needs exactly one entry per kind; on failure m_sprite stays unset, so the
		// pool calls must not run afterwards.
		if (m_setup_data.IsNullOrEmpty() || m_setup_data.Length != (int)BTL_SPRITE.MAX){
			Debug.LogError("m_setup_data is illegal." + m_setup_data);
			return;
		}

		m_sprite = new BtlSpriteBase[(int)BTL_SPRITE.MAX][];

		// 各スプライトで必要分をインスタンス化
		for (int sprite_idx = 0; sprite_idx < (int)BTL_SPRITE.MAX; sprite_idx++){
			int count = m_setup_data[sprite_idx].count;
			m_sprite[sprite_idx] = new BtlSpriteBase[count];

			for (int obj_idx = 0; obj_idx < count; obj_idx++){
				GameObject obj = SceneManager.Instantiate( m_setup_data[sprite_idx].prefab ) as GameObject;
				// Local scale is read before reparenting and written back, so the sprite keeps its
				// prefab scale under this object.
				Vector3    scale = obj.transform.localScale;

				obj.transform.parent = this.transform;
				obj.transform.localScale = scale;

				// スプライト別についた処理を追加
				BtlSpriteBase base_sprite = null;
				// Every kind below MAX must be handled here, because base_sprite is used without a
				// null check; HP bar prefabs must already carry a BtlGauge, while the target
				// cursor gets its component added.
				switch( (BTL_SPRITE)sprite_idx ){
					case BTL_SPRITE.HP_BAR_ATTACK:
					case BTL_SPRITE.HP_BAR_DEFENSE:
					case BTL_SPRITE.HP_BAR_LEADER_ATTACK:
					case BTL_SPRITE.HP_BAR_LEADER_DEFENSE:
						base_sprite = obj.GetComponent<BtlGauge>();
						break;
					case BTL_SPRITE.TARGET_CURSOR:
						base_sprite = obj.AddComponent<TargetCursor>();
						break;
				}
				
				// Stopping deactivates the sprite, so each pooled sprite starts out free.
				base_sprite.Stop();
				m_sprite[sprite_idx][obj_idx] = base_sprite;
			}
		}
		
		// BattleScene にインスタンスは作成済み
		m_bdlm = this.GetComponent<BtlDamageLabelManager>();
		if( m_bdlm != null ){
			m_bdlm.Load();
		}
		
		m_skill_cursor_mgr = this.gameObject.GetComponent<BtlSkillCursorManager>();
		if ( m_skill_cursor_mgr != null ) {
			m_skill_cursor_mgr.Load();
		}
		
		// The target mark manager is not looked up here, so it must be assigned in the inspector
		// before it can be loaded.
		if ( m_target_mark_mgr != null ) {
			m_target_mark_mgr.Load();
		}
		m_drop_item_play_mgr = this.gameObject.GetComponent<BtlItemGetPlayManager>();
		if ( m_drop_item_play_mgr != null ) {
			m_drop_item_play_mgr.Load();
		}
		
		// Setup data is released here, so Load cannot rebuild the pool a second time.
		m_setup_data = null;	// ロード終了後は破棄
	}
	
	public void Init()
	{
		for (int sprite_idx = 0; sprite_idx < (int)BTL_SPRITE.MAX; sprite_idx++){
			foreach(BtlSpriteBase obj in m_sprite[sprite_idx]){
				if( obj ){
					obj.Init();
				}
			}
		}

		if( m_bdlm != null ){
			m_bdlm.Init();
		}

		if ( m_skill_cursor_mgr != null ) {
			m_skill_cursor_mgr.Init();
		}

		if ( m_target_mark_mgr != null ) {
			m_target_mark_mgr.Init();
		}
		if ( m_drop_item_play_mgr != null ) {
			m_drop_item_play_mgr.Init();
		}
	}

	// 表示ずみのspriteを返す
	public BtlSpriteBase GetSprite( BTL_SPRITE sprite_id, int idx )
	{
		// NONE or a negative index gives null; an index past the size of that kind's pool throws.
		if ( sprite_id == BTL_SPRITE.NONE || idx < 0 ) {
			return null;
		}
		return( m_sprite[(int)sprite_id][idx] );
	}
	
	public void Exec()
	{
		for(int sprite_idx = 0; sprite_idx < (int)BTL_SPRITE.MAX; sprite_idx++){
			foreach(BtlSpriteBase obj in m_sprite[sprite_idx]){
				if(obj && obj.gameObject.activeSelf){
					obj.Exec();
				}
			}
		}

		if ( m_skill_cursor_mgr != null ) {
			m_skill_cursor_mgr.Exec();
		}
		if ( m_target_mark_mgr != null ) {
			m_target_mark_mgr.Exec();
		}
	}
		
	public void LateExec(){
		for( int sprite_idx=0; sprite_idx<(int)BTL_SPRITE.MAX; ++sprite_idx ){
			foreach( BtlSpriteBase obj in m_sprite[sprite_idx] ){
				if( obj && obj.gameObject.activeSelf ){
					obj.LateExec();
				}
			}
		}

		if ( m_skill_cursor_mgr != null ) {
			m_skill_cursor_mgr.LateExec();
		}
		if ( m_target_mark_mgr != null ) {
			m_target_mark_mgr.LateExec();
		}
	}
	
	// 空いているBtlSpriteを探して、指定の情報をセットする
	// １つも空きがなければ、表示時間が短いのものを破棄し、表示に回す
	public BtlSpriteBase FindUnUsedBtlSprite( ref SpriteDispStock p_out_stock, BTL_SPRITE sprite_id ){
		// The first inactive sprite wins; otherwise the active sprite with the smallest positive
		// remaining time is taken over. Example: remaining times 1.2, 0.4 and 0 pick index 1.
		// Untimed sprites are never taken, and if none qualifies the result is null.
		BtlSpriteBase[] arr = m_sprite[(int)sprite_id];

		// 終了したものを探す
		for( int i=0; i<arr.Length; ++i ){
			BtlSpriteBase sprite = arr[i];
			if( sprite && !sprite.gameObject.activeSelf ){
				p_out_stock.sprite_idx = i;
				sprite.SetSpriteDispStock( p_out_stock ); // 終了通知用
				return sprite;
			}
		}
		
		// 残り表示時間が最も短いものを探す
		int target_idx = -1;
		float min_value = float.MaxValue;
		for( int i=0; i<arr.Length; ++i ){
			BtlSpriteBase sprite = arr[i];
			float max_value = sprite.GetDispTime();
			
			// 表示時間が短いもの
			if( max_value > 0.0f && min_value > max_value ){
				min_value = max_value;
				target_idx = i;
			}
		}
		
		// 表示が終わっていないものを探して削除
		if( target_idx > -1 ){
			BtlSpriteBase sprite = arr[target_idx];
			// Stop resets the previous owner's stock through the reference the sprite holds,
			// before the sprite is handed to the new request.
			sprite.Stop();
			p_out_stock.sprite_idx = target_idx;
			sprite.SetSpriteDispStock( p_out_stock ); // 終了通知用
			return sprite;
		}

		return null;
	}

	public BtlSpriteBase SetBtlSprite( ref SpriteDispStock p_out_stock, BTL_SPRITE sprite_id ){

		BtlSpriteBase found_sprite = FindUnUsedBtlSprite( ref p_out_stock, sprite_id );
		
		return found_sprite;
	}

	// 時間のリセット
	public void ResetDispTimer( BTL_SPRITE sprite_id, int idx, float timer ){
		BtlSpriteBase target_sprite = GetSprite( sprite_id, idx );

		if( target_sprite ){
			target_sprite.SetTimer( timer );
		}
	}
	
	// 表示予約のあるspriteをここで表示する
	public void ExeDispSprite( ref SpriteDispStock[] sprite_stocks, BtlObject btl_obj ){
		// Requests are handled only while the object allows sprite display; NONE entries are empty
		// slots.
		if( btl_obj.IsSpriteDisp() ){
			for( int i=0; i<sprite_stocks.Length; ++i ){
				SpriteDispStock sprite_stock = sprite_stocks[i];
				if( sprite_stock.sprite_id != BTL_SPRITE.NONE ){
					ExeDispSprite_core( ref sprite_stock, btl_obj );
				}
			}
		}
	}

	private void ExeDispSprite_core( ref SpriteDispStock sprite_stock, BtlObject btl_obj ){
		BTL_SPRITE sprite_id = sprite_stock.sprite_id;
		SPRITE_DISP_STATE state = sprite_stock.state;

		switch( state ){
			case SPRITE_DISP_STATE.READY:{
				// Spriteを探して、セット
				BtlSpriteBase sprite = SetBtlSprite( ref sprite_stock, sprite_id );
				// When no sprite is available, the request is dropped rather than retried.
				if( sprite == null ){
					sprite_stock.Init();
					return;
				}

				// Init clears the timer and offset, so SetTimer and SetPosOffset must follow it.
				// Both must come before Start, which reads the timer to decide whether the sprite
				// is untimed, and before ProcessEachSprite, whose SetPos adds the offset.
				sprite.Init();
				sprite.SetTimer( sprite_stock.disp_timer );
				sprite.SetPosOffset( sprite_stock.offset_pos );
				sprite.Start();
				sprite.CalcBillboard();
				ProcessEachSprite( btl_obj, sprite_id, sprite );
				sprite_stock.state = SPRITE_DISP_STATE.PLAY;

				{// HPゲージにキャラ情報も表示
					BtlGauge gauge_sprite = sprite as BtlGauge;
					if( gauge_sprite != null ){
						CharaHero hero = btl_obj as CharaHero;
						if( hero != null ){// 英雄の場合
						    //ヒーローアイコン
							gauge_sprite.SetHeroTypeIcon( hero.m_hero_id, hero.m_awaken );	
							gauge_sprite.SetRarityBg( hero.IsHighRarity() );	
						}
						ShipObjectMonster monster = btl_obj as ShipObjectMonster;	// モンスターの場合
						if( monster != null ){											
							// Deactivating a monster's gauge makes IsStop true, so the next PLAY
							// pass resets this request and the sprite is free to be claimed again.
							gauge_sprite.gameObject.SetActive(false);
						}
					}
				}
				// 表示準備完了
				break;}
			case SPRITE_DISP_STATE.PLAY:{
				// spriteを再生中か？
				BtlSpriteBase sprite = GetSprite( sprite_id, sprite_stock.sprite_idx );
				// A stopped sprite ends the request, and the stock is reset so the entry can be
				// used again.
				if( sprite == null || sprite.IsStop() ){
					// もう終了してた
					sprite_stock.Init();
					return;
				}
				ProcessEachSprite( btl_obj, sprite_id, sprite );
				break;
			}
		}
	}

	private void ProcessEachSprite( BtlObject btl_obj, BTL_SPRITE sprite_id, BtlSpriteBase sprite ){

		// ゲージ表示系
		switch( sprite_id ){
			case BTL_SPRITE.HP_BAR_ATTACK:
			case BTL_SPRITE.HP_BAR_DEFENSE:{
				BtlGauge gauge_sprite = (BtlGauge)sprite;
				// Example: HP 30 of 120 gives a 0.25 fill; zero or negative HP shows an empty bar.
				float ratio = btl_obj.GetHP() / btl_obj.GetMaxHP();
				if( ratio <= 0.0f ) {
					// 0以下は表示できない。
					gauge_sprite.SetAmount( 0.0f );
				}else{
					gauge_sprite.SetAmount( ratio );
				}
				gauge_sprite.SetPos( btl_obj.GetPosition() );
			
				break;}
			case BTL_SPRITE.HP_BAR_LEADER_ATTACK:
			case BTL_SPRITE.HP_BAR_LEADER_DEFENSE:{
				BtlGauge gauge_sprite = (BtlGauge)sprite;
				float ratio = btl_obj.GetHP() / btl_obj.GetMaxHP();
				if( ratio <= 0.0f ) {
					// 0以下は表示できない。
					gauge_sprite.SetAmount( 0.0f );
				}else{
					// The leader name is written only while HP is above zero.
					gauge_sprite.SetLeaderName( btl_obj.m_name );
					gauge_sprite.SetAmount( ratio );
				}
				Vector3 disp_pos = btl_obj.GetPosition();
				// Leader bars are drawn 10 units above the owner, and SetPos then adds the
				// sprite's own offset.
				disp_pos.y += 10.0f;
				gauge_sprite.SetPos( disp_pos );
			
				break;}
			case BTL_SPRITE.TARGET_CURSOR:
				break;
		}
	}

	public void HideSprite( params BTL_SPRITE[] sprite_ids ){
		foreach( BTL_SPRITE sprite_id in sprite_ids ){
			HideSprite( sprite_id );
		}
	}
	/// <summary>
	/// Stop also resets each sprite's linked request, so a PLAY pass does not bring hidden sprites
	/// back.
	/// </summary>
	public void HideSprite( BTL_SPRITE sprite_id ){
		BtlSpriteBase[] arr = m_sprite[(int)sprite_id];

		foreach( BtlSpriteBase sprite in arr ){
			if( sprite ){
				sprite.Stop();
			}
		}
	}

	// HPゲージについているキャラ名の表示をonoffする
	public void SetHpBarNameFlag( BTL_SPRITE sprite_id, bool flag ){
		BtlSpriteBase[] arr = m_sprite[(int)sprite_id];
		foreach( BtlSpriteBase sprite in arr ){
			BtlGauge gauge_sprite = sprite as BtlGauge;
			if( gauge_sprite != null ){
				gauge_sprite.SetLeaderNameFlag( flag );
			}
		}
	}

	/// <summary>
	/// These forwarders have no null check; m_skill_cursor_mgr is found only by Load, so Load must
	/// have run on an object with that component.
	/// </summary>
	public int SetSkillCursor( CharaHero chara ) { return m_skill_cursor_mgr.SetSkillCursor( chara ); }
	public void ResetSkillCursor( int idx ) { m_skill_cursor_mgr.ResetSkillCursor( idx ); }
	public void SetSkillCursorForcus( int idx ) { m_skill_cursor_mgr.SetSkillCursorForcus( idx ); }
	public void ResetSkillCursorForcus() { m_skill_cursor_mgr.ResetSkillCursorForcus(); }

	/// <summary>
	/// m_target_mark_mgr must be assigned before any of these calls.
	/// </summary>
	public int SetTargetMark( BtlObject tgt_obj, int count ) { return( m_target_mark_mgr.SetTargetMark( tgt_obj, count ) ); }
	public void SetSkillTargetMark( GameObject obj ) { m_target_mark_mgr.SetSkillTargetMark( obj ); }
	public void SetConditionTargetMark( GameObject obj ) { m_target_mark_mgr.SetConditionTargetMark( obj ); }
	public void ResetTargetMark( int idx ) { m_target_mark_mgr.ResetTargetMark( idx ); }
	public void ResetTargetMark( GameObject obj ) { m_target_mark_mgr.ResetTargetMark( obj ); }
	public void ResetSkillTargetMark() { m_target_mark_mgr.ResetSkillTargetMark(); }
	public void ResetConditionTargetMark( GameObject obj ) { m_target_mark_mgr.ResetConditionTargetMark( obj ); }
	public void SetConditionTargetMarkSkillCamera( GameObject obj ) { m_target_mark_mgr.SetConditionTargetMarkSkillCamera( obj ); }
}
