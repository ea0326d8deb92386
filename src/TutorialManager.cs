/*
 * Runs the game's tutorials one phase at a time: a phase name is looked up in a table of phase
 * classes, an instance is created, and when it calls back as finished the progress is sent to the
 * server and the next step is chosen. Intro phases run as a chain, where each one may load a
 * bundled user data snapshot and may need a scene change first, with the pending phase held in
 * static fields until the scene manager's callbacks arrive. In-game tutorials are started on
 * request from a list of candidates and recorded as bits in a 64-bit mask. Reboot, scene fade and
 * dummy web request hooks are all forwarded to whichever phase is active.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TutorialManager : SingletonBase<TutorialManager>
{
	#region Const Member
	public const Int64 INGAME_COMPLETE = 4398046511102L;
	public const Int64 INGAME_INVALID_BIT = 1;
	#endregion

	#region Static Member
	private static bool isTutorial = false;
	#endregion

	#region Property
	public static bool IsTutorial { get { return isTutorial; } }
	public static bool IsIntroDone { get { return isIntroDone; } }
	#endregion

	#region Data Member
	/// <summary>
	/// The only running phase; null between phases. SaveProgress and Advance_Intro call OnDestroy
	/// on it, so they must only run while a phase exists.
	/// </summary>
	TutorialPhaseBase m_current_phase = null;
	/// <summary>
	/// One bit per finished in-game tutorial, at bit position (int)TutorialIngameDef. SaveProgress
	/// ORs bits in, SetProgress_Ingame replaces the whole mask, and IsIngameTutorialDone reads it.
	/// </summary>
	Int64 ingame_progress = 0;
	/// <summary>
	/// Hero given to the player for the intro; its user_hero_id is forced to -1 in
	/// BeginTutorial_Intro, and LoadUserData inserts it for phases past InputName.
	/// </summary>
	SvUserHeroData m_tutorial_hero_data = null;
	/// <summary>
	/// Keys are enum names from both TutorialIntroDef and TutorialIngameDef in a single dictionary,
	/// so a name must be unique across both enums or the initializer throws on the duplicate key.
	/// BeginPhase creates the mapped type by reflection, so each type needs a public parameterless
	/// constructor and must derive from TutorialPhaseBase.
	/// </summary>
	Dictionary<string, Type> m_phase_def = new Dictionary<string, Type>()
	{
		{ TutorialIntroDef.TutorialDownload.ToString(), typeof( TutorialTutorialDownload ) },
		{ TutorialIntroDef.DataTransferConfirmation.ToString(), typeof( TutorialDataTransfer ) },

		{ TutorialIntroDef.MAP_1.ToString(), typeof( TutorialMap1 ) },
		{ TutorialIntroDef.MAP_2.ToString(), typeof( TutorialMap2 ) },
		{ TutorialIntroDef.RTS_1.ToString(), typeof( TutorialRTS1 ) },
		{ TutorialIntroDef.RTS_2.ToString(), typeof( TutorialRTS2 ) },
		{ TutorialIntroDef.Drama_1_1a.ToString(), typeof( TutorialDrama_1_1a ) },
		{ TutorialIntroDef.Drama_1_1b.ToString(), typeof( TutorialDrama_1_1b ) },
		{ TutorialIntroDef.Drama_1_2a.ToString(), typeof( TutorialDrama_1_2a ) },
		{ TutorialIntroDef.Drama_1_2b.ToString(), typeof( TutorialDrama_1_2b ) },
		{ TutorialIntroDef.SIM_1.ToString(), typeof( TutorialSim1 ) },
		{ TutorialIntroDef.OpMovie.ToString(), typeof( TutorialOpening ) },
		{ TutorialIntroDef.InputName.ToString(), typeof( TutorialInputName ) },
		{ TutorialIntroDef.WaitDownload.ToString(), typeof( TutorialFirstDownload ) },
		{ TutorialIntroDef.GameSummary.ToString(), typeof( TutorialGameSummary ) },

		{ TutorialIngameDef.MAP_EarnResource.ToString(), typeof( TutorialEarnResourceMap ) },
		{ TutorialIngameDef.SIM_EarnResource.ToString(), typeof( TutorialEarnResourceSim ) },
		{ TutorialIngameDef.SIM_TreatCrew.ToString(), typeof( TutorialTreatCrew1 ) },
        { TutorialIngameDef.SIM_Training.ToString(), typeof( TutorialTraining ) },
		{ TutorialIngameDef.SIM_ShipObj.ToString(), typeof( TutorialShipObj ) },
		{ TutorialIngameDef.MAP_Scout.ToString(), typeof( TutorialScoutMap ) },
		{ TutorialIngameDef.SIM_Scout.ToString(), typeof( TutorialScoutSim ) },
		{ TutorialIngameDef.SIM_Scout2.ToString(), typeof( TutorialScoutSim2 ) },
		{ TutorialIngameDef.SIM_RaiseResource.ToString(), typeof( TutorialRaiseResourceLimit ) },
		{ TutorialIngameDef.MAP_PvP.ToString(), typeof( TutorialPvP ) },
		{ TutorialIngameDef.RTS_CrewDrop.ToString(), typeof( TutorialCrew ) },

		{ TutorialIngameDef.SIM_Awakening.ToString(), typeof( TutorialSimAwakening ) },
		{ TutorialIngameDef.SIM_HeroType.ToString(), typeof( TutorialSimHeroType ) },
		{ TutorialIngameDef.SIM_Landmark.ToString(), typeof( TutorialSimLandmark ) },
		{ TutorialIngameDef.SIM_DailyMission.ToString(), typeof( TutorialDaylyMission ) },
		{ TutorialIngameDef.SIM_Chat.ToString(), typeof( TutorialChat ) },
		{ TutorialIngameDef.RTS_WantedPoster.ToString(), typeof( TutorialWantedPoster ) },
		{ TutorialIngameDef.RTS_ShipDesignDrawing.ToString(), typeof( TutorialShipDesignDrawing ) },
		{ TutorialIngameDef.MAP_SortieSelect.ToString(), typeof( TutorialSortieSelect1 ) },
		{ TutorialIngameDef.MAP_SortieSelect2.ToString(), typeof( TutorialSortieSelect2 ) },
		{ TutorialIngameDef.MAP_SortieSelect3.ToString(), typeof( TutorialSortieSelect3 ) },
		{ TutorialIngameDef.SIM_DefenseSetting.ToString(), typeof( TutorialDefenseSetting ) },
		{ TutorialIngameDef.RTS_Fort.ToString(), typeof( TutorialFort ) },
		{ TutorialIngameDef.RTS_Monster.ToString(), typeof( TutorialMonster ) },
		{ TutorialIngameDef.RTS_TreasureShip.ToString(), typeof( TutorialTreasureShip ) },
		{ TutorialIngameDef.MAP_EventArea.ToString(), typeof( TutorialEventArea ) },
		{ TutorialIngameDef.MAP_ShareQuest.ToString(), typeof( TutorialShareQuest ) },
		{ TutorialIngameDef.MAP_Expedition.ToString(), typeof( TutorialExpedition ) },
		{ TutorialIngameDef.MAP_Resource.ToString(), typeof( TutorialResource ) },
		{ TutorialIngameDef.SIM_ShipDesignDrawing.ToString(), typeof( TutorialSimShipDesignDrawing ) },
		{ TutorialIngameDef.MAP_ResourceShip.ToString(), typeof( TutorialMapResourceShip ) },
		{ TutorialIngameDef.SIM_ResourceShip.ToString(), typeof( TutorialSimResourceShip ) },
		{ TutorialIngameDef.RTS_Lose.ToString(), typeof( TutorialLose ) },

		{ TutorialIngameDef.SIM_CanEvolve.ToString(), typeof( TutorialCanEvolve ) },
		{ TutorialIngameDef.SIM_Evolution.ToString(), typeof( TutorialEvolve ) },
		{ TutorialIngameDef.SIM_TreatCrew2.ToString(), typeof( TutorialTreatCrew2 ) },
		{ TutorialIngameDef.SIM_ResourceShip2.ToString(), typeof( TutorialSimResourceShip2 ) },

		{ TutorialIngameDef.MAP_WeeklyQuest.ToString(), typeof( TutorialWeeklyQuest ) },
        { TutorialIngameDef.RTS_BossArea01.ToString(), typeof( TutorialRTSBossArea01 ) },
		{ TutorialIngameDef.RTS_Color.ToString(), typeof( TutorialRTSColor ) },
	};
	/// <summary>
	/// Intro phases that load a bundled user data snapshot before they start, named by resource
	/// under TutorialData. A drama phase shares its snapshot with the battle or map phase it is
	/// paired with, so both run on the same data.
	/// </summary>
	Dictionary<TutorialIntroDef, string> m_json = new Dictionary<TutorialIntroDef, string>()
	{
		{ TutorialIntroDef.Drama_1_1a,	"UserData_RTS1"	},
		{ TutorialIntroDef.RTS_1,		"UserData_RTS1"	},

		{ TutorialIntroDef.Drama_1_1b,	"UserData_Map1" },
		{ TutorialIntroDef.MAP_1,		"UserData_Map1" },

		{ TutorialIntroDef.Drama_1_2a,	"UserData_RTS2"	},
		{ TutorialIntroDef.RTS_2,		"UserData_RTS2"	},

		{ TutorialIntroDef.Drama_1_2b,	"UserData_Map2"	},
		{ TutorialIntroDef.MAP_2,		"UserData_Map2" },

		{ TutorialIntroDef.SIM_1,		"UserData_Sim1" },
		{ TutorialIntroDef.OpMovie,		"UserData_Sim1" },
		{ TutorialIntroDef.InputName,	"UserData_Sim1" },
	};
	/// <summary>
	/// Set by OnReboot and acted on in SceneChangeFadeOutDone, so the running phase is torn down
	/// only after the fade out has finished.
	/// </summary>
	bool is_reboot = false;

	/// <summary>
	/// Scene to load before each intro phase. A phase found here starts only after SceneChanged
	/// fires; the None entry maps to an empty scene name.
	/// </summary>
	Dictionary<TutorialIntroDef, string> m_start_scene = new Dictionary<TutorialIntroDef, string>()
	{
		{ TutorialIntroDef.None,	string.Empty },
		{ TutorialIntroDef.MAP_1,	"map" },
		{ TutorialIntroDef.MAP_2,	"map" },
		{ TutorialIntroDef.RTS_1,	"battle" },
		{ TutorialIntroDef.RTS_2,	"battle" },
		{ TutorialIntroDef.SIM_1,	"sim" },
		{ TutorialIntroDef.OpMovie, "opening" },
		{ TutorialIntroDef.InputName, "user_name_input" },
		{ TutorialIntroDef.WaitDownload, "boot" },
		{ TutorialIntroDef.GameSummary, "map" },
	};
	/// <summary>
	/// Intro phases started at once, without a scene change. Advance_Intro checks this list before
	/// m_start_scene.
	/// </summary>
	List<TutorialIntroDef> m_no_need_scene_change = new List<TutorialIntroDef>()
	{
		TutorialIntroDef.Drama_1_1a,
		TutorialIntroDef.Drama_1_1b,
		TutorialIntroDef.Drama_1_2a,
		TutorialIntroDef.Drama_1_2b,
		TutorialIntroDef.DataTransferConfirmation,
		TutorialIntroDef.TutorialDownload,
	};
	/// <summary>
	/// Used only for fire-and-forget progress notifications with no callback;
	/// SceneChangeFadeOutDone aborts it if a request is still running at reboot.
	/// </summary>
	ConnectBase m_connect = new ConnectBase();

	/// <summary>
	/// Starts as true, so the intro counts as done until BeginTutorial_Intro clears it; set back to
	/// true on reaching End or by ForceSuspendTutorial.
	/// </summary>
	private static bool   isIntroDone      = true;
	/// <summary>
	/// Intro phase to start after the next scene change, set by ChangeSceneThenStartPhase and
	/// consumed and cleared by SceneChanged.
	/// </summary>
	private static TutorialIntroDef s_reqNextPhase  = TutorialIntroDef.None;
	/// <summary>
	/// Saved intro phase to resume after TutorialDownload has run. GetNextIntro returns it once and
	/// clears it, and while it is set SaveProgress does not notify the server.
	/// </summary>
	private static TutorialIntroDef s_waitPhase     = TutorialIntroDef.None;
	#endregion

	#region Function
	public SvUserHeroData GachaHero
	{
		get { return m_tutorial_hero_data; }
	}
	
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
	}

	/// <summary>
	/// On reboot the phase gets OnReboot before the reference is dropped, any request still running
	/// is aborted, and the tutorial flags are reset. The flag is cleared last, so a fade out
	/// without a prior OnReboot does nothing.
	/// </summary>
	public static void SceneChangeFadeOutDone()
	{
		if( Instance.is_reboot )
		{
			if( Instance.m_current_phase != null )
			{
				Instance.m_current_phase.OnReboot();
				Instance.m_current_phase = null;
			}

			if( Instance.m_connect.IsConnecting )
			{
				Instance.m_connect.Abort();
			}
			Instance.ForceSuspendTutorial();
			Instance.is_reboot = false;
		}
	}
	/// <summary>
	/// Starts the phase queued by ChangeSceneThenStartPhase once the new scene exists, loading its
	/// snapshot first. The request is cleared on every scene change, so a phase is started at most
	/// once.
	/// </summary>
	public static void SceneChanged( string scene_name )
	{
		if( s_reqNextPhase != TutorialIntroDef.None )
		{
			// Snapshot first, so the phase begins on the tutorial user data for that step.
			Instance.LoadUserData( s_reqNextPhase );
			Instance.Process_Intro( s_reqNextPhase );
		}
		s_reqNextPhase = TutorialIntroDef.None;
	}

	/// <summary>
	/// Forwarded after scene fade in; Process_Intro has already set each intro phase to wait for
	/// this signal.
	/// </summary>
	public static void SceneChangeFadeInDone()
	{
		if( Instance.m_current_phase != null )
		{
			Instance.m_current_phase.SceneChangeFadeInDone();
		}
	}

	public static void OnReboot()
	{
		Instance.is_reboot = true;
	}

	/// <summary>
	/// WebAPI通信結果を模擬する場合に利用する
	/// </summary>
	public static bool DummyCommunication( ServerWebRequestFunctions func, Action<bool, ServerWebResponse> callback )
	{
		// The runtime type of the request object is handed to the phase, which decides whether to
		// answer the request itself. Without an active phase the answer is false.
		if( Instance.m_current_phase != null )
		{
			return Instance.m_current_phase.DummyCommunication( func.GetType(), callback );
		}
		return false;
	}

	/// <summary>
	/// 状態から自分が記録してあるUserDataをロード
	/// </summary>
	public void LoadUserData( TutorialIntroDef progress )
	{
		// Phases with no snapshot entry leave the current user data untouched.
		if( m_json.ContainsKey( progress ) )
		{
			StringBuilder errors = new StringBuilder();

			var user_data = new UserData();
			// The resource is loaded as a TextAsset, parsed as JSON, and its "user_data" member is
			// read into a fresh UserData. Parse errors are collected in errors, but nothing reads
			// them.
			TextAsset text_data = Resources.Load( "TutorialData/" + m_json[progress] ) as TextAsset;
			ServerSimpleJSON simplejson = new ServerSimpleJSON(text_data.text, true);
			ServerResponseParseHelper.ParseStruct_UserData( (Dictionary<string, object>)simplejson.parse(), "user_data", ref user_data, ref errors );

			// The snapshot's name is replaced by the localized tutorial name before the data is
			// installed.
			user_data.param.name = Localization.Get( "TUTORIAL_USER_NAME" );

			UserDataManager.SetUserData( user_data, true );

			// Relies on the enum order: only phases declared after InputName get the tutorial hero
			// added to the loaded data.
			if( TutorialIntroDef.InputName < progress )
			{
				UserDataManager.InsertHero( m_tutorial_hero_data );
			}
		}
	}
	#endregion
	/// <summary>
	/// 進捗を送信して、次の状態を決めてもらう
	/// </summary>
	public void SaveProgress( TutorialType type, int phase )
	{
		// Intro: the server is told phase + 1 as the new progress, then the next intro phase is
		// chosen locally. In-game: the finished phase number is sent and its bit is set, then the
		// phase is dropped and no next phase is picked.
		if( type == TutorialType.Intro )
		{
			// With debug intro on, progress moves on locally and nothing is sent.
			if( SingletonBase<DebugTutorial>.Instance != null
				&&	SingletonBase<DebugTutorial>.Instance.intro.do_debug )
			{
				Advance_Intro();
				return ;
			}
			// While a resume phase is pending, the phase that just finished was the inserted
			// TutorialDownload, so its completion is not reported.
			if( s_waitPhase == TutorialIntroDef.None )
			{
				m_connect.Request(
					GameNotifyTutorialPhaseRequest.Create( phase + 1 ),
					null,
					false,
					false
				);
			}
			Advance_Intro();
		}
		else
		{
			if( SingletonBase<DebugTutorial>.Instance != null
				&&	SingletonBase<DebugTutorial>.Instance.ingame.do_debug )
			{
				// Debug in-game runs reset the debug selection and record no progress bit.
				SingletonBase<DebugTutorial>.Instance.ingame.selected_index = 0;
			}
			else
			{
				var new_phase = phase;
				m_connect.Request(
					GameNotifyIngameTutorialRequest.Create( new_phase ),
					null,
					false,
					false
				);
				// Example: phase 5 sets bit 5 (value 32). Masking with 0x3F gives the same bit
				// that C# itself picks for a long shift, so IsIngameTutorialDone reads the same
				// bit.
				ingame_progress |= ( 1L << ( phase & 0x3F ) );
			}
			this.m_current_phase.OnDestroy();
			this.m_current_phase = null;
			
			isTutorial = false;
		}
	}

	#region MonoBehaviour

	/// <summary>
	/// Gives the active phase its per-frame update; between phases nothing runs.
	/// </summary>
	void Update()
	{
		if( m_current_phase != null )
		{
			m_current_phase.Update();
		}
	}

	#endregion

	#region Other Module
	/// <summary>
	/// The string is an enum name. An unknown name clears isTutorial and leaves m_current_phase as
	/// it was, so callers such as Process_Intro depend on the name being in m_phase_def.
	/// </summary>
	private void BeginPhase( string phase )
	{
		if( m_phase_def.ContainsKey( phase ) )
		{
			isTutorial = true;
			this.m_current_phase = Activator.CreateInstance( m_phase_def[phase] ) as TutorialPhaseBase;
			// OnPhaseFinished is the only route from a phase back into SaveProgress.
			this.m_current_phase.Begin( OnPhaseFinished );
		}
		else
		{
			isTutorial = false;
		}
	}

	private void OnPhaseFinished()
	{
		// The phase reports its own type and number, so one callback serves both intro and in-game
		// phases.
		SaveProgress( m_current_phase.TutorialType, m_current_phase.PhaseNumber );
	}
	#endregion


	#region Phase_Intro

	/// <summary>
	/// from is the saved intro progress. Values at or past End are used as they are. Values after
	/// TutorialDownload are saved in s_waitPhase, and TutorialDownload runs first; for example, a
	/// saved phase P after TutorialDownload runs TutorialDownload, then GetNextIntro returns P.
	/// Smaller values start directly.
	/// </summary>
	public static void BeginTutorial_Intro( int from, SvUserHeroData user_hero_data )
	{
		if (user_hero_data != null)
		{
			// The tutorial hero gets user_hero_id -1 before it is stored.
			user_hero_data.user_hero_id = -1;
			Instance.m_tutorial_hero_data = user_hero_data;
		}

		isIntroDone = false;
		isTutorial = true;
		TutorialIntroDef progress;
		if( TutorialIntroDef.End <= (TutorialIntroDef)from )
		{
			progress = (TutorialIntroDef)from;
		}
		else if( TutorialIntroDef.TutorialDownload < (TutorialIntroDef)from )
		{
			s_waitPhase = (TutorialIntroDef)from;
			progress = TutorialIntroDef.TutorialDownload;
		}
		else
		{
			progress = (TutorialIntroDef)from;
		}

		// Loads for s_reqNextPhase, not for progress; LoadUserData does nothing unless that value
		// has a snapshot entry.
		Instance.LoadUserData( s_reqNextPhase );

		if( Instance.m_no_need_scene_change.Contains( progress ) )
		{
			Instance.Process_Intro( progress );
		}
		else
		{
			Instance.ChangeSceneThenStartPhase( progress );
		}
	}

	/// <summary>
	/// A known phase is queued in s_reqNextPhase so that SceneChanged starts it. An unknown phase
	/// only logs a warning and loads "sim", and no phase is queued, so none starts after that scene
	/// change.
	/// </summary>
	public void ChangeSceneThenStartPhase( TutorialIntroDef from )
	{
		string tgt_scene;
		if( m_start_scene.ContainsKey( from ) )
		{
			s_reqNextPhase = from;
			tgt_scene = m_start_scene[from];
		}
		else
		{
			tgt_scene = "sim";
			Debug.LogWarning( "シーン遷移先を定義してください:" + from.ToString() );
		}

		SceneManager.ChangeScene( tgt_scene, SceneManager.Type.Object , false, true );
	}

	/// <summary>
	/// Without a pending resume phase, the next intro is the current phase number plus one, which
	/// assumes intro phases are numbered in order. m_current_phase must not be null here.
	/// </summary>
	TutorialIntroDef GetNextIntro()
	{
		if( s_waitPhase != TutorialIntroDef.None )
		{
			TutorialIntroDef w = s_waitPhase;
			s_waitPhase = TutorialIntroDef.None;
			return w;
		}
		// Example: a phase with PhaseNumber 4 leads to (TutorialIntroDef)5.
		return (TutorialIntroDef)(m_current_phase.PhaseNumber + 1);
	}

	/// <summary>
	/// The old phase is destroyed and the snapshot for the next phase is loaded. Then the next
	/// phase starts at once, waits for a scene change, ends the intro at End, or is left unstarted
	/// with a warning when it is in neither table.
	/// </summary>
	void Advance_Intro()
	{
		TutorialIntroDef next_progress = GetNextIntro() ;

		m_current_phase.OnDestroy();
		m_current_phase = null;
		Instance.LoadUserData( next_progress );

		if( m_no_need_scene_change.Contains( next_progress ) )
		{
			Process_Intro( next_progress );
		}
		else if( m_start_scene.ContainsKey( next_progress ) )
		{
			ChangeSceneThenStartPhase( next_progress );
		}
		else if( next_progress == TutorialIntroDef.End )
		{
			isTutorial = false;
			isIntroDone = true;
			// Runs only when the chain reaches End, not on forced suspension.
			PartyTrackInitializer.TutorialDone();
		}
		else
		{
			Debug.LogWarning( "シーン遷移必要か不必要か定義してください:" + next_progress.ToString());
		}
	}

	/// <summary>
	/// Clears the tutorial flags only; it does not touch m_current_phase or the pending phase
	/// fields.
	/// </summary>
	public void ForceSuspendTutorial()
	{
		isTutorial = false;
		isIntroDone = true;
	}

	/// <summary>
	/// Every intro phase is set to wait for fade in, which SceneChangeFadeInDone later delivers.
	/// That includes phases started without a scene change.
	/// </summary>
	void Process_Intro( TutorialIntroDef phase )
	{
		BeginPhase( phase.ToString() );
		m_current_phase.SetWaitForFadein( true );
	}
	#endregion

	#region Phase_Ingame
	/// <summary>
	/// Argument order sets priority, because RequestTutorial_Ingame starts the first candidate that
	/// is not done and whose condition holds.
	/// </summary>
	public static bool RequestIngameTutorial_SIM()
	{
		return RequestTutorial_Ingame(
				TutorialIngameDef.SIM_ResourceShip	,
				TutorialIngameDef.SIM_ResourceShip2	,
				TutorialIngameDef.SIM_Training		,
				TutorialIngameDef.SIM_TreatCrew		,
				TutorialIngameDef.SIM_TreatCrew2	,
				TutorialIngameDef.SIM_Awakening		,
				TutorialIngameDef.SIM_Landmark		,
                TutorialIngameDef.SIM_DefenseSetting,
				TutorialIngameDef.SIM_EarnResource	,
				TutorialIngameDef.SIM_Scout			,
				TutorialIngameDef.SIM_Scout2		,	
				TutorialIngameDef.SIM_CanEvolve		
			);
	}
	public static bool RequestIngameTutorial_MAP()
	{
		return RequestTutorial_Ingame(
				TutorialIngameDef.MAP_PvP			,
				TutorialIngameDef.MAP_ShareQuest	,
				TutorialIngameDef.MAP_Expedition	,
				TutorialIngameDef.MAP_ResourceShip
			);
	}
    public static bool RequestIngameTutorial_QuestEnd()
    {
        return RequestTutorial_Ingame(
                TutorialIngameDef.MAP_WeeklyQuest
            );
    }

    public static bool RequestIngameTutorial_RTS()
	{
		return RequestTutorial_Ingame(
				TutorialIngameDef.RTS_Fort			,
				TutorialIngameDef.RTS_Monster		,
				TutorialIngameDef.RTS_TreasureShip	,
                TutorialIngameDef.RTS_BossArea01    ,
		        TutorialIngameDef.RTS_Color
			);
	}

	/// <summary>
	/// Example: values 1 and 3 give mask 2 | 8 = 10.
	/// </summary>
	public static void SetProgress_Ingame( TutorialIngameDef[] phase )
	{
		Int64 mask = 0;
		// Here each TutorialIngameDef value is treated as a bit position, the same way
		// IsIngameTutorialDone reads it, so the result matches the form ingame_progress stores.
		foreach( int a in phase )
		{
			mask |= ( 1L << a );
		}
		SetProgress_Ingame( mask );
	}

	/// <summary>
	/// Replaces the whole mask instead of merging, so any bits set earlier by SaveProgress are
	/// lost.
	/// </summary>
	public static void SetProgress_Ingame( Int64 progress )
	{
		Instance.ingame_progress = progress;
	}

	/// <summary>
	/// Picks at most one in-game tutorial among the candidates and starts it. A debug number that
	/// matches a candidate starts that candidate even if it is done or another tutorial is running.
	/// Otherwise nothing starts while a tutorial is active, and the candidates are tried in order,
	/// skipping done bits, until a condition hits. Returns whether a phase was started.
	/// </summary>
	public static bool RequestTutorial_Ingame( params TutorialIngameDef[] phase )
	{
		// デバッグ状態ならキック

		if( SingletonBase<DebugTutorial>.Instance != null && 0 < SingletonBase<DebugTutorial>.Instance.IngameNumber )
		{
			TutorialIngameDef debug = TutorialIngameDef.None;
			foreach( var ph in phase )
			{
				if( (int)ph == SingletonBase<DebugTutorial>.Instance.IngameNumber )
				{
					debug = ph;
					break;
				}
			}
			if( debug != TutorialIngameDef.None )
			{
				Instance.Process_Ingame( debug );
				return true;
			}
		}

		if( TutorialManager.IsTutorial )
		{
			return false;
		}

		// ローカルデータが更新されているかチェック
		TutorialIngameDef judge_phase = TutorialIngameDef.None;
		foreach( var ph in phase )
		{
			// A set bit skips the candidate before its condition is checked, so a done tutorial
			// never runs twice through this path.
			if( ( Instance.ingame_progress & ( 1L << (int)ph ) ) == 0 )
			{
				bool hit = false;
				switch( ph )
				{
				// 予定では必ずプレイヤーが所持している仲間が存在している状態でこのチュートリアルが行われる
                case TutorialIngameDef.SIM_TreatCrew:
                    {
                        hit = false;
                        // Hits when any crew entry has user_hero_id 0.
                        foreach (SvUserCrewData d in UserDataManager.Crews.Values)
                        {
                            if (d.user_hero_id == 0)
                            {
                                hit = true;
                                break;
                            }
                        }
                    }
                    break;

                // 上記のチュートリアルをクリアした場合、1人目の乗船した船員をチュートリアルとする
				case TutorialIngameDef.SIM_TreatCrew2:
					if( IsIngameTutorialDone( TutorialIngameDef.SIM_TreatCrew ) )
					{
						if( 0 < UserDataManager.Crews.Count )
						{
							hit = true;
						}
					}
					break;

				// SIM_Scout, MAP_Scout and SIM_Scout2 share one condition, so the argument order
				// alone decides which runs first.
				case TutorialIngameDef.SIM_Scout:
					if( UserDataManager.Quests.ContainsKey(104) )
					{
						hit = (0 < UserDataManager.Quests[104].is_cleared );
					}
					break;
				case TutorialIngameDef.MAP_Scout:
					if( UserDataManager.Quests.ContainsKey(104) )
					{
						hit = (0 < UserDataManager.Quests[104].is_cleared);
					}
					break;	
				case TutorialIngameDef.SIM_Scout2:
					if( UserDataManager.Quests.ContainsKey(104) )
					{
						hit = (0 < UserDataManager.Quests[104].is_cleared );
					}
					break;

				case TutorialIngameDef.MAP_EarnResource:
					if( UserDataManager.Quests.ContainsKey(202) )
					{
						hit = (0 < UserDataManager.Quests[202].is_cleared );
					}
					break;
					
				case TutorialIngameDef.SIM_EarnResource:
					if( UserDataManager.Quests.ContainsKey(202) )
					{
						// Calls SimFunc.UpdateUserResource(1) every time this candidate is
						// checked, and uses the quest clear flag only when the result is positive.
						int is_buy = SimFunc.UpdateUserResource(1);
						if ( ( is_buy > 0 ) )
						{
							hit = (0 < UserDataManager.Quests[202].is_cleared );
						}
					}
					break;

				// SIM_RaiseResource and SIM_HeroType leave hit false, so this method never starts
				// them.
				case TutorialIngameDef.SIM_RaiseResource:
					break;

				case TutorialIngameDef.SIM_ShipObj:
					hit = true;
					break;

				case TutorialIngameDef.SIM_HeroType:
					break;

				case TutorialIngameDef.SIM_Awakening:
					{
						hit = false;
						foreach( var i in UserDataManager.Heroes.Values)
						{
							if( i.level >= 10 )
							{
								hit = true;
								break;
							}
						}
					}
					break;
				case TutorialIngameDef.SIM_Training:
					if( UserDataManager.Quests.ContainsKey(106) )
					{
						hit = (0 < UserDataManager.Quests[106].is_cleared );
					}
					break;

				case TutorialIngameDef.SIM_CanEvolve:
					{
						hit = false;
						foreach( var i in UserDataManager.Heroes.Values)
						{
							// Hits when any hero has reached the level cap of its rarity from base
							// data; the rarity value is used directly as an index into
							// heroRarityList.
							SvHeroRarityData rarity = BaseDataManager.GetBaseData().heroRarityList[i.rarity];
							if( i.level >= rarity.levelcap )
							{
								hit = true;
								break;
							}
						}
					}
					break;
				case TutorialIngameDef.SIM_Evolution:
					hit = true;
					break;
				case TutorialIngameDef.MAP_PvP:
					if( UserDataManager.Quests.ContainsKey(110) )
					{
						hit = ( 0 < UserDataManager.Quests[110].is_cleared );
					}
					break;
				case TutorialIngameDef.RTS_CrewDrop:
					int add_crew_quest = 108;
					if( UserDataManager.Quests.ContainsKey(add_crew_quest) )
					{
						if( 0 < UserDataManager.Quests[add_crew_quest].is_cleared )
						{
							var crews = UserDataManager.Crews;
							hit = ( ( crews != null ) && ( 0 < crews.Count ) );
						}
					}
					break;
				case TutorialIngameDef.SIM_Landmark:
					foreach( var landmark in UserDataManager.Landmarks.Values )
					{
						if( landmark.landmark_id == 11 && 0 < landmark.level )
						{
							hit = true;
							break;
						}
					}
					break;

				case TutorialIngameDef.SIM_DailyMission:
					hit = true;
					break;
				case TutorialIngameDef.SIM_Chat:
					hit = true;
					break;
                case TutorialIngameDef.SIM_DefenseSetting:
                    if (IsIngameTutorialDone( TutorialIngameDef.MAP_PvP ) && (0 < UserDataManager.Param.pvp_cost))
                    {
                        hit = true;
                    }
                    break;

                case TutorialIngameDef.RTS_ShipDesignDrawing:
					var ship_design_drawing = UserDataManager.GetItemDatas( (int)C_ITEM_KIND.SHIP_SKIN );
					hit = ( ( ship_design_drawing != null ) && ( 0 < ship_design_drawing.Count ) );
					break;
				case TutorialIngameDef.RTS_WantedPoster:
					var wanted_poster =  UserDataManager.GetItemDatas( (int)C_ITEM_KIND.WANTED );
					hit = ( ( wanted_poster != null ) && ( 0 < wanted_poster.Count ) );
					break;
				case TutorialIngameDef.MAP_SortieSelect:
					// Only the first ship of level 1 or more whose sortie line type is MIDDLE is
					// checked, because the outer break runs whether or not a cannoneer hero is
					// found. The check itself changes data: that ship's sortie_index becomes -1
					// and its first soldier's hero is removed if it has one.
					foreach( var ship in UserDataManager.Ships.Values )
					{
						if( ship.level == 0 )
						{
							continue; // レベル0の船はチュートリアルに分身するため、処理対象にしない
						}

						var ship_data = DataTableManager.GetData<ClShipData>( ship.ship_id );
						if( ship_data.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE )
						{
							foreach( var h in UserDataManager.Heroes.Values )
							{
								var hero_data = DataTableManager.GetData<ClHeroData>( h.hero_id );
								var unit_type = DataTableManager.GetData<ClUnitTypeData>( hero_data.unit_type );

								if( unit_type.unit_type == UNIT_TYPE.CANNONEER ) // Line3
								{
									ship.sortie_index = -1;

									if( ship.soldiers != null && 0 < ship.soldiers.Length )
									{
										// 最初から乗船している人物が艦長の場合抹殺
										if( ship.soldiers[0].hero.hero_id != 0 )
										{
											UserDataManager.RemoveHeroFromShip( ship.soldiers[0].hero.user_ship_id, ship.soldiers[0].hero );
										}
									}
									hit = true;
									break;
								}
							}
							break;
						}
					}
					break;
				case TutorialIngameDef.MAP_SortieSelect2:
					if( IsIngameTutorialDone( TutorialIngameDef.SIM_Scout ) )
					{
						hit = true;
					}
					break;
				case TutorialIngameDef.MAP_SortieSelect3:
					if( UserDataManager.Quests.ContainsKey( 107 ) )
					{
						if( 0 < UserDataManager.Quests[107].is_cleared ) // チュートリアル支配権ゲット
						{
							hit = true;
						}
					}
					break;
				case TutorialIngameDef.RTS_Fort:
					if( GameWork.s_btl_start_data != null )
					{
						// Looks only at player_data[1] of the battle start data; RTS_Monster below
						// does the same for a different ship type.
						foreach( var btl_data in GameWork.s_btl_start_data.player_data[1].ship_data )
						{
							if( ShipUtil.GetShipType(btl_data.ship_all_data.ship_id) == BTL_SHIP_TYPE.FORT )
							{
								hit = true;
								break;
							}
						}
					}
					break;
				case TutorialIngameDef.RTS_Monster:
					if( GameWork.s_btl_start_data != null )
					{
						foreach( var btl_data in GameWork.s_btl_start_data.player_data[1].ship_data )
						{
							if( ShipUtil.GetShipType(btl_data.ship_all_data.ship_id) == BTL_SHIP_TYPE.MONSTER )
							{
								hit = true;
								break;
							}
						}
					}
					break;
				case TutorialIngameDef.RTS_TreasureShip:
					// Needs a live battle; hits when the battle reports at least one SP treasure
					// ship.
					if( BtlMain.GetBtlMain() != null )
					{
						hit = ( 0 < BtlMain.GetBtlMain().GetSPTreasureShipCount() ) ;
					}
					break;
                case TutorialIngameDef.RTS_BossArea01:
				    if (BtlMain.GetBtlMain() != null)
				    {
                        // RTS_BossArea01 and RTS_Color run only during a battle, and hit when the
                        // last base quest has the listed id.
                        SvQuestData qd = QuestUtil.GetLastBaseQuest();
                        if ( (qd != null) && (qd.id == 110) )
                        {
                            hit = true;
                        }
				    }
				    break;
				case TutorialIngameDef.RTS_Color:
				    if (BtlMain.GetBtlMain() != null)
				    {
                        SvQuestData qd = QuestUtil.GetLastBaseQuest();
                        if ( (qd != null) && (qd.id == 307) )
                        {
                            hit = true;
                        }
				    }
				    break; 
				case TutorialIngameDef.RTS_Lose:
					hit = true;
					break;
				case TutorialIngameDef.MAP_EventArea:
					hit = true;
					break;
				case TutorialIngameDef.MAP_Expedition:
					if( UserDataManager.Quests.ContainsKey( 212 ) )
					{
						if( 0 < UserDataManager.Quests[ 212 ].is_cleared ) // チュートリアル支配権ゲット
						{
							hit = true;
						}
					}
					break;
				case TutorialIngameDef.MAP_ShareQuest:
					if( QuestUtil.GetUserQuestsByKind( (int)QUEST_KIND.FRIEND_SHARE ) .Count != 0 )
					{
						hit = true;
					}
					break;
				case TutorialIngameDef.MAP_Resource:
					hit = true;
					break;
				case TutorialIngameDef.SIM_ShipDesignDrawing:
					hit = true;
					break;
				case TutorialIngameDef.MAP_ResourceShip:
					// 資源採掘船を持っているかチェック
					foreach( var ship in UserDataManager.Ships.Values )
					{
						var data = DataTableManager.GetData<ClShipData>( ship.ship_id );
						if( data != null )
						{
							if( data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD && ship.level == 0 )
							{
								hit = true;
								break;
							}
						}
					}
					break;
				case TutorialIngameDef.SIM_ResourceShip:
					// A chain: SIM_ResourceShip needs MAP_ResourceShip done, and SIM_ResourceShip2
					// needs SIM_ResourceShip done plus a level 1 RESOURCE_GOLD ship.
					if( IsIngameTutorialDone( TutorialIngameDef.MAP_ResourceShip ) )
					{
						foreach( var ship in UserDataManager.Ships.Values )
						{
							var data = DataTableManager.GetData<ClShipData>( ship.ship_id );
							if( data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD )
							{
								hit = true;
							}
						}
					}
					break;	
				case TutorialIngameDef.SIM_ResourceShip2:
					if( IsIngameTutorialDone( TutorialIngameDef.SIM_ResourceShip ) )
					{
						foreach( var ship in UserDataManager.Ships.Values )
						{
							var data = DataTableManager.GetData<ClShipData>( ship.ship_id );
							if( data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD )
							{
								if( ship.level == 1 )
								{
									hit = true;
								}
							}
						}
					}
					break;
                case TutorialIngameDef.MAP_WeeklyQuest:
                    if( UserDataManager.Quests.ContainsKey(207) )
                    {
                        hit = ( 0 < UserDataManager.Quests[207].is_cleared );
                    }
                    break;
				default:
					break;
				}

				if( hit )
				{
					judge_phase = ph;
					break;
				}
			}
		}

		if( judge_phase == TutorialIngameDef.None )
		{
			return false;
		}

		Instance.Process_Ingame( judge_phase );
		return true;
	}
	/// <summary>
	/// Button locks are applied after the phase is created. If BeginPhase found no such phase, the
	/// locks are still applied.
	/// </summary>
	void Process_Ingame( TutorialIngameDef phase )
	{
		BeginPhase( phase.ToString() );
		UIButtonLock_Tutorial.ApplyAllLocks();
	}

	/// <summary>
	/// Example: phase 3 tests mask 8. The shift uses only the low 6 bits of the phase value, the
	/// same as the bit SaveProgress sets.
	/// </summary>
	public static bool IsIngameTutorialDone( TutorialIngameDef phase )
	{
		return ( ( Instance.ingame_progress & ( 1L << (int)phase ) ) != 0L );
	}

	/// <summary>
	/// True only while an in-game phase with this exact number is running; intro phases never
	/// match, even when their numbers are equal.
	/// </summary>
	public static bool IsIngameTutorialPlaying( TutorialIngameDef phase )
	{
		if( IsTutorial )
		{
			if( Instance.m_current_phase != null )
			{
				if( Instance.m_current_phase.TutorialType == TutorialType.Ingame )
				{
					return ( Instance.m_current_phase.PhaseNumber == (int) phase );
				}
			}
		}
		
		return false;
	}
	#endregion
}
