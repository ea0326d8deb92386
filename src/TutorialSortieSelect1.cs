/*
 * Guides the player through the sortie selection window: first a middle-line ship icon, then a
 * hero of a listed color, then the battle start button. Commands "m100", "m101" and "m103" each
 * create a step object, and any other command raises a warning. Update runs the step's Procedure,
 * and IsTutorialCommandDone polls its m_done flag and clears the step once it is set. Each step
 * creates its own focus circle and arrow on the outer tutorial, and the step's tap handler
 * forwards the tap and then destroys them.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//		m012_Tutorial1
///////////////////////////////////////////////////////////////////////////////
public class TutorialSortieSelect1 : TutorialPhaseSequenceBase
{
    /// <summary>
    /// Step that is running now. It is null between commands, in which case IsTutorialCommandDone
    /// returns false.
    /// </summary>
    TutorialSortieSelectBase			m_current = null;
	MapMain							m_map_main;
	SimMain							m_sim_main;
	FocusCircle						m_focus;
	PointingArrow					m_arrow;

	public TutorialSortieSelect1()
	{}

	protected override string DramaFilePath {get{ return "Tutorial/ingame/map_01";}}
	public override int PhaseNumber{get{return 16;}}
	public override TutorialType TutorialType{get{return TutorialType.Ingame;}}	// tutorialTypeなのでIngame
	
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	
	protected override void OnTutorialCommand(string param)
	{
		switch(param){
		case "m100":
		{
			m_current = new TutorialSortieSelect1_1(this);
		}
			break;
		case "m101":
		{
			m_current = new TutorialSortieSelect1_2(this);
		}
			break;
		case "m103":
		{
			m_current = new TutorialSortieSelect1_3(this);
		}
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	
	/// <summary>
	/// Returns true once for each finished step, then clears it so polls return false until the
	/// next command.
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

	abstract class TutorialSortieSelectBase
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
		protected TutorialSortieSelect1			m_tutorial;
		
		
		protected Procedure		m_proc = new Procedure();
		
		protected TutorialSortieSelectBase(TutorialSortieSelect1 tutorial)
		{
			m_tutorial = tutorial;
		}
	}

	// ショートチュートリアル
	class TutorialSortieSelect1_1 : TutorialSortieSelectBase
	{
		/// <summary>
		/// All setup happens in the constructor. The step finishes only when WaitTapShip receives
		/// the tap.
		/// </summary>
		public TutorialSortieSelect1_1(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// Targets the first pooled icon whose ship table data has sortie line type MIDDLE and
			// stops the search there.
			var icons = SortieSelect.m_window.GetPoolShipIcon();
			foreach (var icon in icons)
			{
				var ship = DataTableManager.GetData<ClShipData>(icon.m_sv_ship_all_data.ship_id);
				if (ship.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE)
				{
					GameObject go = icon.gameObject;

					Transform trans = go.transform;
					
					UIGrid grid = trans.parent.GetComponent<UIGrid>();
					
					// Scrolls the list to the icon's cell index, which is its x position divided
					// by the grid cell width and truncated. For example, x 450 with a cell width
					// of 150 gives 3.
					SortieSelect.m_window.SetShipScrollPosition((int)(trans.localPosition.x/grid.cellWidth));

					UISprite sprite = icon.GetButtonSprite();

					m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, new Vector3(0,0, 0));
					// The circle is twice the sprite's width and height, and the tap is routed to
					// WaitTapShip.
					m_tutorial.m_focus.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero, WaitTapShip);
					break;
				}
			}
		}

		void WaitTapShip(GameObject go)
		{
			// Passes the tap on to the icon's own listener, then removes the highlight and
			// completes the step.
			go.GetComponent<IconBase>().m_touch_listenter.onClick(go);	// the icon listens on its button
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	class TutorialSortieSelect1_2 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect1_2(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			// The search runs from the first Update instead of the constructor.
			m_proc.Func = WaitSortDone;
		}

		void WaitSortDone()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// ゴールド持ってたらゴールドするか～
			var heros = SortieSelect.m_window.GetPoolHero();
			SvUserHeroData gold_hero = null;
			foreach (var hero in heros)
			{
				// Picks the first pooled hero whose base data color is 3 or 5.
				if (BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 3 || BaseDataManager.GetBaseData().heroList[hero.hero_id].color == 5)
				{
					gold_hero = hero;
					break;
				}
			}

			// gold_hero is still null when no hero matched, and GetHeroIcon receives it as is.
			var hero_icon = SortieSelect.m_window.GetHeroIcon(gold_hero);
			// With no matching gunner, nothing is focused and the step finishes at once.
			if (hero_icon != null)
			{
				GameObject go_hero = hero_icon.gameObject;
				
				UISprite hero_sprite = hero_icon.GetButtonSprite();
				
				m_tutorial.m_arrow.SetTarget(hero_sprite, UIAnchor.Side.Top, new Vector3(0, 0, 0));
				// The hero tap is routed to WaitTapHero, which forwards it and finishes the step.
				m_tutorial.m_focus.SetTarget(go_hero, hero_sprite.width * 2, hero_sprite.height * 2, Vector3.zero, WaitTapHero);
			}
			else
			{
				Debug.LogError("砲手を持っていない");
				UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
				UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
				m_done = true;
			}

			// Cleared in both branches, so the search runs only once per step.
			m_proc.Func = null;
		}

		void WaitTapHero(GameObject go)
		{
			go.GetComponent<IconBase>().m_touch_listenter.onClick(go);	// the icon listens on its button
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	class TutorialSortieSelect1_3 : TutorialSortieSelectBase
	{
		public TutorialSortieSelect1_3(TutorialSortieSelect1 tutorial) : base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			// The start-button setup is deferred to the first Update.
			m_proc.Func = SetBattleStart;
		}
		
		void SetBattleStart()
		{
			// The sprite comes from the start button's tween target, and its bounds size the
			// circle at twice their size.
			var button = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();

		    var bound = button.CalculateBounds();

			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(bound.size.x * 2), (int)(bound.size.y * 2), Vector3.zero, WaitTapBattleStart);
			// Unlike the other steps, the arrow sits on the button's left side.
			m_tutorial.m_arrow.SetTarget(button, UIAnchor.Side.Left, new Vector3(0, 0, 0));

			m_proc.Func = null;
		}

		void WaitTapBattleStart(GameObject go)
		{
			// Forwards the tap to the start button's handler before marking the step done and
			// removing the highlight.
			SortieSelect.m_window.m_start_button.onClick(go);
			m_done = true;
			UnityEngine.Object.Destroy(m_tutorial.m_arrow.gameObject);
			UnityEngine.Object.Destroy(m_tutorial.m_focus.gameObject);
		}
	}
}
