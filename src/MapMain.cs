/*
 * Scene controller singleton for the map. It runs one step at a time through m_Proc, whose Func
 * holds the current step and is executed from Update, and it also runs the map ship every frame.
 * Wait steps poll a camera, drama or animation and then queue the next step or null, and a null
 * Func means idle, which IsProcExec and SendMessageBack rely on. Other map code starts sequences
 * through the public Set methods and MapOpen, while m_map_func, a MapBase such as MapNormal,
 * supplies the map-specific work.
 */
using UnityEngine;

/// <summary>
/// シーン起動管理
/// 遷移に失敗するとシーンに戻ってこれない
/// シーン遷移に不備があったらデバック作戦の実施を検討！
/// </summary>
public class MapMain : SingletonBase<MapMain>
{
	public const float STANDARD_PIXEL_WIDTH = 2272f;
	public const float STANDARD_ASPECT = 1.7777778f;

	public bool m_quest_skip = false;
	public bool m_quest_auto = false;
	public bool m_quest_auto_complete = false;
	public bool m_quest_auto_error = false;
	public int m_quest_auto_step = 0;
	public MapCamera m_map_camera;
	public MapQuestList m_map_quest_list;
	public MapUI m_map_ui;
	public MapCommunication m_map_communication;

	public MapBase m_map_func;

	DramaPlayer m_drama;

	Procedure m_Proc = new Procedure();

	protected override void OnSingletonAwake()
	{
		// In test mode no first step is queued and the quest list is not fetched.
		if( TestDefine.TEST_MODE )
		{
			return;
		}

		m_map_quest_list = GetComponent<MapQuestList>();

		m_Proc.Func = Init;
	}

	protected override void OnSingletonDestroy()
	{
		if( TestDefine.TEST_MODE )
		{
			return;
		}
		m_map_func.DestroyHub();

		m_Proc = null;
	}

	void Update()
	{
		m_Proc.Execute();

		if( m_map_func != null && m_map_func.m_map_ship != null )
		{
			m_map_func.m_map_ship.Exec();
		}
	}

	void Init()
	{
		// Clears its own step first so that a step queued by the calls below is kept; Init
		// therefore runs once.
		m_Proc.Func = null;

		m_map_func.SetAreaData();
		m_map_func.InitLoad();

		BgmManager.StopBGM();

		// Returning from battle: after the intro, a PvP return fades into normal state and any
		// other return opens the item detail dialog. A fresh entry checks the in-game tutorial
		// first.
		if( m_map_func.CheckBackFromRTS() )
		{
			if( TutorialManager.IsIntroDone )
			{
				if( GameWork.s_map_start_data.m_is_pvp_battle )
				{
					Loading.Start(Color.clear, 0.5f, 0f);
					m_map_func.SetNomalState();
				}
				else
				{
					m_map_func.ItemDetailDialog( null, false );
				}
			}
		}
		else
		{
			m_map_func.CheckIngameTutorial();
			Loading.Start(Color.clear, 0.5f, 0f);
			m_map_func.SetNomalState();
		}

		m_map_func.CheckMapState();

		m_map_func.SetInitCameraPosition();
	}

	/// <summary>
	/// Automated quest run. While the area open button is up, it opens the area and refreshes user
	/// data from the server. Otherwise it starts the first uncleared quest of the series whose hub
	/// is enabled, first topping up stamina by 100 through a debug request if it is short.
	/// </summary>
	void QuestAuto()
	{
		m_quest_auto_step++;
		// まず最後に挑戦した島を開放するまで実行する
		if( m_map_ui.GetIsAreaOpenButtonEnable() )
		{
			MapOpen();

			m_map_ui.SetAreaOpenButton(false,false);

			ConnectBase connect = new ConnectBase();
			connect.Request( GameGetUserDataRequest.Create(),
						(bool success, ServerWebResponse response)=>
						{
							GameGetUserDataResponse data = response as GameGetUserDataResponse;
							UserDataManager.SetUserData( data.user_data, true );
							GameFunction.SetGameFunctionData( data.functions );
						} );
		}
		else
		{
			// 最後に挑戦した島開放完了のため、QUEST_SKIPを完了とする
			m_quest_auto_complete = true;

			// ここから、貯まっているクエストを全部こなす
			foreach( SvQuestAllData qd in QuestUtil.GetUserQuestBySeries( m_map_func.GetSeries().GetIds() ) )
			{
				if( qd.is_cleared == 0 )
				{
					SvQuestData base_qd = BaseDataManager.GetBaseData().questList[qd.quest_id];
					if( m_map_func.IsHubEnable( base_qd.area_id, base_qd.position_id ) )
					{
						// カメラ移動
						Vector3 v = m_map_func.GetHubPosition( base_qd.area_id, base_qd.position_id );
						m_map_func.SetCameraPosition( v, false );

						// 時間差でクエった風に見せる
						QuestUtil.SetLastQuest( qd.quest_id );

						// スタミナも足りないならとりあえず足りるだけの量を足してそのまま続行
						if( QuestUtil.GetLastBaseQuest().stamina_cost > UserDataManager.Param.stamina )
						{
							ConnectBase connect = new ConnectBase();
							connect.Request( DbgDbgUserDataRequest.Create("stamina", 100, "+" ),
										(bool success, ServerWebResponse response)=>
										{
											UserDataManager.Param.stamina += 100;
											m_map_communication.StartQuestBattleSkip( qd.quest_id );
										}, false);
						}
						else
						{
							m_map_communication.StartQuestBattleSkip( qd.quest_id );
							m_quest_auto_complete = false;
						}
						// Only one quest is started per call.
						break;
					}
				}
			}
		}
		// 毎フレーム呼ばない
		m_Proc.Func = null;
	}

	void DrawCourseInit()
	{
		if( TutorialManager.IsIngameTutorialPlaying( TutorialIngameDef.MAP_WeeklyQuest ) )
		{
			return;
		}
		m_map_func.CourseInit();
		m_Proc.Func = DrawCourse;
	}

	void DrawCourse()
	{
		if( m_map_func.DrawCourseProcess() )
		{
			// For a hub with no gold or food output the end step follows directly; otherwise the
			// step is cleared, and in MapNormal the resource dialog's callback queues
			// DrawCourseEnd later.
			if( !m_map_func.GetHubProductResourse() )
			{
				m_Proc.Func = DrawCourseEnd;
			}
			else
			{
				SetProcNull();
			}
		}
	}

	void DrawCourseEnd()
	{
		if( !m_map_func.DrawCourseEndCheck() )
		{
			return;
		}
		SvQuestData qd = QuestUtil.GetLastBaseQuest();

		m_map_func.TresureIconDisable( qd );

		// A non-zero cultivate_map_id shows the area open button, with the epilogue check passed
		// along.
		if( qd.cultivate_map_id != 0 )
		{
			m_map_ui.SetAreaOpenButton( true, m_map_func.IsEpilogue( qd ) );
		}

		m_map_func.CheckAreaState();

		m_map_func.SetNomalState();
	}

	void DramaStartBeforeRTS()
	{
		bool skip_drama = GameFunction.IsSkipDrama();

		//skip_dramaは新規ユーザでもSkipTutorial経由でTrueにできてしまう為、
		//userQuestに記録が残っているか（ゲームプレイ済みか）を確認する
		if( skip_drama )
		{
			SvQuestAllData userquest = QuestUtil.GetLastUserQuest();
			if( userquest.is_cleared != 1 )
			{
				skip_drama = false;
			}
		}
		SvQuestData bqd = QuestUtil.GetLastBaseQuest();
		if( skip_drama == false && bqd.start_drama_name != "NONE" && !string.IsNullOrEmpty( bqd.start_drama_name ) )
		{
			// For quest type 4 the drama character is replaced with the hero returned for that
			// quest's personal data.
			if( bqd.type == 4 )
			{
				HeroPersonalData hero_data = BaseDataManager.GetHeroPersonalDataFromQuestID( bqd.id );
				int change_hero = HeroUtil.GetUnderAwakeningQuestPlayingHeroId( hero_data.m_personal_data.id );
				SingletonBase<DramaDataManager>.Instance.SetReplaceChara(change_hero);
			}
			SingletonBase<DramaDataManager>.Instance.RequestChangeScene_BeforeRTS( bqd.start_drama_name );

			// 遷移判定はDraMainに引き継ぐため、処理を f = null とする
			SetProcNull();
		}
		else
		{
			// スキップする場合は、直接RTSの方へ
			BtlStart.StartQuestBattle( QuestUtil.GetLastQuestId() );

			// 遷移判定はRtsMainに引き継ぐため、処理を f = null とする
			SetProcNull();
		}

	}

	void DramaStartPrologue()
	{
		string name = m_map_func.GetPrologueDrama();
		// NONE, an empty name and a null name all mean there is no prologue.
		if( name != "NONE" && !string.IsNullOrEmpty( name ))
		{
			SingletonBase<DramaDataManager>.Instance.Load( name, true );
			m_Proc.Func = DramaWaitPrologue;
		}
		else
		{
			m_map_func.SetNomalState();
		}
	}

	void DramaWaitPrologue()
	{
		if( DramaDataManager.IsFinished )
		{
			m_map_func.PlayAreaBGM();
			m_map_func.SetNomalState();

			m_map_func.FinishPrologueDrama();
		}
	}


	void DramaStartEpilogue()
	{
		string name = m_map_func.GetEpilogueDrama();
		if( name != "NONE" && !string.IsNullOrEmpty( name ) )
		{
			DramaDataManager.s_joinin_hero_id = m_map_func.GetJoinInHeroId();
			if( DramaDataManager.IsJoinInValid )
			{
				// True when the roster is full, for example hero_max 50 with 50 heroes.
				bool sent_inbox = (UserDataManager.Param.hero_max <= UserDataManager.Heroes.Count);
				DramaDataManager.s_joinin_sent_inbox = sent_inbox;
			}
			SingletonBase<DramaDataManager>.Instance.Load( name, false );
			m_Proc.Func = DramaLoadWaitEpilogue;
		}
		else
		{
			SetProcNull();
		}
	}

	void DramaLoadWaitEpilogue()
	{
		if( DramaDataManager.IsLoading == false )
		{
			m_drama = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
			// The step is cleared now and restored from the drama's eventBegins handler, so
			// polling for the finish starts only once the drama begins.
			m_drama.eventBegins += delegate {
				m_Proc.Func = DramaWaitEpilogue;
			};
			m_Proc.Func = null;
		}
	}

	void DramaWaitEpilogue()
	{
		if( DramaDataManager.IsFinished )
		{
			DramaDataManager.s_joinin_hero_id = 0;
			m_map_func.FinishEpilogueDrama();
			m_Proc.Func = null;
		} 
	}

	void AreaOpenAnimationStart()
	{
		// Touch stays locked across the whole area-open sequence and is released only in
		// AreaOpenMoveStartPosition.
		UIManager.LockTouch();

		// 海域IDと座標を変えておいて、カメラを次の場所に移動
		m_map_func.AreaMoveNextArea();
		m_Proc.Func = AreaOpenAnimationCameraWait;
	}

	void AreaOpenAnimationCameraWait()
	{
		if( !m_map_camera.IsMoving() )
		{
			// カメラの移動終わったら、入るアニメーション
			m_map_func.DestroyOpenCloud();
			m_map_func.StartAreaOpenAnimation();
			m_Proc.Func = AreaOpenAnimationWait;
		}
	}

	void AreaOpenAnimationWait()
	{
		// 演出終わり
		if( !m_map_func.IsPlayingStartAreaAnimation() )
		{
			m_map_func.SetAutoChangeBGM( true );
			m_map_func.PlayAreaBGM();

			// カメラの場所を登場位置にしてハブを初期化
			m_map_func.SetNextStartCameraPosition();
			m_map_func.OpenFirstHub();

			// Treasure有効化イベントは移動後に
			m_map_func.SetTreasure();

			// カメラを次の海域に持っていく
			m_Proc.Func = AreaOpenMoveStartPosition;
		}
	}

	void AreaOpenMoveStartPosition()
	{
		if( !m_map_camera.IsMoving() )
		{
			UIManager.UnlockTouch();
			m_map_func.SetNomalState();

			NoahReview();
		}
	}
	
	void NoahReview()
	{
		int cln = PlayerPrefs.GetInt("NOAH_REVIEW_MAP1_CLEAR", 0);
		if(cln == 0)
		{
		}
	}

	// この時点ではまだsetActiveがされていないので、これで判定
	void TreasureOpenWait()
	{
		if( !m_map_func.IsTresureIconPlaying() )
		{
			// The step is cleared before the dialog opens, so the dialog is not opened again on a
			// later poll.
			SetProcNull();
			m_map_func.ItemDetailDialog( null, true );
		}
	}


	public void MapOpen()
	{
		m_Proc.Func = DramaStartEpilogue;
	}


	public bool IsProcExec()
	{
		return m_Proc.Func != null;
	}
	public void SetDrawCourseEnd()
	{
		m_Proc.Func = DrawCourseEnd;
	}
	public void SetDramaStartPrologue()
	{
		m_Proc.Func = DramaStartPrologue;
	}
	public void SetDramaStartBeforeRTS()
	{
		m_Proc.Func = DramaStartBeforeRTS;
	}
	public void SetTresureOpenWait()
	{
		m_Proc.Func = TreasureOpenWait;
	}
	public void SetAreaOpenAnimationStart()
	{
		m_Proc.Func = AreaOpenAnimationStart;
	}
	public void SetDrawCourseInit()
	{
		m_Proc.Func = DrawCourseInit;
	}
	public void SetProcNull()
	{
		m_Proc.Func = null;
	}



	/// <summary>
	/// Opens the quit confirmation only when idle: no step queued, no drama loading and no drama
	/// instantiated.
	/// </summary>
	private void SendMessageBack()
	{
		//マップ展開中を判定
		if( IsProcExec() )
		{
			return;
		}

		//Drama展開中を判定
		if( DramaDataManager.IsLoading || m_drama != null )
		{
			return;
		}

		//アプリ終了ダイアログを表示
		ApplicationQuitConfirmDialog.Open();
	}
}
