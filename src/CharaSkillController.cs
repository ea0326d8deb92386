/*
 * Holds a hero's skill slots and runs the active skill's timing. Load looks up each slot's skill
 * and attack records from the data tables. Slot 0 holds the active skill and slot 4 takes the
 * special-ability data, and CheckSkill then warns about misplaced skill types. Init arms the
 * first-wait and reload timers, and Exec then runs every frame: it counts the first wait down,
 * then the reload, marks the skill ready, shows player UI, and for ACTIVE skills raises the
 * request itself. A pending request freezes the timers until ResetSkill clears it, while other
 * methods apply passives and roll random passive attacks.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class CharaSkillController
{
	//道具以外のスキルの最大数
	public const int					SUB_SKILL_COUNT = 5;

	//アクティブスキルの添え字
	public const int					ACTIVE_SKILL_IDX	= 0;
	//特殊能力の添え字
	public const int					TOKUSEI_SKILL_IDX	= 4;


	public CharaHero					m_owner						= null;									//持ち主
	
	/// <summary>
	/// Reload countdown in seconds. Exec lowers it only after m_wait_timer has run out, and
	/// SetSkillReq and ResetSkill refill it from the skill's interval.
	/// </summary>
	public float						m_skill_timer				= 0.0f;									//アクティブスキル発動タイマー
	/// <summary>
	/// First-wait countdown, loaded from first_wait_time in Init. While it is positive, only this
	/// timer is counted down and the reload timer holds.
	/// </summary>
	public float						m_wait_timer				= 0.0f;									//アクティブスキルの"ウェイト"タイマー
	/// <summary>
	/// While true, Exec stops both timers, and IsRequestMotion and IsResetSkill report the active
	/// skill's motion.
	/// </summary>
	public bool							m_skill_req					= false;								//アクティブスキル発動リクエスト(スキルに応じて出してリセット)
	/// <summary>
	/// -1 means no cursor sprite is shown. DisableSkillCursor and SetSkillReq release the sprite
	/// and put -1 back.
	/// </summary>
	public int							m_skill_cursor_idx			= 0;									//アクティブスキルの攻撃範囲表示のスプライトインデックス
	public bool							m_skill_ready_ok			= false;								//アクティブスキル使用可能かどうか
	public ClHeroSkillData[]			m_soldier_skill_data		= null;									//スキルデータ
	public SkillOneData[]				m_skill_one_data			= null;									//スキルレベルによって選ばれたスキルデータ
	public AttackData[]					m_skill_attack_data			= null;									//スキルに紐づく攻撃データ
	public bool				 			m_first_wait_draw_off		= false;								//アクティブスキルの"ウェイト"が切れて表示が砲撃準備になるタイミングで１回だけ立つ
	/// <summary>
	/// Cleared at the start of each CalcPassiveSkillNormalAttackIDIdx call, so its contents only
	/// last for one roll.
	/// </summary>
	public List<int>					m_random_passive_idx		= null;									//ランダムパッシブの作業用
	public List<ClHeroSkillData>		m_random_passive_skill		= null;									//ランダムパッシブの作業用
	/// <summary>
	/// Set by Init when CheckSkillTarget is not OK. While true, Exec never advances the
	/// active-skill timers.
	/// </summary>
	public bool							m_active_not_use			= false;								//アクティブスキルが使えないか？

	/// <summary>
	/// ロード
	/// </summary>
	public void Load( CharaHero owner, SkillOneData[] skill_one_data, SkillOneData skill_one_data_tokusei )
	{
		//持ち主設定
		m_owner = owner;

		//特殊能力付きのスキル数
		int		skill_cnt = skill_one_data.Length + 1;

		//データ
		m_skill_one_data				= new SkillOneData[ skill_cnt ];

		//Initialize
		m_soldier_skill_data			= new ClHeroSkillData[ skill_cnt ];
		m_skill_attack_data				= new AttackData[ skill_cnt ];
		// Scratch lists for the random passive rolls, created once here and cleared before each
		// roll.
		m_random_passive_idx			= new List<int>();
		m_random_passive_skill			= new List<ClHeroSkillData>();

		//すべてのスキルデータ取得
		for( int i = 0; i < skill_cnt; i++ )
		{
			SkillOneData	skill_one_data_copy	= null;

			//特殊能力データとの差し替え
			if( i == TOKUSEI_SKILL_IDX ) 
			{
				// With a four-entry input, slots 0 to 3 copy it and slot 4 takes
				// skill_one_data_tokusei, giving five slots in all.
				skill_one_data_copy = skill_one_data_tokusei;
			}
			else
			{
				skill_one_data_copy = skill_one_data[ i ];
			}

			// A skill_id of 0 marks an empty slot; its skill and attack entries stay null, and
			// later methods test for that null.
			m_skill_one_data[ i ] = skill_one_data_copy;
			
			//スキルあり
			if( m_skill_one_data[ i ].skill_id != 0 )
			{
				//スキルデータ保存
				m_soldier_skill_data[ i ] = DataTableManager.GetData<ClHeroSkillData>( skill_one_data_copy.skill_id );
				
				//スキルに紐づく攻撃データ取得
				if( m_soldier_skill_data[ i ].attack_id != 0 )
				{
					// An attack_id of 0 leaves the attack entry null, and CheckSkill warns when
					// that happens in slot 0.
					m_skill_attack_data[ i ] = DataTableManager.GetData<AttackData>( m_soldier_skill_data[ i ].attack_id );
				}
			}
		}

		//正しいデータの入れ方になっているか？
		CheckSkill();
	}

	/// <summary>
	/// 正しいデータの入れ方になっているか？
	/// </summary>
	public void CheckSkill()
	{
		//すべてのスキルデータ取得
		for( int i = 0; i < m_soldier_skill_data.Length; i++ )
		{
			//スキルあり
			if( m_soldier_skill_data[ i ] != null )
			{
				//デバッグ：アクティブスキルの場合はスキルデータにパッシブスキルを設定していないか？
				if( i == ACTIVE_SKILL_IDX )
				{
					//アクティブスキル以外？
					if( !IsActiveSkill( m_soldier_skill_data[ i ].skill_type ) )
					{
						// Slot 0 must hold an ACTIVE or ACTIVE_SELF type; otherwise a debug
						// warning names the hero and skill id and then breaks.
						BtlFunc.DEBUG_WARNING( "アクティブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ i ].skill_id );
						BtlFunc.DEBUG_BREAK();
					}
					
					//アクティブスキルに攻撃IDがついてない
					if( m_skill_attack_data[ i ] == null )
					{
						// The active slot also needs the attack data that Load resolved from
						// attack_id.
						BtlFunc.DEBUG_WARNING( "アクティブスキルに攻撃IDがついていない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ i ].skill_id );
						BtlFunc.DEBUG_BREAK();
					}
				}
				//デバッグ：この添え字はパッシブスキルか？
				else if( IsActiveSkill( m_soldier_skill_data[ i ].skill_type ) )
				{
					//パッシブスキル以外？
					BtlFunc.DEBUG_WARNING( "パッシブスキルじゃない。HERO_ID = " + m_owner.m_unit_id + " : SKILL_ID = " + m_skill_one_data[ i ].skill_id );
					// Any other slot holding an active type is reported the same way.
					BtlFunc.DEBUG_BREAK();
				}
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		//タイマーセット
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null )
		{
			m_skill_timer = 0.0f;
			// The reload starts empty and the first wait counts down from first_wait_time, so a
			// skill with a first_wait_time of 0 is ready at once.
			m_wait_timer = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].first_wait_time;
		}

		m_skill_req = false;
		// -1 marks that no range cursor is shown yet.
		m_skill_cursor_idx = -1;
		m_skill_ready_ok = false;
		m_first_wait_draw_off = false;
		// Passing true means that, with no first wait, m_first_wait_draw_off is raised
		// immediately.
		SetSkillTimer( m_skill_timer, m_wait_timer, true );
		
		//アクティブスキルを使用できるか？
		m_active_not_use = !( CheckSkillTarget() == CHECK_SKILL_TARGET_TYPE.OK );
	}

	/// <summary>
	/// スキルタイマーの更新
	/// </summary>
	public void SetSkillTimer( float skill_timer, float wait_timer, bool draw_off )
	{
		//データ設定
		m_skill_timer = skill_timer;
		m_wait_timer = wait_timer;

		if( m_wait_timer <= 0.0f )
		{
			m_first_wait_draw_off = draw_off;		//初撃ウェイトがない
		}

		//発動可能
		if( m_wait_timer <= 0.0f && m_skill_timer <= 0.0f )
		{
			// Ready only when both timers are at or below zero; for example, a wait of 0 and a
			// reload of 0 take this branch.
			m_skill_ready_ok = true;
			m_first_wait_draw_off = true;
		}
		//再使用待ち
		else
		{
			m_skill_ready_ok = false;
		}

		//タイマーが切れているなら1フレーム分セット
		if( m_skill_timer <= 0.0f )
		{
			// An expired reload is set to one frame so that Exec still takes its reload branch
			// once. With the same frame time and a reload rate of 1, the timer reaches zero on the
			// next Exec, which then shows the player's cursor and skill button.
			m_skill_timer = BtlFunc.GetFrameTime();
		}
	}

	/// <summary>
	/// アクティブスキルかどうか
	/// </summary>
	public static bool IsActiveSkill( BTL_SKILL_TYPE skill_type )
	{
		// ACTIVE and ACTIVE_SELF are the only active types; CheckSkill treats every other type as
		// passive.
		if( skill_type == BTL_SKILL_TYPE.ACTIVE || skill_type == BTL_SKILL_TYPE.ACTIVE_SELF )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// モーションリクエストしているか
	/// </summary>
	public bool IsRequestMotion( ref BTL_MOTION motion )
	{
		bool  result = false;
		// motion is reset to NONE first, so callers get NONE whenever false is returned.
		motion = BTL_MOTION.NONE;
		
		//アクティブスキルをリクエストしているか？
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null
		&&  IsActiveSkill( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type )
		&&  m_skill_req
		&&  m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion != BTL_MOTION.NONE )
		{
			motion = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion;
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// スキル処理用アップデート
	/// </summary>
	public void Exec()
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			// Without an active skill nothing below runs. Once both timers are spent, ACTIVE
			// skills fire on their own when CheckTargetSkill passes, while ACTIVE_SELF skills stay
			// ready until SetSkillReq is called. A pending request or m_active_not_use freezes all
			// of this.
			return;
		}

		//アクティブスキル
		if( IsActiveSkill( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type )
		&&  !m_skill_req
		&&  !m_active_not_use )
		{
			//初撃ウェイトがある
			if( m_wait_timer > 0.0f )
			{
				//タイマー
				m_wait_timer -= BtlFunc.GetFrameTime() * m_owner.GetSkillReloadRate();
			}
			//通常リロード中
			else if( m_skill_timer > 0.0f )
			{
				//タイマー
				m_skill_timer -= BtlFunc.GetFrameTime() * m_owner.GetSkillReloadRate();
				
				//発動OK
				if( m_skill_timer <= 0.0f )
				{
					// Ready is raised on the frame the reload drops to zero or below. For example,
					// a frame time of 1/30 s and a reload rate of 2 take 1/15 s off per call, so a
					// 20 s interval needs 300 calls.
					m_skill_ready_ok = true;

					//自分を操作しているならボタンをアクティブに
					if( BtlFunc.IsPlayer(m_owner.m_pl_idx) )
					{
						//砲撃範囲を指定するＵＩを出す
						m_skill_cursor_idx = BtlMain.GetBtlMain().m_sprite_manager.SetSkillCursor( m_owner );
						m_first_wait_draw_off = false;

						if( !TestDefine.TEST_MODE )
						{
							// Outside test mode, the skill button for this ship and team is
							// switched on. Heroes not controlled by the player get neither the
							// cursor nor the button.
							BtlUI.Instance.shipSelector.SetSkillButton( m_owner.m_my_ship_idx, m_owner.m_team_idx, true );
						}
					}
				}
			}
			//リロード終了、自動発動
			else if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].skill_type == BTL_SKILL_TYPE.ACTIVE )
			{
				//キャラがASを使用中じゃない、かつ、ASで攻撃対象が存在する
				if( CheckTargetSkill( m_owner.m_tgt_object ) )
				{
					//Skillリクエストしたことにする
					SetSkillReq();
				}
			}
		}
	}

	/// <summary>
	/// 使用条件があえば砲撃ボタンを押せるという表示(アクティブ or アクティブ砲撃キャラのみで味方プレイヤーのみ)
	/// </summary>
	public void CheckAndSetSkillButton()
	{
		// Applies only to ready, player-controlled heroes. The button effect is rewritten only
		// when the owner's condition check disagrees with the button's current active state, so an
		// unchanged state costs no UI call.
		if( m_skill_ready_ok && BtlFunc.IsPlayer(m_owner.m_pl_idx) )
		{
			//使用条件
			bool	shot_enable = m_owner.IsSkillConditionOK();
			
			//出ちゃいけない場所にスキルのボタンが出てるか(勘違い防止)
			if( shot_enable != BtlUI.Instance.shipSelector.IsSkillButtonActive(m_owner.m_my_ship_idx, m_owner.m_team_idx) )
			{
				BtlUI.Instance.shipSelector.SetSkillButtonEff(m_owner.m_my_ship_idx, m_owner.m_team_idx, shot_enable);
			}
		}
	}

	/// <summary>
	/// 砲撃範囲選択ＵＩ非表示
	/// </summary>
	public void DisableSkillCursor()
	{
		//砲撃範囲を指定するＵＩが出ているなら表示をOFFにする
		if( m_skill_cursor_idx != -1 )
		{
			BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
			m_skill_cursor_idx = -1;
		}
	}
	
	/// <summary>
	/// スキル発動可能かのチェック
	/// </summary>
	public bool IsSkillReady() { return m_skill_ready_ok; }

	/// <summary>
	/// スキル発動リクエスト
	/// </summary>
	public void SetSkillReq()
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			return;
		}
		
		//スキルはある
		if( m_skill_one_data[ ACTIVE_SKILL_IDX ].skill_id != 0 )
		{
			// The reload is refilled now, but Exec does not count it down until ResetSkill clears
			// m_skill_req.
			m_skill_timer = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].interval;
			m_skill_req = true;
			m_skill_ready_ok = false;

			//砲撃範囲を指定するＵＩが出ているなら表示をOFFにする
			if( m_skill_cursor_idx != -1 )
			{
				BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursor( m_skill_cursor_idx );
				m_skill_cursor_idx = -1;
			}
		}
	}
	
	/// <summary>
	/// アクティブスキルのモーションか
	/// </summary>
	public bool IsActiveSkillMotion( BTL_MOTION motion_id )
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			return false;
		}
		
		//条件にあえば
		if( motion_id == m_soldier_skill_data[ ACTIVE_SKILL_IDX ].motion )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// スキルリセット
	/// </summary>
	public bool IsResetSkill( BTL_MOTION motion_id )
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			// Returns true only while a request is pending and the given motion is the active
			// skill's motion.
			return false;
		}

		//スキル発動OKなら
		if( m_skill_req )
		{
			//アクティブスキルのモーションならTrueを返す
			return IsActiveSkillMotion( motion_id );
		}

		return false;
	}

	/// <summary>
	/// スキルリセット
	/// </summary>
	public void ResetSkill()
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			return;
		}

		m_skill_req = false;
		// Once the request is cleared, Exec resumes counting from the full interval.
		m_skill_timer = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].interval;	//念のためリセット
	}

	/// <summary>
	/// スキルが発動した時に攻撃範囲にターゲットがいるかどうかチェック
	/// </summary>
	public bool CheckTargetSkill( BtlObject tgt_obj )
	{
		//スキルデータが無いなら即return！
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] == null )
		{
			return false;
		}
		
		//ターゲットが必要なのか
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ].need_target == 1 )
		{
			//ターゲットがいるなら
			if( tgt_obj != null )
			{
				return true;
			}
		}
		//ターゲットを必要としていない、なら発動OK
		else
		{
			// Any need_target value other than 1 passes without a target; with 1, only a non-null
			// target passes.
			return true;
		}
		return false;
	}

	/// <summary>
	/// パッシブスキルセット
	/// </summary>
	public void SetPassiveSkillAll()
	{
		//すべてのスキルデータ取得
		for( int i = 0; i < m_soldier_skill_data.Length; i++ )
		{
			//スキルあり
			if( m_soldier_skill_data[ i ] != null )
			{
				//アクティブスキルは処理外
				if( i != ACTIVE_SKILL_IDX )
				{		
					//スキルを使用できる状態か(必要レベルなど)
					if( CheckSkillRestrictOK( i ) )
					{
						//この能力のサブスキルの数
						int		sub_skill_cnt = 0;
						
						//初めてのサブスキル
						SetPassiveSkillOne( m_soldier_skill_data[ i ], ref sub_skill_cnt );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// パッシブスキル：１種類といえばいいか
	/// </summary>
	private void SetPassiveSkillOne( ClHeroSkillData skill_data, ref int sub_skill_count )
	{
		//パッシブ分繰り返す
		for( int i = 0; i < skill_data.passive_data.Length; i++ )
		{
			//データ取得
			SkillPassiveOneData passive_data = skill_data.passive_data[ i ];

			//パシーブなし
			if( passive_data == null )
			{
				continue;
			}

			//パッシブのないパッシブスキル（状態異常設定なし）
			if( passive_data.passive_type == PASSIVE_TYPE.NONE
			&&  passive_data.passive_status_change == 0 )
			{
				// An entry with neither a passive type nor a status change has nothing to apply.
				continue;
			}

			//パッシブ対象のBtlObject取得
			BtlObject[] tgt_objs = BtlTargetSearch.SearchPassiveSkillBtlObject( passive_data.passive_tgt, m_owner );

			//すべてのパッシブ対象分繰り返し
			for( int j = 0; j < tgt_objs.Length; j++ )
			{
				//パッシブ対象がnull
				if( tgt_objs[ j ] == null )
				{
					continue;
				}

				//パワー設定
				if( passive_data.passive_type != PASSIVE_TYPE.NONE )
				{
					// The passive value goes to every non-null target that the search for
					// passive_tgt returns. The status-change sprite and text are shown only
					// outside test mode.
					tgt_objs[ j ].SetPassiveEffect( passive_data.passive_type, passive_data.passive_value );
					if( !TestDefine.TEST_MODE )
					{
						BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Set( tgt_objs[ j ], passive_data.passive_type, passive_data.passive_value );
						BtlUI.Instance.defeatInfo.RequestStatusChangeText( tgt_objs[ j ], passive_data.passive_type, passive_data.passive_value, 1.0f );
					}
				}
				//状態異常設定
				if( passive_data.passive_status_change != 0 )
				{
					// The owner is passed as the source of the status change.
					tgt_objs[ j ].SetStatusChange( passive_data.passive_status_change, m_owner );
				}
			}
		}

		//サブスキルあり
		if( skill_data.sub_skill_id != 0 )
		{
			//サブスキルがまだ設定できる余地があるなら
			if( sub_skill_count < SUB_SKILL_COUNT )
			{
				//サブスキルを設定するということはさらに一つカウントが進んでいる
				sub_skill_count++;
				
				//追加でサブスキル取得
				ClHeroSkillData		sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				// The counter is shared by ref along the whole chain. A root skill starting at 0
				// can pull in five sub-skills (counts 1 to 5), and a sixth link hits the warning
				// and ends the chain.
				SetPassiveSkillOne( sub_skill_data, ref sub_skill_count );
			}
			else
			{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	/// <summary>
	/// スキルのリロードが終わってない
	/// </summary>
	public bool IsSkillReloading()
	{
		//リロード中
		if( m_skill_timer > 0.0f || m_wait_timer > 0.0f )
		{
			// Either timer being positive counts as reloading. After SetSkillTimer finds a spent
			// reload, the one-frame value keeps this true until the next Exec.
			return true;
		}
		return false;
	}

	/// <summary>
	/// リロード残量（0.0f( 残り全部 ) ～ 1.0f( 0 秒 )）
	/// </summary>
	public float GetReloadAmount()
	{
		float		reload_amount	= 0.0f;
		float		reload_time		= 0.0f;

		//スキルデータ存在チェック
		if( m_soldier_skill_data[ ACTIVE_SKILL_IDX ] != null )
		{
			//初撃ウェイトがある
			if( m_wait_timer > 0.0f )
			{
				//スキルの再使用時間
				reload_time = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].first_wait_time;
				if( reload_time > 0.0f )
				{
					// Example: a first_wait_time of 10 with 4 left gives 1 − 4/10 = 0.6.
					reload_amount = 1f - (m_wait_timer / reload_time);
				}
			}
			//通常リロード中
			else
			{
				//スキルの再使用時間
				reload_time = m_soldier_skill_data[ ACTIVE_SKILL_IDX ].interval;
				if( reload_time > 0.0f )
				{
					// Example: an interval of 20 with 5 left gives 0.75. A zero or negative reload
					// time leaves 0, as does a missing active skill.
					reload_amount = 1f - ( m_skill_timer / reload_time);
				}
			}
		}

		return reload_amount;
	}

	/// <summary>
	/// シップスキルの攻撃設定
	/// </summary>
	public void SetShipSkillAttack()
	{
		//スキルデータ
		ClHeroSkillData	skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];

		//スキルデータ存在チェック
		if( skill_data == null )
		{
			return;
		}

		//シップスキルではないならreturn
		if( skill_data.ship_skill_attack_idx == -1 )
		{
			// A ship_skill_attack_idx of -1 means the active skill does not drive a ship weapon.
			return;
		}

		//シップが生きているなら
		if( !m_owner.CheckShipDead( m_owner.m_pl_idx, m_owner.m_my_ship_idx ) )
		{
			//船
			Ship	ship = m_owner.GetBtlPlayer( m_owner.m_pl_idx ).m_ship[ m_owner.m_my_ship_idx ];

			//攻撃設定
			ship.SetSkillAttack( skill_data.ship_skill_attack_idx, m_owner.IsNoTimeStop() );

			//カットインフレームにヒット
			if( m_owner.IsNoTimeStop() )
			{
				// When the owner's IsNoTimeStop is true, that flag is also passed to the ship
				// attack and the skill manager is told via SetNoTimeStopHit.
				BtlMain.GetBtlMain().m_skill_manager.SetNoTimeStopHit();
			}
		}
	}

	/// <summary>
	/// パッシブスキルの普通攻撃add用パッシブスキルのIDXを計算
	/// </summary>
	public int CalcPassiveSkillNormalAttackIDIdx()
	{
		// -1 is returned when no slot wins its roll.
		int		psv_atk_idx			= -1;

		//クリア
		m_random_passive_idx.Clear();

		//全スキル分繰り返す
		for( int i = 0; i < m_soldier_skill_data.Length; i++ )
		{
			//スキルデータ存在チェック
			ClHeroSkillData		skill_data = m_soldier_skill_data[ i ];
			if( skill_data == null )
			{
				continue;
			}

			//スキルを使用できる状態か(必要レベルなど)
			if( !CheckSkillRestrictOK( i ) )
			{
				continue;
			}

			//パッシブの通常add攻撃がない
			if( skill_data.psv_atk_id == 0 )
			{
				continue;
			}

			//パッシブの通常add攻撃
			AttackData			psv_atk_data = DataTableManager.GetData<AttackData>( skill_data.psv_atk_id );

			//攻撃対象がいない
			if( !CheckSkillTargetOK( psv_atk_data, m_owner.m_tgt_object ) )
			{
				// A slot is a candidate only if its psv_atk_id attack can hit the owner's current
				// target.
				continue;
			}

			//ランダム判定
			int		rand_prog = BtlFunc.BTL_RAND_I() % 100;
			
			//確率よりも下
			if( rand_prog < skill_data.psv_atk_prob )
			{
				//存在
				m_random_passive_idx.Add( i );
			}
		}

		//攻撃が存在するなら
		if( m_random_passive_idx.Count > 0 )
		{
			//発動するスキルを調べる
			int		rand_psv_atk	= BtlFunc.BTL_RAND_I() % m_random_passive_idx.Count;
			// Each slot rolls BTL_RAND_I() % 100 against psv_atk_prob, so a prob of 30 passes for
			// rolls 0 to 29 when the roll is non-negative. The winner is then drawn evenly among
			// the passing slots, for example one of three with a second roll % 3. The active slot
			// 0 takes part too.
			psv_atk_idx	= m_random_passive_idx[ rand_psv_atk ];
		}
		
		return psv_atk_idx;
	}

	/// <summary>
	/// パッシブスキルの砲撃idx計算
	/// </summary>
	public void CalcPassiveSkillCannoneerShotIdx( List<int> passive_shot_idx )
	{
		//クリア
		m_random_passive_skill.Clear();

		//現在のシップ
		Ship				ship		= m_owner.GetMyShip();
		if( ship == null )
		{
			// passive_shot_idx is never cleared here; indices are only appended.
			return;
		}

		//オブジェクトを取得
		BtlObject			basic_facility = ship.GetBasicFacility();

		//シップオブジェクトへ
		ShipObject			basic_ship_object = basic_facility as ShipObject;
		
		//全スキル分繰り返す
		for( int i = 0; i < m_soldier_skill_data.Length; i++ )
		{
			//スキルデータ存在チェック
			ClHeroSkillData		skill_data = m_soldier_skill_data[ i ];
			if( skill_data == null )
			{
				continue;
			}

			//スキルを使用できる状態か(必要レベルなど)
			if( !CheckSkillRestrictOK( i ) )
			{
				continue;
			}
			
			//パッシブの船武器がない
			if( skill_data.psv_ship_weapon_idx == -1 )
			{
				// -1 means the skill has no passive ship weapon; any other value indexes the basic
				// facility's psv_skill_weapon_id table.
				continue;
			}

			//船武器id
			int							wep_id		= basic_ship_object.m_cl_ship_obj_data.psv_skill_weapon_id[ skill_data.psv_ship_weapon_idx ];
		
			//IDが入ってない
			if( wep_id == 0 )
			{
				// A zero id in that table leaves the skill out.
				continue;
			}
		
			//船で使う武器
			ShipObjectWeaponData	wepn_data	= DataTableManager.GetData<ShipObjectWeaponData>( wep_id );
			
			//船武器データがない
			if( wepn_data == null )
			{
				continue;
			}
			
			//攻撃
			AttackData				atk_data	= DataTableManager.GetData<AttackData>( wepn_data.attack );

			//攻撃対象相手
			BtlObject	tgt_object = m_owner.GetMyShipTargetObject();

			//攻撃対象がいない
			if( !CheckSkillTargetOK( atk_data, tgt_object ) )
			{
				// Targets are checked against the ship's target object, not the hero's own target.
				continue;
			}

			//ランダム判定
			int	rand_prog = BtlFunc.BTL_RAND_I() % 100;
			
			//確率よりも下
			if( rand_prog < skill_data.psv_ship_weapon_prob )
			{
				//シップスキルのidxが取れる
				m_random_passive_skill.Add( skill_data );
			}
		}
		
		//攻撃が存在するなら
		if( m_random_passive_skill.Count > 0 )
		{
			//発動するスキルを調べる
			int			rand_psv		= BtlFunc.BTL_RAND_I() % m_random_passive_skill.Count;
			// One candidate is chosen evenly, and its sub-skill counter starts at 0.
			int			sub_skill_cnt	= 0;

			//シップスキルのidxを設定
			SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx, m_random_passive_skill[ rand_psv ], ref sub_skill_cnt );

			//キャラのログ:砲撃効果名
			ClHeroSkillData	skill_data	= m_random_passive_skill[ rand_psv ];
			// The chosen skill's name, looked up by its key id, is written to the battle log for
			// the owner.
			string			skill_name	= BaseDataManager.GetBaseData().heroSkillList[ skill_data.key.id ].name;
			BtlUI.Instance.defeatInfo.SetPassiveSkillText( m_owner.m_pl_idx, m_owner.m_name, skill_name );
		}
	}

	/// <summary>
	/// シップスキルのidxを設定
	/// </summary>
	private void SetPassiveSkillCannoneerShotIdxSub( List<int> passive_shot_idx, ClHeroSkillData skill_data, ref int sub_skill_count )
	{
		//スキルデータが無い
		if( skill_data == null )
		{
			return;
		}

		//データ追加 
		passive_shot_idx.Add( skill_data.psv_ship_weapon_idx );
		
		//サブスキルあり
		if( skill_data.sub_skill_id != 0 )
		{
			//サブスキルがまだ設定できる余地があるなら
			if( sub_skill_count < SUB_SKILL_COUNT )
			{
				//サブスキルを設定するということはさらに一つカウントが進んでいる
				sub_skill_count++;
				
				//追加でサブスキル取得
				ClHeroSkillData	sub_skill_data = DataTableManager.GetData<ClHeroSkillData>( skill_data.sub_skill_id );
				// Follows the same chain rule as SetPassiveSkillOne: the root index plus up to
				// five sub-skill indices are appended in chain order.
				SetPassiveSkillCannoneerShotIdxSub( passive_shot_idx, sub_skill_data, ref sub_skill_count );
			}
			else
			{
				BtlFunc.DEBUG_WARNING( "サブスキルの数が最大を超えています。" );
				return;
			}
		}
	}

	/// <summary>
	/// 攻撃対象がいる
	/// </summary>
	private bool CheckSkillTargetOK( AttackData attack_data, BtlObject tgt_object )
	{
		//攻撃データnull
		if( attack_data == null )
		{
			return false;
		}

		//攻撃対象null
		if( tgt_object == null )
		{
			return false;
		}
		
		//ヒットデータ分繰り返す
		bool	tgt_find = false;
		for( int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i ++ )
		{
			//ヒットデータのidが無い
			if( attack_data.hit[ i ] == 0 )
			{
				// Zero hit ids are empty entries among the ATTACK_HIT_ONE_MAX slots.
				continue;
			}
	
			//ヒットデータ
			AttackHitData		atk_hit_data	= DataTableManager.GetData<AttackHitData>( attack_data.hit[ i ] );
			
			//ターゲットとして選択できるか
			BtlTargetSearch.CalcSearchParam( ref BtlTargetSearch.s_work_search_param, BtlFunc.GetHitTgtString( atk_hit_data.hit_target ) );
			// The shared static s_work_search_param is rebuilt from each hit's target string
			// before the test, so it only holds the last hit checked.
			if( BtlTargetSearch.IsTarget( BtlTargetSearch.s_work_search_param, m_owner, tgt_object ) )
			{
				tgt_find = true;
				// The first hit whose target rule accepts tgt_object decides, and later hits are
				// not examined.
				break;
			}
		}

		return tgt_find;
	}

	/// <summary>
	/// スキルを使用できる状態か(必要レベルなど)
	/// </summary>
	public bool CheckSkillRestrictOK( int idx )
	{
		//idx不正
		if( idx < 0 )
		{
			return false;
		}

		//覚醒しているか
		if( m_skill_one_data[ idx ].awaken == 1 )
		{
			if( !m_owner.m_awaken )
			{
				return false;
			}
		}

		//レベルに達しているか
		if( m_owner.m_unit_data.lv < m_skill_one_data[ idx ].level )
		{
			// Example: a slot needing level 30 fails for an owner at level 29 and passes at level
			// 30; an awaken value of 1 also requires m_awaken.
			return false;
		}

		return true;
	}

	/// <summary>
	/// 砲撃スキルを持っているか
	/// </summary>
	public bool IsCannoneerActiveSkill()
	{
		//スキルデータ
		ClHeroSkillData	skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];

		//スキルデータ存在チェック
		if( skill_data == null )
		{
			return false;
		}

		//シップスキルでないならreturn
		if( skill_data.ship_skill_attack_idx == -1 )
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 回転できるシップスキルか
	/// </summary>
	public static bool IsRotSkillOK( ClHeroSkillData skill_data, AttackData attack_data )
	{
		//攻撃データnull
		if( attack_data == null )
		{
			return false;
		}

		//スキルデータnull
		if( skill_data == null )
		{
			return false;
		}

		//飛び道具の場合は特殊
		AttackFlyData	fly_data;
		// For fly attacks, the target type is turned into text and matched by substring, so any
		// type whose name contains MAX_HP, MIN_HP, MAX_DISTANCE or MIN_DISTANCE never rotates.
		if( BtlObject.IsFlyAttack( out fly_data, attack_data ) )
		{
			//自陣の前に出すものは回転なし
			string	work_tgt_type = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );
			if( work_tgt_type.Contains( "MAX_HP" )
			||  work_tgt_type.Contains( "MIN_HP" )
			||  work_tgt_type.Contains( "MAX_DISTANCE" )
			||  work_tgt_type.Contains( "MIN_DISTANCE" )
			)
			{
				return false;
			}
		}

		//範囲がレーザー or ラインカットイン or ラインヒットエフェクト
		if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_HIT
		||	skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ
		||	skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE
		||	skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ
		||	skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD )
		{
			// Every LINE range type listed here rotates.
			return true;
		}

		//範囲が丸で、カットイン設定・ヒット必要な爆弾なら
		if( skill_data.skill_range_type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT
		&&  attack_data.hit[ 0 ] != 0
		)
		{
			//一個目のヒットデータ取得
			AttackHitData	hit_data = DataTableManager.GetData<AttackHitData>( attack_data.hit[ 0 ] );
			
			//カットイン設定が出たら、爆弾ヒット必要(10とか)
			float		work_val = 0.0f;
			// Only the first hit is read. For example, an off_x of −3 and an off_z of 0 sum to 3
			// in absolute terms, so rotation applies; offsets of 0 and 0 return false.
			work_val += BtlFunc.BtlAbsF( hit_data.off_x );			//イニシャル座標：x座標
			work_val += BtlFunc.BtlAbsF( hit_data.off_z );			//イニシャル座標：z座標

			//離れた位置に出るならカットインあり（0だと、回転を考える必要がない）
			if( work_val > 0.0f )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 全体攻撃か。ランダムだけど、全体攻撃
	/// </summary>
	public static bool IsRotFlyObjectTarget( AttackData attack_data )
	{
		//攻撃データnull
		if( attack_data == null )
		{
			return false;
		}

		//飛び道具の場合は特殊
		AttackFlyData	fly_data;
		if( BtlObject.IsFlyAttack( out fly_data, attack_data ) )
		{
			//全体 or ランダムの対象
			string	work_tgt_type = BtlFunc.GetFlyTgtTypeString( fly_data.tgt_type );
			// This is a substring match, so any fly target type whose name contains ALL or RANDOM
			// counts; non-fly attacks always return false.
			if( work_tgt_type.Contains( "ALL" ) )
			{
				return true;
			}
			if( work_tgt_type.Contains( "RANDOM" ) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 飛び道具のy軸回転を計算
	/// </summary>
	public void CalcFlyAttackRotY( ref float rot_y )
	{
		//攻撃データ
		AttackData		atk_data = m_skill_attack_data[ ACTIVE_SKILL_IDX ];

		//スキルのy軸回転を見る
		ClHeroSkillData	skill_data = m_soldier_skill_data[ ACTIVE_SKILL_IDX ];

		//回転できるシップスキルか
		if( IsRotSkillOK( skill_data, atk_data ) )
		{
			//ｙ軸回転を見る
			rot_y = m_owner.GetRotY();
		}
	}

	/// <summary>
	/// 自分自身のアクティブスキルがシップスキルならシップスキルが有効か
	/// </summary>
	public CHECK_SKILL_TARGET_TYPE CheckSkillTarget()
	{
		//砲撃スキルを持っている？
		if( !m_owner.m_skill_controller.IsCannoneerActiveSkill() )
		{
			//シップスキルじゃないから正常だよ
			return CHECK_SKILL_TARGET_TYPE.OK;
		}

		//現在のシップ
		Ship			ship				= m_owner.GetMyShip();

		//オブジェクト
		BtlObject		basic_object		= ship.GetBasicFacility();

		//オブジェクト（シップ）
		ShipObject		object_ship_object	= basic_object as ShipObject;		//GetMyShipTargetObject()では現在のターゲットしか取れないため

		//スキルデータ
		ClHeroSkillData	skill_data = m_owner.m_skill_controller.GetActiveSkill();

		//スキルデータが手に入らない
		if( skill_data == null )
		{
			// Every failure below maps to NO_SHIP_OBJ; this method never returns NO_TARGET.
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}

		//シップオブジェクトがない
		if( object_ship_object == null )
		{
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}

		//シップスキルが正常に使えるのか
		if( !object_ship_object.CheckWeaponSkill( skill_data.ship_skill_attack_idx ) )
		{
			// The ship object must accept the skill's ship_skill_attack_idx. Init turns any result
			// other than OK into m_active_not_use.
			return CHECK_SKILL_TARGET_TYPE.NO_SHIP_OBJ;
		}

		return CHECK_SKILL_TARGET_TYPE.OK;
	}

	/// <summary>
	/// アクティブスキルデータ取得
	/// </summary>
	public ClHeroSkillData GetActiveSkill()
	{
		return m_soldier_skill_data[ ACTIVE_SKILL_IDX ];
	}

	/// <summary>
	/// アクティブスキルの攻撃情報取得
	/// </summary>
	public AttackData GetActiveSkillAttackData()
	{
		//自分のアクティブスキルデータ取得
		ClHeroSkillData	skill_data = GetActiveSkill();
		if( skill_data == null )
		{
			return null;
		}

		//砲撃レーザースキルを持っているならシップ武器から攻撃テーブル取得
		if( IsCannoneerActiveSkill() )
		{
			//自陣取得
			Ship	ship = BtlMain.GetBtlMain().GetShip( m_owner.m_pl_idx, m_owner.m_my_ship_idx );

			//船武器取得
			ShipObjectWeaponSkill	wepn_skill	= ship.GetShipObjectWeaponSkill( skill_data.ship_skill_attack_idx );

			//シップスキルは存在する
			if( wepn_skill != null )
			{
				//攻撃データ置き換え
				return DataTableManager.GetData<AttackData>( wepn_skill.m_wepn_data.attack );
			}
		}
		//砲撃レーザースキルを持っていないならスキル専用攻撃テーブル取得
		else
		{
			//スキル内の攻撃情報
			return m_skill_attack_data[ ACTIVE_SKILL_IDX ];
		}

		// Reached only for a ship skill whose ship has no weapon skill at that index.
		return null;
	}

	/// <summary>
	/// スキル対象チェック結果
	/// </summary>
	public enum CHECK_SKILL_TARGET_TYPE : int
	{
		OK			= 0,
		NO_TARGET	= 1,
		NO_SHIP_OBJ	= 2,
	}
}
