/*
 * Walks the player from the sim build button to the gold resource ship in the opened tab menu, and
 * then to the fleet upgrade button. The drama script's command "m112" creates a step object.
 * Update forwards each frame to that step's Procedure, and each player tap swaps in the
 * Procedure's next function. IsTutorialCommandDone polls the step's m_done flag and drops the step
 * once it is set. The focus circle, arrow and timer sit on the outer tutorial so the nested step
 * can hide and reuse them across its stages, and End queues the follow-up SIM_ResourceShip2
 * tutorial.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m112_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSimResourceShip : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Step that is running now. It is null between commands, and while it is null
    /// IsTutorialCommandDone reports false.
    /// </summary>
    TutorialSimResourceShip1Base	m_current = null;
	MapMain							m_map_main;
	SimMain							m_sim_main;
	FocusCircle						m_focus;
	PointingArrow					m_arrow;
	/// <summary>
	/// Delay shared by the step's wait stages. A tap callback sets it before WaitTabAnim or
	/// WaitCameraMove reads IsReached.
	/// </summary>
	Drama.TimeCounter m_timer;

	public TutorialSimResourceShip()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/map_22_sim_a";}}
	public override int PhaseNumber{get{return 34;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
	/// <summary>
	/// Only "m112" is handled here. Any other parameter leaves m_current as it was and raises no
	/// warning.
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		switch(param){
		case "m112":  // 施設レベルアップ
			// Fetched before the step is built, because every stage reaches the sim UI through
			// m_tutorial.m_sim_main.
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialSimResourceShip1_1(this);
			break;
		}
	}
	
	/// <summary>
	/// Reports true once per finished step. Clearing m_current on success makes later polls return
	/// false until the next command creates a new step.
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if (null == m_current){
			return(false);
		}
		
		bool result = m_current.IsTutorialCommandDone();
		if ( true == result ){
			m_current = null;
		}
		return(result);
	}

	public override void Update()
	{
		if (null != m_current){
		    m_current.Update();
		}
		base.Update();
	}

	public override void End()
	{
		base.End();
		// The request comes after base.End, so the second resource-ship tutorial is queued only as
		// this phase finishes.
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[]{ TutorialIngameDef.SIM_ResourceShip2 });
	}


	/// <summary>
	/// Shape shared by the steps: Update runs m_proc, whose Func each stage replaces, and m_done is
	/// the only completion signal read by the outer tutorial.
	/// </summary>
	abstract class TutorialSimResourceShip1Base
	{
		#region Public API

		public bool IsTutorialCommandDone()
		{
			return(m_done);
		}

		public void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication(System.Type type, Action<bool, ServerWebResponse> callback)
		{
			return(false);    // 何もしない
		}

		#endregion


		protected bool			m_done = false;
		protected TutorialSimResourceShip			m_tutorial;
		
		
		protected Procedure		m_proc = new Procedure();
		
		protected TutorialSimResourceShip1Base(TutorialSimResourceShip tutorial)
		{
			m_tutorial = tutorial;
		}
	}

	class TutorialSimResourceShip1_1 : TutorialSimResourceShip1Base
	{
		public TutorialSimResourceShip1_1(TutorialSimResourceShip tutorial) : base(tutorial)
		{
			// Stage order is TapBuild, WaitTabAnim, TapGoldShip, WaitCameraMove, TapConfirm. Each
			// setup stage clears Func after placing the highlight, so only a tap callback assigns
			// the next stage.
			m_proc.Func = TapBuild;
		}

		/// <summary>
		/// Creates the focus circle and arrow only when missing, so a later stage keeps the objects
		/// an earlier stage hid instead of making duplicates.
		/// </summary>
		void CreateTutorial()
		{
			if (m_tutorial.m_focus == null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
			}
			if (m_tutorial.m_arrow == null)
			{
				m_tutorial.m_arrow = PointingArrow.Create();
			}
		}

		void TapBuild()
		{
			// 船造メニューが表示されていたら次へ
			if (SelectTabMenu.s_select_tab_menu != null)
			{
				m_proc.Func = TapGoldShip;
			}
			else
			{
				CreateTutorial();

				// Used only when the menu is closed: the build button is the first highlight
				// target.
				GameObject go = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
				UISprite sprite = go.GetComponentInChildren<UISprite>();

				Bounds bound = sprite.CalculateBounds();

				Action<GameObject> cb = (GameObject obj) =>
				{
					// The 0.5 second delay starts at the moment of the tap. WaitTabAnim holds the
					// next stage until it elapses.
					m_tutorial.m_timer = new Drama.TimeCounter(0.5f, true);
					// The tap caught by the focus circle is passed on to the real button's click
					// handler, so the menu opens as if tapped directly.
					UIEventListener.Get(go).onClick(go);
					m_tutorial.m_arrow.gameObject.SetActive(false);
					m_tutorial.m_focus.gameObject.SetActive(false);
					m_proc.Func = WaitTabAnim;
					// Touch stays locked while the tab animation plays. WaitTabAnim unlocks it
					// once it moves on to TapGoldShip.
					UIManager.LockTouch();
				};

				m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
				// The focus size is twice the sprite bounds, truncated to int. For example, bounds
				// of 100x40 give a circle of 200x80.
				m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, cb);

				m_proc.Func = null;
			}
		}

		void WaitTabAnim()
		{
			// TweenScale中はTimeScaleを弄らなくても再生速度が遅くなっているので遷移を遅らせる
			if (!m_tutorial.m_timer.IsReached)
			{
				return;
			}
			m_proc.FuncExec = TapGoldShip;
			UIManager.UnlockTouch();
		}

		void TapGoldShip()
		{
			CreateTutorial();

			// Stage setup assumes the tab menu exists, because GetGoldShipButton reads
			// SelectTabMenu.s_select_tab_menu.
			GameObject go = GetGoldShipButton();
			UISprite sprite = go.GetComponentInChildren<UISprite>();

			Bounds bound = sprite.CalculateBounds();

			Action<GameObject> cb = (GameObject obj) =>
			{
				UIManager.LockTouch();
				// A shorter 0.2 second delay lets the camera move that follows the click settle
				// before TapConfirm.
				m_tutorial.m_timer = new Drama.TimeCounter(0.2f, true);
				UIEventListener listner = go.GetComponentInChildren<UIEventListener>();
				listner.onClick(go);
				m_tutorial.m_arrow.gameObject.SetActive(false);
				m_tutorial.m_focus.gameObject.SetActive(false);
				m_proc.Func = WaitCameraMove;
			};

			// The build-button callback hid both objects, so they are shown again before being
			// retargeted.
			m_tutorial.m_arrow.gameObject.SetActive(true);
			m_tutorial.m_focus.gameObject.SetActive(true);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// Here the factor is 2.5 rather than 2. For example, bounds of 80x80 give a 200x200
			// circle.
			m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2.5f), (int)(bound.size.y * 2.5f),Vector3.zero, cb);

			m_proc.Func = null;
		}

		/// <summary>
		/// Walks the tab list items in order and skips any whose personal_id is not in
		/// UserDataManager.Ships. It returns the icon of the first owned ship whose table data type
		/// is RESOURCE_GOLD, or null when none matches.
		/// </summary>
		GameObject GetGoldShipButton()
		{
			var items = SelectTabMenu.s_select_tab_menu.m_list.m_items.ToArray();
			foreach (var i in items)
			{
				if (UserDataManager.Ships.ContainsKey(i.ItemData.personal_id))
				{
					SvShipAllData info = UserDataManager.Ships[i.ItemData.personal_id];
					var ship = DataTableManager.GetData<ClShipData>(info.ship_id);

					if(ship.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD)
					{
						return i.icon.gameObject;
					}
				}
			}
			return null;
		}

		void WaitCameraMove()
		{
			// TweenPosition中はTimeScaleを弄らなくても再生速度が遅くなっているので遷移を遅らせる
			if (!m_tutorial.m_timer.IsReached)
			{
				return;
			}
			// Runs once the 0.2 second timer set by the gold-ship tap has elapsed.
			m_proc.FuncExec = TapConfirm;
		}

		void TapConfirm()
		{
			// Releases the touch lock taken in the gold-ship tap callback.
			UIManager.UnlockTouch();
			var upgradeButton = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button;
			GameObject go = upgradeButton.gameObject;
			UISprite sprite = go.GetComponentInChildren<UISprite>();

			Bounds bound = sprite.CalculateBounds();

			Action<GameObject> cb = (GameObject obj) =>
			{
				UIEventListener.Get(go).onClick(go);
				// The last tap destroys both highlight objects and sets m_done. The outer
				// IsTutorialCommandDone then reports the command finished.
				UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
				UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
				m_done = true;
			};

			// Reuses the hidden objects when they still exist and only creates new ones when a
			// field is null.
			if (m_tutorial.m_arrow == null)
			{
				m_tutorial.m_arrow = PointingArrow.Create();
			}
			else
			{
				m_tutorial.m_arrow.gameObject.SetActive(true);
			}
			if (m_tutorial.m_focus == null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
			}
			else
			{
				m_tutorial.m_focus.gameObject.SetActive(true);
			}
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_tutorial.m_focus.SetTarget(go, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, cb);

			m_proc.Func = null;
		}
	}
}
