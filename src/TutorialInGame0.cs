/*
 * Runs two scripted map tutorials inside a drama. The drama player hands string commands to
 * OnTutorialCommand, which builds one step object, and IsTutorialCommandDone reports when that
 * step has finished. Each step puts a function in its Procedure, which the phase's Update runs
 * through m_current.Update. That function finds a map or dialog control, aims the shared
 * FocusCircle and PointingArrow at it, and then clears itself. A tap routed through the focus
 * callback removes both markers and sets m_done. The markers live on the outer phase, so one step
 * can leave a focus for a later step to remove, and server requests made during a step go to that
 * step's DummyCommunication.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Phase 5 moves the camera to hub (1, 2), then guides the player through opening a quest, reading
/// its stamina, and pressing the sortie start button.
/// </summary>
public class TutorialMap1 : TutorialPhaseSequenceBase
{
	// 基底クラス
	private abstract class TutorialMapBase
	{
		/// <summary>
		/// The step sets m_done once its tap or wait has finished, and IsTutorialCommandDone reads
		/// it; m_proc holds the step function that Update runs.
		/// </summary>
		protected bool m_done = false;
		protected TutorialMap1 m_tutorial = null;
		protected Procedure m_proc = new Procedure();

		protected TutorialMapBase( TutorialMap1 tutorial ) {
			m_tutorial = tutorial;
		}

		/// <summary>
		/// チュートリアルコマンドが終わったかどうか
		/// </summary>
		public bool IsTutorialCommandDone() {
			return m_done;
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public void Update() {
			m_proc.Execute();
		}

		/// <summary>
		/// ダミー通信
		/// </summary>
		public virtual bool DummyCommunication ( System.Type type, System.Action<bool, ServerWebResponse> callback ) {
			return false;
		}
	}

	// ちゅーとりある1
	private class TutorialMap1_1 : TutorialMapBase
	{
		public TutorialMap1_1( TutorialMap1 tutorial ) : base( tutorial )
		{
			// The markers are stored on the outer phase rather than on the step, so the tap
			// handler reaches them through m_tutorial and they can outlive this object.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetCameraPosition;
		}


		// カメラ位置の移動
		private void SetCameraPosition() {
			// 島Dへ飛ぶ
			m_tutorial.m_map_main.m_map_func.LookAtHub( 1, 2, Vector3.zero);

			// Runs once: after the camera jumps to hub (1, 2), the arrow and focus are aimed at
			// that hub's icon button.
			GameObject hub_obj = m_tutorial.m_map_main.m_map_func.GetHubIconObject( 1, 2 );
			MapHubContainer hub_container = hub_obj.GetComponent<MapHubContainer>();
			m_tutorial.m_arrow.SetTarget(hub_container.m_icon_button_object.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0.0f, 0.0f, 0.0f));
			BoxCollider collider = hub_container.m_icon_button_object.GetComponent<BoxCollider>();
			// The focus area is twice the collider size, truncated to int, so a 40.6 by 30
			// collider gives 81 by 60; WaitTapHub is called for a tap inside it.
			m_tutorial.m_focus.SetTarget(hub_container.m_icon_button_object, (int)(collider.size.x * 2.0f), (int)(collider.size.y * 2.0f), Vector3.zero, WaitTapHub );
			// Clearing Func keeps this setup from running again on later frames; after this the
			// step only waits for the tap callback.
			m_proc.Func = null;
		}

		// 島Dタップ待ち
		private void WaitTapHub( GameObject go ) {
			// Passes the tap to the click listener registered on the tapped object, so the hub
			// reacts as it normally would, and only then removes the markers and ends the step.
			UIEventListener.Get( go ).onClick( go );
			Object.Destroy( m_tutorial.m_arrow.gameObject );
			Object.Destroy( m_tutorial.m_focus.gameObject );
			m_done = true;
		}
	}

	// ちゅーとりある2　クエストダイアログ離脱待ち
	private class TutorialMap1_2 : TutorialMapBase
	{
		public TutorialMap1_2( TutorialMap1 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetQuestFocus;
		}

		// クエスト選択待ち
		private void SetQuestFocus() {
			// クエストが表示されていないのでリターン
			MapQuestWindow window =  m_tutorial.m_map_main.m_map_quest_list.m_window;
			// Polled each frame until the quest list window exists and has finished opening,
			// because the first cell is read only after that.
			if (window == null) {
				return;
			}

			if (window.m_window.IsOpening) {
				return;
			}
			
			// Relies on the window having at least one quest cell; the first one is the target.
			QuestCell quest = window.m_quest_cell[0];

			Bounds zero_bounds = quest.m_bg.CalculateBounds();
			// The focus is twice the background's width and height and is shifted down by half its
			// bounds height, so a background 100 units tall gives an offset of (0, -50, 0).
			m_tutorial.m_focus.SetTarget(quest.gameObject, quest.m_bg.width * 2, quest.m_bg.height * 2, new Vector3(0f, -zero_bounds.size.y * 0.5f, 0f), WaitTapQuest);
			m_tutorial.m_arrow.SetTarget(quest.m_bg.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0.0f, 0.0f, 0.0f));

			m_proc.Func = null;
		}

		// クエストタップ待ち
		private void WaitTapQuest( GameObject go ) {
			// Forwards the tap to the quest cell's own click listener before removing the markers
			// and finishing.
			UIEventListener.Get( go ).onClick( go );
			Object.Destroy( m_tutorial.m_arrow.gameObject );
			Object.Destroy( m_tutorial.m_focus.gameObject );
			m_done = true;
		}
	}

	// ちゅーとりある3	スタミナ説明
	private class TutorialMap1_3 : TutorialMapBase
	{
		public TutorialMap1_3 (TutorialMap1 tutorial) : base(tutorial)
		{
			// Finishes inside the constructor. It assumes the quest window from the m2 step is
			// still open, highlights the first cell's stamina background with no tap callback, and
			// leaves that focus on screen for the m4 step to remove.
			m_tutorial.m_focus = FocusCircle.Create();
			MapQuestWindow window = m_tutorial.m_map_main.m_map_quest_list.m_window;
			QuestCell quest = window.m_quest_cell[0];

			UISprite stamina_bg = quest.m_stamina_bg;
			Bounds zero_bounds = stamina_bg.CalculateBounds();
			m_tutorial.m_focus.SetTarget(stamina_bg.gameObject, (int)(zero_bounds.size.x * 2), (int)(zero_bounds.size.y * 2), Vector3.zero, null);
			
			m_done = true;
		}
	}

	// ちゅーとりある4　進むを押させる
	private class TutorialMap1_4 : TutorialMapBase
	{
		public TutorialMap1_4(TutorialMap1 tutorial) : base(tutorial)
		{
			// Depends on the m3 step having run just before, because it removes the focus m3 left
			// in place; the step is done at once.
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}
	
	// ちゅーとりある5	クエストダイアログ離脱待ち
	private class TutorialMap1_5 : TutorialMapBase
	{
		public TutorialMap1_5( TutorialMap1 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetStartBattleFocus;
		}
		
		private void SetStartBattleFocus()
		{
			// Runs on the first Update after construction. The focus is sized from the start
			// button's tween target sprite bounds times two, and the arrow points at that sprite
			// from the left.
			MapQuestWindow window = m_tutorial.m_map_main.m_map_quest_list.m_window;
			QuestCell quest = window.m_quest_cell[0];

			UIButton button = quest.m_button_start.GetComponent<UIButton>();
			UISprite sprite = button.tweenTarget.GetComponent<UISprite>();
			Bounds zero_bounds = sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(quest.m_button_start, (int)(zero_bounds.size.x * 2.0f), (int)(zero_bounds.size.y * 2.0f), Vector3.zero, WaitTapStartBattle);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Left, new Vector3(0.0f, 0.0f, 0.0f));
			
			m_proc.Func = null;
		}
		
		// クエスト開始ボタンタップ待ち
		private void WaitTapStartBattle( GameObject go )
		{
			// Forwards the tap to the start button's own listener before removing the markers.
			UIEventListener.Get( go ).onClick( go );
			Object.Destroy( m_tutorial.m_arrow.gameObject );
			Object.Destroy( m_tutorial.m_focus.gameObject );
			m_done = true;
		}
	}
	
	// ちゅーとりある6　スタート地点を指させる
	private class TutorialMap1_6 : TutorialMapBase
	{
		public TutorialMap1_6 (TutorialMap1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetSortieSelect;
		}

		private void SetSortieSelect() {
		}
	}


	// ちゅーとりある7　出撃ボタン
	private class TutorialMap1_7 : TutorialMapBase
	{
		/// <summary>
		/// Seconds left before the sortie window is closed after the start sound; it is set to 0.8
		/// on tap and counted down by frame time.
		/// </summary>
		private float se_wait = 0.0f;
		
		public TutorialMap1_7( TutorialMap1 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetBattleStart;
		}


		private void SetBattleStart() {
			// Reads the start button from the static SortieSelect window, so that window must
			// already be open when the m7 command arrives.
			UIButton button = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>();
			UISprite sprite = button.tweenTarget.GetComponent<UISprite>();
			Bounds zero_bounds = sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(zero_bounds.size.x * 2.0f), (int)(zero_bounds.size.y *2.0f), Vector3.zero, WaitTapBattleStart);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Left, new Vector3(0.0f, 0.0f, 0.0f));
			
			m_proc.Func = null;
		}		private void WaitTapBattleStart(GameObject go)
		{
			// The tap is not forwarded here. The step plays the sound and switches to a countdown
			// that closes the sortie window itself.
			se_wait = 0.8f;
			SeManager.PlaySE( "SIM_15" );
			m_proc.Func = WaitBattleStartSound;
		}
		private void WaitBattleStartSound()
		{
			// At 60 frames per second, 0.8 seconds lasts about 48 frames. Because the check is >
			// 0, a remainder of exactly zero goes on to close the window.
			se_wait -= Time.deltaTime;
			if( se_wait > 0.0f ) {
				return;
			}
			SortieSelect.m_window.Close();
			m_done = true;
			Object.Destroy( m_tutorial.m_arrow.gameObject );
			Object.Destroy( m_tutorial.m_focus.gameObject );
		}

		/// <summary>
		/// Answers only the quest battle start request, using the RTS2_START text resource; any
		/// other request type returns false and is not handled here.
		/// </summary>
		public override bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			if( type == typeof(GameStartQuestBattleRequest) ) {
				
				GameStartQuestBattleResponse response = new GameStartQuestBattleResponse();
				TextAsset text = Resources.Load( "TutorialData/RTS2_START" ) as TextAsset;
				ServerSimpleJSON json = new ServerSimpleJSON( text.text, true );
				var serect = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse( (Dictionary<string, object>)json.parse(), response );
				// Draining the enumerator runs the parser to completion synchronously, so the
				// response is fully filled before the callback gets it.
				while( serect.MoveNext() ) {
				}
				
				// The callback runs inside this call with success true. The step then counts as
				// done even if the sound countdown has not finished.
				callback( true, response );
				
				m_done = true;
				
				return true;
			}
			
			return false;
		}
	}

	
	
	/// <summary>
	/// m_current is the active step, or null between commands. m_map_main is cached when the drama
	/// data has loaded, and the steps share m_focus and m_arrow.
	/// </summary>
	private TutorialMapBase m_current;
	public MapMain m_map_main;
	public FocusCircle m_focus;
	public PointingArrow m_arrow;

	protected override string DramaFilePath
	{
		get { return "Tutorial/intro/tutorial_01_a"; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	public override int PhaseNumber
	{
		get { return 5; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		// Clears the battle-return flag and the last quest before base.Begin starts the drama
		// load.
		GameWork.s_map_start_data.m_is_battle_return = false;
		QuestUtil.ClearLastQuest();
		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		// MapMain must be cached before base.OnDramaLoadDone plays the drama, because the steps
		// created by drama commands read m_map_main.
		m_map_main = SingletonBase<MapMain>.Instance;
		
		QuestUtil.ClearLastQuest();
		
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// Each recognised command replaces m_current with a new step. Unknown strings go to
		// TutorialCommandWarning and leave the current step in place.
		switch( param ) {
		case "m1":	// 地球ビュワーへ行く
			m_current = new TutorialMap1_1( this );
			break;
		case "m2":	// クエスト選択待ち
			m_current = new TutorialMap1_2( this );
			break;
		case "m3":	// スタミナ説明
			m_current = new TutorialMap1_3( this );
			break;
		case "m4":	// 続けるを押させる
			m_current = new TutorialMap1_4( this );
			break;
		case "m5":	// クエストダイアログ離脱待ち
			m_current = new TutorialMap1_5( this );
			break;
		case "m6":	// スタート地点を教える
			m_current = new TutorialMap1_6( this );
			break;
		case "m7":	// 出撃ボタンを教える
			m_current = new TutorialMap1_7( this );
			break;
		default:
			TutorialCommandWarning( param );
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// Returns true once for each finished step and then drops that step, so later calls report
		// false until the next command sets a new one.
		if( m_current == null ) {
			return false;
		}
		
		bool done = m_current.IsTutorialCommandDone();
		if( done ) {
			m_current = null;
		}
		return done;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		// The step runs before base.Update, which advances the drama-load procedure.
		if( m_current != null ) {
			m_current.Update();
		}
		
		base.Update();
	}

	/// <summary>
	/// ダミー通信
	/// </summary>
	public override bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
	{
		// Delegates to the active step; with no step active, no request is handled.
		if( m_current != null ) {
			return m_current.DummyCommunication( type, callback );
		}
		
		return false;
	}
}

/// <summary>
/// Phase 9 runs after the return from the cleared quest 102 battle. It covers the item dialog, the
/// OK button of the ship-got window, and the map's sim button.
/// </summary>
public class TutorialMap2 : TutorialPhaseSequenceBase
{
	// 基底クラス
	private abstract class TutorialMapBase
	{
		/// <summary>
		/// Same as the step base in TutorialMap1, except that Update is virtual here.
		/// </summary>
		protected bool m_done = false;
		protected TutorialMap2 m_tutorial = null;
		protected Procedure m_proc = new Procedure();
		
		protected TutorialMapBase( TutorialMap2 tutorial ) {
			m_tutorial = tutorial;
		}
		
		/// <summary>
		/// チュートリアルコマンドが終わったかどうか
		/// </summary>
		public bool IsTutorialCommandDone() {
			return m_done;
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public virtual void Update() {
			m_proc.Execute();
		}
		
		/// <summary>
		/// ダミー通信
		/// </summary>
		public virtual bool DummyCommunication ( System.Type type, System.Action<bool, ServerWebResponse> callback ) {
			return false;
		}
	}

	// ちゅーとりある11	アイテム取得ダイアログ離脱待ち6-2
	private class TutorialMap2_1 : TutorialMapBase
	{
		public TutorialMap2_1( TutorialMap2 tutorial ) : base( tutorial )
		{
			// Opens the item detail dialog at once. The step then polls for the ship-got window
			// and ends when that window reports it has opened, not when the item dialog closes.
			m_tutorial.m_map_main.m_map_func.ItemDetailDialog(ItemGotClosed, false);
			m_proc.Func = WaitShipGotWindow;
		}

		private void WaitShipGotWindow()
		{
			if (MapShipGotWindow.Instance != null)
			{
				// The delegate sets m_done from the window's open notification; Func is cleared so
				// the delegate is registered only once.
				MapShipGotWindow.SetOpenedDelegate(() =>
				{
					m_done = true;
				});
				m_proc.Func = null;
			}
		}

		private void ItemGotClosed( WindowResponse.Reply rep )
		{
		}
	}


	// ちゅーとりある12	OKボタン説明
	private class TutorialMap2_1_2 : TutorialMapBase
	{
		public TutorialMap2_1_2(TutorialMap2 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// Setup happens in the constructor, so the ship-got window must already exist; the m8
			// step waits for exactly that.
			GameObject obj = MapShipGotWindow.GetOkButton();
			UIButton button = obj.GetComponent<UIButton>();
			UISprite sprite = button.tweenTarget.GetComponent<UISprite>();

			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Bottom, new Vector3(0.0f, 0.0f, 0.0f));
			// The focus is twice the OK sprite's width and height; WaitTapDialog handles a tap
			// inside it.
			m_tutorial.m_focus.SetTarget(obj, sprite.width * 2, sprite.height * 2, Vector3.zero, WaitTapDialog);
		}

		private void WaitTapDialog(GameObject go)
		{
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);

			// Touch stays locked from this tap until MapMain's procedure goes idle, so no other
			// input reaches the map while it reacts to the accepted dialog.
			UIManager.LockTouch();
			MapShipGotWindow.Instance.Close();
			m_tutorial.m_map_main.m_map_func.ItemGotDialogClosed( WindowResponse.Reply.Accept );
			m_proc.FuncExec = CheckCourseOpened;
		}

		//航路開いてる演出を待ち
		private void CheckCourseOpened()
		{
			// Polled each frame; touch is unlocked in the same frame the step is marked done.
			if (!m_tutorial.m_map_main.IsProcExec())
			{
				m_done = true;
				UIManager.UnlockTouch();
			}
		}
	}


	// ちゅーとりある13	編隊決定ボタン指させる
	private class TutorialMap2_2 : TutorialMapBase
	{
		public TutorialMap2_2(TutorialMap2 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			m_proc.Func = SetSimButton;
		}

		private void SetSimButton()
		{
			GameObject sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite sprite = sim_button.GetComponent<UISprite>();
			Bounds zero_bounds = sprite.CalculateBounds();
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, new Vector3(0.0f, 0.0f, 0.0f));
			// The focus is the sim button sprite's bounds times two, truncated to int, and the
			// arrow points at it from the top.
			m_tutorial.m_focus.SetTarget(sim_button, (int)(zero_bounds.size.x * 2.0f), (int)(zero_bounds.size.y * 2.0f), Vector3.zero, WaitTapSim);
			m_proc.Func = null;
		}

		private void WaitTapSim(GameObject go)
		{
			// The tap is not forwarded to the sim button; the step only removes the markers and
			// finishes.
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	

	private TutorialMapBase m_current;
	public MapMain m_map_main;
	public FocusCircle m_focus;
	public PointingArrow m_arrow;

	protected override string DramaFilePath
	{
		get { return "Tutorial/intro/tutorial_01_b"; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Intro; }
	}
	public override int PhaseNumber
	{
		get { return 9; }
	}
	
	public override void Begin(System.Action callbackDone)
	{
		// Prepares state as if quest 102 had just been cleared. It sets the last quest, parses the
		// bundled RTS2_END response synchronously, and stores its result as the battle result. It
		// then sets the return and cleared flags, and only after that does base.Begin start the
		// drama load.
		QuestUtil.SetLastQuest(102);
		// サーバから呼ばれるレスポンス
		{
			GameEndQuestBattleResponse response = new GameEndQuestBattleResponse();
			TextAsset text = Resources.Load( "TutorialData/RTS2_END" ) as TextAsset;
			ServerSimpleJSON json = new ServerSimpleJSON( text.text, true );
			var serect = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse( (Dictionary<string, object>)json.parse(), response );
			while( serect.MoveNext() ) {
			}
			GameWork.s_btl_result_data.result_data = response.result;
		}

		GameWork.s_map_start_data.m_is_battle_return = true;
		GameWork.s_map_start_data.m_is_battle_cleared = true;
		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		m_map_main = SingletonBase<MapMain>.Instance;
		
		base.OnDramaLoadDone();
	}
	
	protected override void OnTutorialCommand(string param)
	{
		switch( param ) {
		case "m8":
			m_current = new TutorialMap2_1( this );
			break;
		case "m8_2":	// 12	OKボタン説明
			m_current = new TutorialMap2_1_2( this );
			break;
		case "m9":	// 13	編隊決定ボタン指させる
			m_current = new TutorialMap2_2( this );
			break;
		default:
			TutorialCommandWarning( param );
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		if( m_current == null ) {
			return false;
		}
		
		bool done = m_current.IsTutorialCommandDone();
		if( done ) {
			m_current = null;
		}
		return done;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		if( m_current != null ) {
			m_current.Update();
		}
		
		base.Update();
	}

	/// <summary>
	/// ダミー通信
	/// </summary>
	public override bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
	{
		if( m_current != null ) {
			return m_current.DummyCommunication( type, callback );
		}
		
		return false;
	}
}
