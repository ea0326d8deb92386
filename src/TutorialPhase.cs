/*
 * Defines the tutorial phase lifecycle: Begin subscribes a completion callback, Update is polled
 * each frame, End raises that callback, and OnDestroy drops all subscribers. The sequence base
 * loads the drama named by DramaFilePath and waits in its Procedure until loading and any fade-in
 * wait are over. It then plays the drama with the subclass's command handler and done-check, and
 * calls End when the drama finishes. The other phases each poll a single condition in Update, such
 * as a scene stopping or boot completing, and call End when it holds.
 */
using UnityEngine;

/// <summary>
/// チュートリアルフェーズ基底クラス
/// </summary>
public abstract class TutorialPhaseBase
{
	/// <summary>
	/// Begin adds its callback with +=, so beginning a phase twice makes End invoke the callback
	/// twice.
	/// </summary>
	public event System.Action eventTutorialDone = null;	// チュートリアルフェーズ終了通知コールバック
	
	public abstract TutorialType TutorialType { get; }
	public abstract int PhaseNumber { get; }

	/// <summary>
	/// Set through SetWaitForFadein and cleared by the sequence base's SceneChangeFadeInDone; while
	/// it is true, the drama-load wait does not complete.
	/// </summary>
	protected bool is_wait_fadein = false;

	// コンストラクタ
	protected TutorialPhaseBase () 
	{
	}
	
	public void SetWaitForFadein( bool wait_for_fadein ) {
		is_wait_fadein = wait_for_fadein;
	}
	
	/// <summary>
	/// フェーズ開始
	/// </summary>
	public virtual void Begin(System.Action callbackDone)
	{
		eventTutorialDone += callbackDone;
	}

	/// <summary>
	/// フェーズ終了処理
	/// </summary>
	public virtual void End()
	{
		if( eventTutorialDone != null ) {
			eventTutorialDone();
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public virtual void Update()
	{
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public virtual void OnDestroy()
	{
		eventTutorialDone = null;
	}

	/// <summary>
	/// シーン切り替え時フェード完了通知
	/// </summary>
	public virtual void SceneChangeFadeInDone()
	{
	}
	
	/// <summary>
	/// ダミー通信
	/// </summary>
	public virtual bool DummyCommunication ( System.Type type, System.Action<bool, ServerWebResponse> callback ) {
		return false;
	}
	
	/// <summary>
	/// リロード
	/// </summary>
	public virtual void OnReboot()
	{
	}
}

/// <summary>
/// シーケンス系のチュートリアルフェーズ
/// ドラマや固定セリフなど、スクリプトで演出するフェーズに対応するための基底クラス
/// </summary>
public abstract class TutorialPhaseSequenceBase : TutorialPhaseBase
{
	protected GameObject m_scene_object = null;
	/// <summary>
	/// Created by PlayDrama; End destroys it and OnReboot stops it.
	/// </summary>
	private DramaPlayer	m_drama_player = null;

	protected abstract string DramaFilePath { get; }
	
	protected abstract void OnTutorialCommand(string param);
	protected abstract bool IsTutorialCommandDone();

	private Procedure m_proc = new Procedure();

	// コンストラクタ
	protected TutorialPhaseSequenceBase () 
	{
	}
	
	public override void Begin(System.Action callbackDone)
	{
		base.Begin(callbackDone);
		// The scene object is looked up after the load request, from whichever scene is current
		// when Begin runs.
		RequestDrama( DramaFilePath );
		m_scene_object = SceneManager.GetSceneObject( SceneManager.CurrentScene.name );
	}

	public override void SceneChangeFadeInDone()
	{
		is_wait_fadein = false;
		base.SceneChangeFadeInDone();
	}
	
	public override void OnReboot()
	{
		base.OnReboot ();
		if( m_drama_player != null )
		{
			// OnDramaEnd is unsubscribed first, so stopping the player does not trigger this
			// phase's End and its completion callback.
			m_drama_player.eventFinished -= OnDramaEnd;
			m_drama_player.End();
		}
		// Drops the completion subscribers and releases the Procedure.
		OnDestroy();	// プロシージャ使っているのでここで破棄
	}
	
	public override void End()
	{
		if( m_drama_player != null ) {
			Object.Destroy( m_drama_player.gameObject );
		}
		
		base.End();
	}

	protected void RequestDrama( string path )
	{
		// リクエスト
		SingletonBase<DramaDataManager>.Instance.Load( path, false );
		// プロシージャ追加
		m_proc.FuncExec = WaitForDramaLoad;
	}
	
	private void WaitForDramaLoad()
	{
		// ロード終了待ち
		if( DramaDataManager.IsLoading || is_wait_fadein )
		{
			return;
		}

		// ドラマのデータ取得待ち時の挙動を追加する場合は別途関数を作成
		OnDramaLoadDone();
		// Cleared after OnDramaLoadDone so the drama is started only once.
		m_proc.Func = null;
	}

	protected virtual void OnDramaLoadDone()
	{
		PlayDrama();
	}
	
	protected void PlayDrama()
	{
		m_drama_player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		// Hands the subclass's command handler and done-check to the player; the map phases supply
		// these through OnTutorialCommand and IsTutorialCommandDone.
		m_drama_player.SetTutorialCallback( OnTutorialCommand, IsTutorialCommandDone );
		m_drama_player.eventFinished += OnDramaEnd;
		m_drama_player.letter_box_visible = false;

		// Clears a static flag, which affects every DramaPlayer rather than only this one.
		DramaPlayer.s_do_typing = false;

		UIManager.Unmanage( m_drama_player.gameObject );
	}

	private void OnDramaEnd()
	{
		End();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
		m_proc.Execute();
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		m_proc.Func = null;
		m_proc = null;
	}

	protected void TutorialCommandWarning( string param )
	{
	}
}



/////////////////////////////////////////////
// 演出系のチュートリアルフェーズ

// オープニング演出
public class TutorialOpening : TutorialPhaseBase
{
	private OpeningMain sceneMain;

	public override int PhaseNumber
	{
		get { return 11; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		GameObject sceneObject = SceneManager.GetSceneObject( "opening" );
		sceneMain = sceneObject.GetComponent<OpeningMain>();
		// The scene object is looked up before base.Begin, so the opening scene must already be
		// loaded.
		base.Begin(callbackDone);
	}

	public override void Update()
	{
		base.Update();
		
		// End is called from Update as soon as the opening reports it is no longer playing.
		if( !sceneMain.IsPlaying )
		{
			End();
		}
	}
}

// ユーザー名入力
public class TutorialInputName : TutorialPhaseBase
{
	private UserNameInputMain sceneMain;

	public override int PhaseNumber
	{
		get { return 12; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		GameObject sceneObject = SceneManager.GetSceneObject( "user_name_input" );
		sceneMain = sceneObject.GetComponent<UserNameInputMain>();
		base.Begin(callbackDone);
	}

	public override void Update()
	{
		base.Update();

		if( sceneMain.isDone )
		{
			End();

			// IAPのInitialize
			SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
		}
	}
}

// 初回特典配布
public class TutorialFirstDownload : TutorialPhaseBase
{
	private Procedure m_proc = new Procedure();

	public override int PhaseNumber
	{
		get { return 13; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		base.Begin(callbackDone);
		m_proc.Func = WaitForCommonDownload;
	}

	void WaitForCommonDownload()
	{
		// Polled through the Procedure until BootMain reports it is done.
		if( BootMain.IsDone )
		{
			End();
		}
	}

	public override void Update()
	{
		m_proc.Execute();
		base.Update();
	}
}

// チュートリアルドラマ分割パート
public abstract class TutorialDramaPart : TutorialPhaseBase
{
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		base.Begin(callbackDone);
		// Requests a change to the drama scene named by the subclass. Update then waits until the
		// drama scene singleton exists and reports done.
		SingletonBase<DramaDataManager>.Instance.RequestChangeScene( null, DramaName );
	}

	public override void Update()
	{
		// The null check covers the frames before the drama scene has been created.
		if( SingletonBase<DramaSceneMain>.Instance != null && SingletonBase<DramaSceneMain>.Instance.IsDone ) {
			End();
		}
	}

	public abstract string DramaName { get; }
}

// チュートリアルドラマ前半
public class TutorialDrama_1_1a : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get { return 2; }
	}
	public override string DramaName
	{
		// Quest entry 101 in base data supplies the drama names for phases 2 and 4, and entry 102
		// those for phases 6 and 8.
		get { return BaseDataManager.GetBaseData().questList[101].start_drama_name; }
	}
}

// チュートリアルドラマ後半
public class TutorialDrama_1_1b : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get { return 4; }
	}

	public override void Begin(System.Action callbackDone)
	{
		// Clears the last quest before the drama scene change is requested.
		QuestUtil.ClearLastQuest();
		base.Begin(callbackDone);
	}

	public override string DramaName
	{
		get { return BaseDataManager.GetBaseData().questList[101].end_drama_name; }
	}
}

// チュートリアルドラマ前半
public class TutorialDrama_1_2a : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get { return 6; }
	}
	public override string DramaName
	{
		get { return BaseDataManager.GetBaseData().questList[102].start_drama_name; }
	}
}

// チュートリアルドラマ後半
public class TutorialDrama_1_2b : TutorialDramaPart
{
	public override int PhaseNumber
	{
		get { return 8; }
	}
	public override string DramaName
	{
		get { return BaseDataManager.GetBaseData().questList[102].end_drama_name; }
	}

	public override void Begin(System.Action callbackDone)
	{
		// Sets quest 102 as the last quest before the drama starts, as TutorialMap2.Begin does for
		// phase 9.
		QuestUtil.SetLastQuest(102);
		base.Begin(callbackDone);
	}
}
