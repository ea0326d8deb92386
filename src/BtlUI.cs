/*
 * Runs the battle screen's UI as a single static instance. Start collects every BtlUIComponent
 * child and pushes the UI onto StaticManager. Init, which needs Start to have run, sets up the
 * buttons for a PvP or quest battle and initializes each component, and Exec forwards to them.
 * Click handlers pause or drive BtlMain and cycle the auto-fire speed. They also open the give-up,
 * continue and next-enemy dialogs, which spend CP or gold through ResourceConsumeManager along
 * with a server request. currentOpenDialog blocks most input while the give-up or next-enemy
 * dialog is open.
 */
using UnityEngine;
using System;

public class BtlUI : MonoBehaviour
{
	private const int AUTO_LOCK_QUEST_MEDAL = 1;

	public	UITimeKeeper			timeKeeper;
	public	UIShipCommand			shipCommand;
	public	UIShipSelector			shipSelector;
	public	BtlCannonTargetManager	cannonTargetMng;
	public	UISkillInfo				skillInfo;
	public	UIDefeatInfo			defeatInfo;
	public	UIBtlTouchOperator		touchOperator;

	public UIEventListener	m_select_btn;
	public UIEventListener	m_start_btn;
	public UIButton			m_select_button;
	public UIButton			m_start_button;
	public UILabel			m_select_label;
	public UILabel			m_start_btn_label;
	public UILabel			m_achive_label;
	public UIEventListener	m_battle_end_btn;
	public UIButton			m_end_btn;

	public UIFightingPower[]	m_fighting_power;
	public UIResourceAmount[]	m_resource_amount;

	public UIRankPointInfo			m_rank_info;
	public UIDecorationPointInfo	m_deco_info;
	public GameObject				m_warMedalRoot;

	public UIEventListener m_skill_play_button;

	public UIButton m_auto_button = null;
	public GameObject m_auto_checkmark = null;
	public UILabel m_auto_label = null;
	public Color m_auto_off_color;
	public Color m_auto_on_color;

	public UIBattleMenu battle_menu = null;

	public GameObject		m_campaign_ship_obj;
	public UILabel			m_campaign_ship_label;

	public UIShipLife[] m_ship_life = null;

	public GameObject m_enemy_giveup_prefab = null;
	public GameObject m_win_complete_prefab = null;

	/// <summary>
	/// Set by OpenGiveUpDialog and OpenNextEnemyDialog. While it is non-null, the select, start and
	/// auto buttons and both of those dialogs are ignored. The continue dialog is not stored here.
	/// </summary>
	public DialogBase	currentOpenDialog = null;
	/// <summary>
	/// True when the continue dialog was reached from the give-up dialog. Declining, or a purchase
	/// that doesn't go through, then leads back into the give-up flow.
	/// </summary>
	private bool		m_giveup_continue = false;
	/// <summary>
	/// Set when the give-up dialog opens and cleared only on its Yes reply. A Deny reply leaves it
	/// set.
	/// </summary>
	public bool			m_is_giveup_open = false;

	public static BtlUI Instance { get { return s_instance; } }
	
	private BtlUIComponent[] components;
	private static BtlUI s_instance = null;
	
	void Awake()
	{
		// The first instance claims the singleton, and a later one removes only its own component.
		// The ship selector is switched on in both cases.
		if ( s_instance == null )
		{
			s_instance = this;
		}
		else
		{
			Destroy ( this );
		}
		
		shipSelector.gameObject.SetActive( true );
	}
	
	void Start ()
	{
		// Passing true includes inactive children, so components on disabled objects also get Init
		// and Exec. Both of those loop over this array, so it must be filled first.
		components = GetComponentsInChildren<BtlUIComponent>( true );

		SetAchiveText();

		// Pushed here and popped in OnDestroy, and only by the singleton.
		StaticManager.Push( this.gameObject );
	}

	void OnDestroy()
	{
		// A duplicate never became s_instance. It skips the Pop and leaves the live instance
		// untouched.
		if ( s_instance != this )
		{
			return;
		}

		StaticManager.Pop( this.gameObject );

		s_instance = null;
	}

	public void Init()
	{
		cannonTargetMng.Load();

		foreach( BtlUIComponent component in components )
		{
			component.Init();
		}

		SetButton();

		SetCampaign();

		if (!GameWork.s_map_start_data.m_is_pvp_battle)
		{
			m_warMedalRoot.SetActive(false);
		}

		if (!TutorialManager.IsIntroDone)
		{
			m_end_btn.isEnabled = false;
		}

		// The EXP resource counter is hidden in every battle.
		m_resource_amount[(int)BtlGlobal.RESOURCE.EXP].gameObject.SetActive(false);

		m_giveup_continue = false;
		m_is_giveup_open = false;

		// Without an argument this finds only active UIShipLife children.
		m_ship_life = GetComponentsInChildren<UIShipLife>();
	}

	public void Exec()
	{
		foreach( BtlUIComponent component in components )
		{
			component.Exec();
		}
	}

	/// <summary>
	/// The ammo amount comes from the recover row whose id equals recover_data, and the bullets
	/// spawn at the broken object's position.
	/// </summary>
	public void OnShipObjBroken( ShipObject obj )
	{
		// Only an ammo facility (recover_data 0, RECOVER_DATA.AMMO_RECOVER) adds bullets: it reads
		// its own recover row, id 0, for how many.
		if(obj.m_cl_ship_obj_data.recover_data == 0)
		{
			RecoverData recover = DataTableManager.GetData<RecoverData>( (int)obj.m_cl_ship_obj_data.recover_data );
			int bullet_add = ( int )recover.val;

			shipCommand.AddBullet( bullet_add , obj.GetPosition());
		}
	}

	public void OnSkillReady( int ship_idx , int team_idx )
	{
		// -1 means no ship, so no skill button is set.
		if(ship_idx != -1)
		{
			shipSelector.SetSkillButton(ship_idx, team_idx, true);
		}
	}

	public void  OnQuitClicked( GameObject go )
	{
		if (!m_end_btn.isEnabled)
		{
			return;
		}

		if (IsIngameTutorial())
		{
			return;
		}

		// This relies on BATTLE_MODE ordering. Modes up to WIN_INFO pause the battle and open the
		// menu, and the skill panel is offered only from WAIT onward. The go argument is unused,
		// which is why SendMessageBack can pass null.
		if(BtlMain.GetBtlMain().m_mode <= BATTLE_MODE.WIN_INFO)
		{
			BtlMain.GetBtlMain().SetStop();

			bool skill_panel = BtlMain.GetBtlMain().m_mode >= BATTLE_MODE.WAIT;
			battle_menu = UIBattleMenu.CreateAndOpen(skill_panel);
		}
	}

	void SendMessageBack()
	{
		if(TutorialManager.IsTutorial)
		{
			return;
		}

		// Only modes up to WAIT reach the menu from here, a narrower range than OnQuitClicked's
		// WIN_INFO limit.
		if ( BtlMain.GetBtlMain().m_mode <= BATTLE_MODE.WAIT )
		{
			OnQuitClicked( null );
		}
	}
	public void  CloseDlialog()
	{
		// The dialog is closed but currentOpenDialog is not reset here. Resetting happens in the
		// dialog reply callbacks.
		if( currentOpenDialog != null )
		{
			 currentOpenDialog.Close() ;
		}
	}

	//----------------------------------
	/// <summary>
	/// メッセージのTween関数を呼ぶ.
	/// </summary>
	//----------------------------------
	static public void PlayMsgTween(GameObject go)
	{
		// Only tweens on go itself are used. Each restarts from its beginning and deactivates go
		// when it finishes, so the first tween to finish hides the object.
		UITweener[] tweens = go.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();

			tween.SetOnFinished( () => {
				go.SetActive(false);
			});
		}
	}
	//--------------------------
	/// <summary>
	/// Tweenを再生
	/// </summary>
	//--------------------------
	static public void PlayTween(GameObject go)
	{
		// Includes child tweens and does not reset them, so each plays forward from its current
		// state.
		UITweener[] tweens = go.GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.PlayForward();
		}
	}

	//--------------------------
	/// <summary>
	/// フェードアウトさせる
	/// </summary>
	//--------------------------
	public static void FadeOut()
	{
		// Does nothing if the root isn't found, and adds a fader on first use.
		GameObject btlUIRoot = UIManager.GetUIObject ( "BattleUIRoot" );
		if(btlUIRoot != null)
		{
			UIComponentFader fader = btlUIRoot.GetComponent<UIComponentFader>();
			if(fader == null)
			{
				fader = btlUIRoot.AddComponent<UIComponentFader>();
			}
			fader.StartFade(UIComponentFader.DIRECTION.OUT);
		}
	}

	public void OnSelectButtonClicked( GameObject go )
	{
		if(currentOpenDialog == null)
		{
			SeManager.PlaySelect();
			OpenNextEnemyDialog();
		}
	}

	public void OnStartButtonClicked( GameObject go )
	{
		if(currentOpenDialog == null)
		{
			SeManager.PlaySpecialSelect();
			BtlMain.GetBtlMain().PushBattleStartButton();
		}
	}

	/// <summary>
	/// The auto button cycles through the modes. In quests it goes OFF to ONE (x1) to TWO (x2) to
	/// THREE (x3) and back to OFF. In PvP, ONE goes straight back to OFF, so only x1 is reachable.
	/// </summary>
	public void OnAutoButtonClicked(GameObject go)
	{
		if (IsIngameTutorial())
		{
			return;
		}

		if(currentOpenDialog == null)
		{
			if(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.OFF)
			{//切り替え可能で、オフの場合
				m_auto_checkmark.SetActive(true);
				m_auto_label.text = Localization.Get("BTL_AUTO_ONE");

				BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.ONE;	//自動発射の1倍速
				BtlFunc.SetTimeSpeed(1);
			}
			else if(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.ONE)
			{
				if(BtlMain.GetBtlMain().IsPvPBattle())
				{//PVPでのみ2倍速停止あり
					//切り替え不可能で、自動発射1倍速の場合
					m_auto_checkmark.SetActive(false);
					m_auto_label.text = Localization.Get("BTL_AUTO_OFF");

					BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.OFF;
					BtlFunc.SetTimeSpeed(1);
				}
				else
				{
					m_auto_checkmark.SetActive(true);
					m_auto_label.text = Localization.Get("BTL_AUTO_TWO");

					BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.TWO;	//自動発射の2倍速
					BtlFunc.SetTimeSpeed(2);
				}
			}
			else if(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.TWO)
			{
				m_auto_checkmark.SetActive(true);
				m_auto_label.text = Localization.Get("BTL_AUTO_THREE");

				BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.THREE;		//自動発射の3倍速
				BtlFunc.SetTimeSpeed(3);
			}
			else if(BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.THREE)
			{
				m_auto_checkmark.SetActive(false);
				m_auto_label.text = Localization.Get("BTL_AUTO_OFF");

				BtlMain.GetBtlMain().m_auto_mode = AUTO_MODE.OFF;	//自動発射オフ
				BtlFunc.SetTimeSpeed(1);
			}

			// Player 0 auto-fires in any mode except OFF.
			bool mode = BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.OFF ? true : false;
			BtlMain.GetBtlMain().GetBtlPlayer(0).SetAutoMode(mode);
		}
	}

	public void SetIntroBtlButton()
	{
		m_start_btn_label.text = Localization.Get( "BTL_BTN_ALL_ATTACK" ) ;

		// Assigning with = replaces any earlier start handler, so the start button now only
		// triggers the all-out attack.
		m_start_btn.onClick = (GameObject obj)=>
		{
			if (IsIngameTutorial())
			{
				return;
			}
			AllAttack();
		};

		m_start_btn.gameObject.SetActive( true );
		m_select_btn.gameObject.SetActive( false );
		m_start_button.isEnabled = true;
	}

	public void SetWaitBtlButton()
	{
		m_start_button.isEnabled = true;
	}

	public void AllAttack()
	{
		touchOperator.SetAllAttack();
	}

	void SetButton()
	{
		if( BtlMain.GetBtlMain().IsPvPBattle() )
		{
			m_start_btn.gameObject.SetActive( true );
			// The PvP start button gets two handlers with +=: start the battle, and hide the rank,
			// decoration and fighting-power info.
			m_start_btn.onClick += OnStartButtonClicked;
			m_start_btn.onClick += (go)=> { SetActive_PvPPointInfo( false ); };
			// Revenge battles get no next-enemy button.
			if( !BtlMain.GetBtlMain().IsRevengeBattle() )
			{
				m_select_btn.gameObject.SetActive( true );
				string btn_text = Localization.Get( "BTL_BTN_PVP_NEXT" );

				m_select_label.text = btn_text;
				m_select_btn.onClick = OnSelectButtonClicked;
			}

			m_auto_button.gameObject.SetActive( true );
			m_auto_label.gameObject.SetActive(true);

			SetActive_PvPPointInfo( true );
		}
		else
		{
			m_start_btn.gameObject.SetActive( true );
			m_select_btn.gameObject.SetActive( false );
			m_start_btn.onClick = OnStartButtonClicked;

			SvQuestAllData last = QuestUtil.GetLastUserQuest();
			// In quests, the auto button appears only once the last quest has a best_point of at
			// least 1.
			if ( last != null && last.best_point >= 1 )
			{
				m_auto_button.gameObject.SetActive( true );
				m_auto_label.gameObject.SetActive(true);
			}
			else
			{
				m_auto_button.gameObject.SetActive( false );
				m_auto_label.gameObject.SetActive(false);
			}

			SetActive_PvPPointInfo( false );
		}
		// Every Init starts with the auto display in its off state.
		m_auto_checkmark.gameObject.SetActive( false );
		m_auto_label.text = Localization.Get("BTL_AUTO_OFF");

		m_battle_end_btn.gameObject.SetActive( true );
		m_battle_end_btn.onClick = OnQuitClicked;
			
		m_skill_play_button.gameObject.SetActive( false );
		m_skill_play_button.onClick = OnClickSkillPlayButton;
	}
	
	public void	SetAchiveText()
	{
		SvQuestData quest = QuestUtil.GetLastBaseQuest();
		if( quest != null )
		{
			// When there is no last base quest, the generic PvP goal text is shown instead.
			m_achive_label.text = DataTableManager.GetText( quest.achive_condition );
		}
		else
		{
			m_achive_label.text = Localization.Get( "BTL_PVP_ACHIVE" );
		}
		m_achive_label.gameObject.SetActive( true );
	}

	public void SetBtlEndButtonState( bool flag )
	{
		// Ignored during any tutorial, so the end button keeps its current state.
		if(TutorialManager.IsTutorial)
		{
			return;
		}
		m_end_btn.isEnabled = flag;
	}

	public void SetAutoButtonState( bool flag )
	{
		m_auto_button.isEnabled = flag;
		// Enabling restores the checkmark only if an auto mode is active, while disabling always
		// hides it.
		if(flag)
		{
			m_auto_label.color = m_auto_on_color;
			if(BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.OFF)
			{            
				m_auto_checkmark.SetActive( true );
			}
		}
		else
		{
			m_auto_label.color = m_auto_off_color;
			m_auto_checkmark.SetActive( false );
		}
	}

	public void OnClickSkillPlayButton( GameObject go )
	{
		SkillManager skill_neng = BtlMain.GetBtlMain().m_skill_manager;
		// The button does nothing unless a hero's skill is held waiting. Otherwise that hero is
		// tapped with targeting on.
		if( skill_neng.m_stop_skill_hero == null )
		{
			return;
		}
		bool is_targeting = true;
		touchOperator.TapChara( skill_neng.m_stop_skill_hero , is_targeting );
	}

	public void ReleaseTapEvent()
	{
		touchOperator.ReleaseTapEvent();
	}

	private void SetActive_PvPPointInfo( bool is_active )
	{
		m_rank_info.SetActive( is_active );
		m_deco_info.SetActive( is_active );
		foreach( UIFightingPower item in m_fighting_power )
		{
			item.SetActive( is_active );
		}
	}

	//サーバー確認のある継続ダイアログ
	public void OpenGiveUpDialog()
	{
		// Opens only when continuing is allowed and no other dialog is open.
		if (!GameParam.IsContinueOK())
		{
			return;
		}

		if(currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> result = (rep) =>
			{
				if( rep == WindowResponse.Reply.Yes )
				{
					// Give up ends the battle only in modes up to WAIT. It flags a give-up end and
					// moves to RESULT.
					if(BtlMain.GetBtlMain().m_mode <= BATTLE_MODE.WAIT)
					{
						BtlMain.GetBtlMain().m_game_param.m_is_give_up_end = true;
						BtlMain.GetBtlMain().ChangeMode( BATTLE_MODE.RESULT );
					}

					m_is_giveup_open = false;
				}
				else if( rep == WindowResponse.Reply.Deny )
				{
					// Deny comes from the continue option and opens the continue dialog in give-up
					// mode, so backing out of it returns here.
					OpenContinueDialog(true);
				}

				currentOpenDialog = null;
			};
			currentOpenDialog = DialogMessage.Open( DIALOG_KIND.BATTLE_GIVE_UP_CONTINUE, null , result);
			// Cancel and the back key are disabled, so only the Yes and Deny branches can close
			// this dialog.
			currentOpenDialog.m_noYes.m_enable_cancel = false;
			currentOpenDialog.m_window.BackKeyLock = true; //バックキー無効化

            string context = string.Empty;

            // The dialog text differs when the battle ended by time-up.
            if( BtlMain.GetBtlMain().m_game_param.m_is_timeup_end )
            {
                context = Localization.Get("DIALOG_CONTEXT_GIVE_UP_BATTLE_TIMEUP");
            }
            else
            {
                context = Localization.Get("DIALOG_CONTEXT_GIVE_UP_BATTLE");
            }

			currentOpenDialog.SetTexts( DialogBase.Type.NoYes,
									context,
									Localization.Get("DIALOG_TITLE_QUIT_BATTLE"),
									Localization.Get("DIALOG_BUTTON_GIVE_UP"),
									Localization.Get("BTL_BTN_CONTINUE"),
									NGUIText.Alignment.Left );
			
			m_is_giveup_open = true;
		}
	}

	public void OpenContinueDialog( bool giveup_continue )
	{
		Action<WindowResponse.Reply> result = (rep) =>
		{
			if( rep == WindowResponse.Reply.Yes )
			{
				// The recovery request is built now and passed along. The CP spend and the server
				// notice are both handed to ResourceConsumeManager, whose callbacks finish the
				// flow.
				ResourceConsumeManager.Consume( ConsumeType.CP , GetContinueCP() , CallbackContinue, true, RequestNotifyBattleRecovery(), CallbackNotifyBattleRecovery, null );
			}
			else
			{
				if(m_giveup_continue)
				{
					OpenGiveUpDialog();
				}
			}
		};

		DialogBase dialog = DialogMessage.Open( DIALOG_KIND.BATTLE_CONTINUE, null ,result);

		string context = GetContinueText();
		string yes_no = GetContinueYesText();
		dialog.SetTexts( DialogBase.Type.Confirm ,
						 context,
						 Localization.Get("BTL_BTN_CONTINUE"),
						 yes_no,
						 string.Empty,
						 NGUIText.Alignment.Left
		);

		// Read later by the reply callback and by CallbackContinue, not when the dialog opens.
		m_giveup_continue = giveup_continue;
	}

	string GetContinueYesText()
	{
		int cp = GetContinueCP();

		// The button shows the CP cost, e.g. a cost of 30 becomes the gem icon tag followed by
		// "30".
		string yes_no = "<icon=font_gem_icon_24>" + cp.ToString();

		return yes_no;
	}

	string GetContinueText()
	{
		int cp = UserDataManager.Cp.cp_total;

		string context = Localization.Get("DIALOG_CONTEXT_CONTINUE");
		// "{0}" in the text becomes the icon tag plus the player's current CP total, not the cost.
		context = context.Replace( "{0}" , "<icon=font_gem_icon_24>" + cp.ToString() );

		return context;
	}

	int GetContinueCP()
	{
		// The last base quest is dereferenced without a check, so a continue requires it to be
		// non-null.
		SvQuestData quest = QuestUtil.GetLastBaseQuest();
			
		return quest.req_cp_continue;
	}

	void CallbackContinue( bool used )
	{
		// If CP was not spent and the dialog came from the give-up path, the continue dialog is
		// reopened. A successful spend is finished in CallbackNotifyBattleRecovery.
		if( !used )
		{
			if(m_giveup_continue)
			{
				OpenContinueDialog( m_giveup_continue );
			}
		}
	}

	ServerWebRequestFunctions RequestNotifyBattleRecovery()
	{
		int num = 1;	//★続行は毎回1(続行後の値はサーバが持つ）
		return GameNotifyBattleRecoveryRequest.Create( GameWork.s_map_start_data.m_quest_battle_id, num );
	}

	void CallbackNotifyBattleRecovery( bool success, ServerWebResponse response )
	{
		// Only a successful reply of the right type stores continue data and copies the server's
		// continue count before loading the "continue" scene. Anything else does nothing.
		if( success )
		{
			GameNotifyBattleRecoveryResponse result = response as GameNotifyBattleRecoveryResponse;
			if( result != null )
			{
				GameParam.SetContinueData();
				GameWork.s_btl_start_data.continue_count = result.continue_num;

				SceneManager.ChangeScene( "continue" );
			}
		}
	}
	// キャンペーンによる出現率アップ処理
	private void SetCampaign()
	{
		if (BtlMain.GetBtlMain().IsPvPBattle())
		{
			return;
		}

		SvCampaignData data;
		bool ret = CampaignUtil.IsBattleCampaign(out data, CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE);
		if (ret)
		{
			m_campaign_ship_obj.SetActive(true);
			string str = data.text;
			int add_per = data.param1;
			// Replaces "{0}" in the campaign text with param1, e.g. 20 gives "...20...". With no
			// campaign, the object keeps its prior state.
			str = str.Replace("{0}", add_per.ToString());
			m_campaign_ship_label.text = str;
		}
	}

	int GetNextEnemyGold()
	{
		return GameWork.s_btl_start_data.next_ready_cost;
	}

	void OpenNextEnemyDialog()
	{
		if (currentOpenDialog == null)
		{
			Action<WindowResponse.Reply> result = (rep) =>
			{
				if (rep == WindowResponse.Reply.Yes)
				{
					// Yes spends the gold together with a PvP ready request. That request's reply
					// goes to BtlStart.CallbackReadyPvPBattleRTS, while the spend result comes to
					// CallbackNextEnemy.
					ResourceConsumeManager.Consume(ConsumeType.Gold,GetNextEnemyGold(), CallbackNextEnemy, true, RequestReadyPvPBattle(), BtlStart.CallbackReadyPvPBattleRTS, null);
				}
				else
				{
					BtlMain.GetBtlMain().m_game_param.m_wait_timer_stop = false;
				}		
			};
			currentOpenDialog = DialogMessage.Open(DIALOG_KIND.BATTLE_NEXT_ENEMY, null, result);

			string context = GetNextEnemyText();

			string gold_num = GetNextEnemyYesText();
			currentOpenDialog.SetTexts(DialogBase.Type.Confirm,
									context,
									Localization.Get("DIALOG_NEXT_ENEMY"),
									gold_num,
									String.Empty,
									NGUIText.Alignment.Left
			);
			// The wait timer is paused while this dialog is open. A No reply or CallbackNextEnemy
			// resumes it.
			BtlMain.GetBtlMain().m_game_param.m_wait_timer_stop = true;
		}

	}

	ServerWebRequestFunctions RequestReadyPvPBattle()
	{
		// ボタンを連続で押せないようにするためカウンタを変更しておく
		BtlStart.m_pvp_ready_count++;

		// Each built request carries the incremented counter, e.g. a count of 4 sends 5.
		return GameReadyPvPBattleRequest.Create(0, BtlStart.m_pvp_ready_count);
	}

	void CallbackNextEnemy(bool used)
	{
		if (used)
		{
			// After a successful spend, end, select and start are disabled before switching
			// enemies to block repeated input. The timer resumes in every case.
			m_end_btn.isEnabled = false;
			m_select_button.isEnabled = false;
			m_start_button.isEnabled = false;
			BtlMain.GetBtlMain().NextEnemy();
		}

		BtlMain.GetBtlMain().m_game_param.m_wait_timer_stop = false;
	}

	string GetNextEnemyText()
	{
		string context = Localization.Get("DIALOG_CONTEXT_NEXT_ENEMY");
		int gold = UserDataManager.Param.gold;
		context = context.Replace("{0}", "<icon=font_gold_icon_24>" + gold.ToString());

		return context;
	}

	string GetNextEnemyYesText()
	{
		int gold = GetNextEnemyGold();
		string yes = "<icon=font_gold_icon_24>" + gold.ToString();

		return yes;
	}

	public void SetGiveupEnemy()
	{
		// The prefab is parented under this UI and its local transform is reset so it sits at the
		// UI origin at unit scale.
		GameObject obj = SceneManager.Instantiate(m_enemy_giveup_prefab) as GameObject;

		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	public void SetWinComplete()
	{
		// Same placement as SetGiveupEnemy, for the win-complete prefab.
		GameObject obj = SceneManager.Instantiate(m_win_complete_prefab) as GameObject;

		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
	}

	private bool IsIngameTutorial()
	{
		// True only after the intro while a tutorial is still running. It blocks quit, auto and
		// the intro all-attack.
		return TutorialManager.IsIntroDone && TutorialManager.IsTutorial;
	}
}
