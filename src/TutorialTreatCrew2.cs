/*
 * Continues the crew-treatment tutorial from TreatCrew1. Begin locks the crew settings buttons if
 * that window is open. Command "s103" unlocks them and, if the window is closed, opens the hero
 * list, picks a hero with an upgradable crew and opens its crew slot. Then, or straight away if
 * the window was already open, it guides taps on the crew icon, the reinforce button and OK. The
 * steps chain through m_proc, with 0.5 second timers between UI actions and only the final tap
 * setting m_done.
 */
using UnityEngine;
using Drama;
using static HeroList;

/// <summary>
/// 武将治療チュートリアル
/// </summary>
public class TutorialTreatCrew2 : TutorialPhaseSequenceBase
{
	/// <summary> シーンオブジェクト </summary>
	private SimMain m_sim_main;

	/// <summary> フォーカス </summary>
	private FocusCircle m_circle;

	/// <summary> 矢印 </summary>
	private PointingArrow m_arrow;

	private bool m_done;

	private Procedure m_proc = new Procedure();

	/// <summary> 制御用タイマー </summary>
	private TimeCounter timer;

	/// <summary>
	/// ドラマパス
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_01_b"; }
	}

	/// <summary>
	/// フェーズ番号を取得
	/// </summary>
	public override int PhaseNumber
	{
		get { return 37; }
	}

	/// <summary>
	/// チュートリアル種別を取得
	/// </summary>
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	/// <summary>
	/// チュートリアル開始
	/// </summary>
	public override void Begin(System.Action callbackDone)
	{
		// 育成画面の操作をさせない
		if (CrewSettingWindow.Instance != null)
		{
			// Locks the window before the base sequence starts.
			CrewSettingWindow.Instance.TutorialSealedButtons();
		}

		base.Begin(callbackDone);
	}

	/// <summary>
	/// コマンド実行
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		m_done = false;
		switch (param)
		{
			case "s103": m_proc.Func = () => { Check_crew_set(); }; break;

			default: TutorialCommandWarning(param); break;
		}
	}

	/// <summary>
	/// チュートリアル命令終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		return m_done;
	}

	/// <summary>
	/// 定期更新
	/// </summary>
	public override void Update()
	{
		base.Update();

		m_proc.Execute();
	}

	private void Check_crew_set()
	{
		// 武将育成画面の操作禁止解除
		if (CrewSettingWindow.Instance != null)
		{
			// Unlocks the buttons sealed in Begin before guiding taps.
			CrewSettingWindow.Instance.TutorialReleaseButtons();
		}

		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();

		// With the crew window closed, it has to be reached through the hero list first.
		if (CrewSettingWindow.Instance == null)
		{
			m_proc.FuncExec = () => { Open_hero_list(); };
		}
		else
		{
			m_proc.FuncExec = () => { Init_tap_crew(); };
		}

		return;
	}

	private void Open_hero_list()
	{
		HeroListWindowNew view = m_sim_main.GetSimUI.m_hero_list_new;
		// If the list is already open the timer is still started here, so Wait_hero_list always
		// has a timer to check.
		if (view.m_full_window.gameObject.activeSelf)
		{
			timer = new TimeCounter(0.5f);
		}
		else
		{
			// 武将リスト開く
			SimIcon icon = m_sim_main.GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);
			// Opens the hero list by sending OnClick to its sim icon.
			icon.gameObject.SendMessage("OnClick");

			timer = new TimeCounter(0.5f);
		}
		m_proc.FuncExec = () => { Wait_hero_list(); };
	}

	private void Wait_hero_list()
	{
		if (!timer.IsReached)
		{
			return;
		}

		HeroListWindowNew view = m_sim_main.GetSimUI.m_hero_list_new;

		// Waits until the list has a selection.
		if (view.UseHeroList.SelectOpt.m_selected_heros.Count == 0)
		{
			return;
		}

		timer = new TimeCounter(0.5f);
		m_proc.FuncExec = () => { Select_hero(); };
	}

	private void Select_hero()
	{
		if (!timer.IsReached)
		{
			return;
		}

		HeroListIcon target = null;
		var heros = m_sim_main.GetSimUI.m_hero_list_new.UseHeroList.SelectOpt.m_heros;
		// The inner break leaves only the crew loop, so the last qualifying hero wins: if heroes A
		// and B both have a crew below the level limit, target ends as B.
		foreach (HeroListIcon h in heros)
		{
			SvSoldierTeamObj S = UserDataManager.Soldiers[h.UserData.user_hero_id];
			if (S == null) continue;
			if (S.crew_list == null) continue;
			if (S.crew_list.Length <= 0) continue;
			foreach (SvUserCrewData c in S.crew_list)
			{
				if (c.level >= CrewUtil.GetCrewMaxLevel(1)) continue;

				// ここに到達＝条件を満たす武将
				target = h;
				break;
			}
		}

		// Clicks the chosen hero only when it is not already selected.
		if (!m_sim_main.GetSimUI.m_hero_list_new.UseHeroList.SelectOpt.m_selected_heros.Contains(target))
		{
			target.eventClicked.Invoke(target);
		}


		m_proc.FuncExec = () => { Open_crew_set(); };
	}

	private void Open_crew_set()
	{
		// 育成したい武将枠
		GameObject go = m_sim_main
							.GetSimUI
							.m_hero_list_new
							.HeroInfo
							.Attachment
							.CrewSlot
							.gameObject;
		// Opens crew settings through the slot's onClick; Wait_crew_set then needs 0.5 seconds and
		// an existing window.
		UIEventListener.Get(go).onClick(go);

		timer = new TimeCounter(0.5f);
		m_proc.FuncExec = () => { Wait_crew_set(); };
	}

	private void Wait_crew_set()
	{
		if (!timer.IsReached)
		{
			return;
		}

		if (CrewSettingWindow.Instance == null)
		{
			return;
		}

		m_proc.FuncExec = () => { Init_tap_crew(); };
	}

	private void Init_tap_crew()
	{
		// 育成したい武将枠
		CrewIcon icon = CrewSettingWindow.Instance.HeroPart.GetTutorialUpgradableCrewIcon();

		GameObject go = icon.gameObject;
		UISprite sprite = icon.GetButtonSprite();

		m_circle = FocusCircle.Create();

		m_arrow = PointingArrow.Create();
		// Here the arrow targets the icon object itself, not its sprite.
		m_arrow.SetTarget(go, Vector3.zero);

		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Comp_tap_crew);

		m_proc.Func = null;
	}

	private void Comp_tap_crew(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		m_proc.FuncExec = () => { Init_tap_reinforce(); };
	}

	private void Init_tap_reinforce()
	{
		GameObject go = CrewSettingWindow.Instance.HeroPart.GetTutorialReinforceButton();
		var sprite = go.GetComponentInChildren<UISprite>();

		m_arrow.SetTarget(go, Vector3.zero);

		// The focus is twice the sprite's size, placed on the reinforce button.
		m_circle.SetTarget(go, (int)(sprite.width * 2), sprite.height * 2, Vector3.zero,
							Comp_tap_reinforce);

		m_proc.Func = null;
	}

	private void Comp_tap_reinforce(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		m_proc.FuncExec = () => { Init_tap_ok(); };
	}

	private void Init_tap_ok()
	{
		GameObject go = CrewSettingWindow.Instance.Dialog.GetTutorialReinforceOkBtn();
		var sprite = go.GetComponentInChildren<UISprite>();

		m_arrow.SetTarget(go, Vector3.zero);

		m_circle.SetTarget(go, (int)(sprite.width * 2), sprite.height * 2, Vector3.zero,
							Comp_tap_ok);

		m_proc.Func = null;
	}

	private void Comp_tap_ok(GameObject go)
	{
		// The final tap removes the overlay and ends command "s103".
		UIEventListener.Get(go).onClick(go);

		GameObject.Destroy(m_circle.gameObject);
		GameObject.Destroy(m_arrow.gameObject);

		m_done = true;
	}
}
