/*
 * Runs the first crew-treatment tutorial. It moves the camera to the type-3 building and the hero
 * list icon, waits for the icon tap and a hero selection, then guides taps on the crew slot and,
 * in the crew settings window, the empty slot, the crew icon, the set button and OK. Each command
 * installs a step in m_proc. Waiting steps return early and run again, and tap handlers forward
 * the click to the real control before installing the next step. The overlay created in
 * Init_tap_empty_slot is moved by the later steps and destroyed only in Comp_tap_ok. When the
 * tutorial ends, End requests SIM_TreatCrew2 to follow.
 */
using UnityEngine;
using Drama;

/// <summary>
/// 武将治療チュートリアル
/// </summary>
public class TutorialTreatCrew1 : TutorialPhaseSequenceBase
{
	/// <summary> シーンオブジェクト </summary>
	private SimMain m_sim_main;

	/// <summary> フォーカス </summary>
	private FocusCircle m_circle;

	/// <summary> 矢印 </summary>
	private PointingArrow m_arrow;

	/// <summary>
	/// Cleared for each command and set by the step that completes it; IsTutorialCommandDone
	/// returns it.
	/// </summary>
	private bool m_done;

	private Procedure m_proc = new Procedure();

	/// <summary> 制御用タイマー </summary>
	private TimeCounter timer;

	/// <summary>
	/// ドラマパス
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_01_a"; }
	}

	/// <summary>
	/// フェーズ番号を取得
	/// </summary>
	public override int PhaseNumber
	{
		get { return 5; }
	}

	/// <summary>
	/// チュートリアル種別を取得
	/// </summary>
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	/// <summary>
	/// コマンド実行
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// Each command starts out not done until a step sets m_done.
		m_done = false;
		switch (param)
		{
			case "focus": 
				{
					timer = new TimeCounter(0.2f);
					// Init_focus waits for this 0.2 second timer before it moves the camera.
					m_proc.FuncExec = () => { Init_focus(); }; break;
				}

			case "s100": m_proc.FuncExec = () => { Init_tap_inn(); }; break;

			// Runs immediately rather than through m_proc. It completes only after the hero is
			// chosen and the crew slot is tapped in Complete_tap_crew_slot.
			case "s101": Init_tap_hero(); break;

			case "s102": m_proc.FuncExec = () => { Init_tap_empty_slot(); }; break;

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

	/// <summary>
	/// チュートリアル終了
	/// </summary>
	public override void End()
	{
		base.End();
		// Queues the follow-up tutorial after the base cleanup.
		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_TreatCrew2);
	}

	private void Init_focus()
	{
		if (!timer.IsReached)
		{
			return;
		}

		GameObject sim = SceneManager.GetSceneObject("sim");
		if (sim == null)
		{
			return;
		}
		
		m_sim_main = SceneManager.GetSceneObject("sim").GetComponent<SimMain>();

		// 建物検索
		SimBuilding building = null;
		foreach (SimBuilding sb in SimBuildingManager.m_sim_building)
		{
			// Takes the first building whose type is 3; with none yet, returns and is tried again.
			if (sb.m_sim_building_type != 3) continue;
			building = sb; break;
		}
		if (building == null)
		{
			return;
		}

		// フォーカス
		GameCamera cam = m_sim_main.GetCamera;

		Vector3 pos
			= building.transform.position
			+ -cam.transform.forward * cam.m_camera_distanse * 2.0f;

		cam.MoveHorizontal(pos, cam.transform.rotation, cam.m_camera.orthographicSize, 1.0f, UITweener.Method.EaseOut);

		// 武将リストのシムアイコン
		SimIcon icon = m_sim_main.GetIconManager.GetIcon(SIM_ICON_TYPE.HERO_LIST);

		m_circle = FocusCircle.Create();
		m_circle.SetTarget_3D(icon.gameObject, 200, 200, Vector3.up * 15.0f, 100, 100, null);
		// A tap during the focus delay does nothing; the real handler is set by the "s100" command.
		m_circle.eventTouched = (go) => { };

		timer = new TimeCounter(1.0f);
		// Waits 1.0 second, the length of the camera move, before Update_focus ends the command.
		m_proc.FuncExec = () => { Update_focus(); };
	}

	private void Update_focus()
	{
		if (!timer.IsReached)
		{
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}

	private void Init_tap_inn()
	{
		// 宿屋タップ
		m_circle.eventTouched = (go) =>
		{
			OnTapSimIcon(go);
		};

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);

		m_proc.Func = null;
	}

	private void OnTapSimIcon(GameObject go)
	{
		MonoBehaviour.Destroy(m_circle.gameObject);
		MonoBehaviour.Destroy(m_arrow.gameObject);

		go.SendMessage("OnClick");

		// Ends the command once Wait_list sees at least one hero selected.
		m_proc.FuncExec = () => { Wait_list(); };
	}

	private void Wait_list()
	{
		HeroListWindowNew view = m_sim_main.GetSimUI.m_hero_list_new;
		// Keeps polling while nothing is selected.
		if (view.UseHeroList.SelectOpt.m_selected_heros.Count == 0)
		{
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}

	private void Init_tap_hero()
	{
		// Clears any pending step; this command is driven by the selection callback instead.
		m_proc.FuncExec = null;

		HeroListWindowNew view = m_sim_main.GetSimUI.m_hero_list_new;

		// 閉じるボタン押せないようにする
		UIButton close_button = view.m_full_window.m_close_button.GetComponent<UIButton>();
		// This and the next three lines disable close, picture book, sell and the main image while
		// the hero is being chosen.
		close_button.isEnabled = false;

		// 図鑑ボタン押せないようにする
		UIButton picture_button = view.HeroInfo.Param.PictureBookButton.GetComponent<UIButton>();
		picture_button.isEnabled = false;

		// 売却ボタン押せないようにする
		UIButton sell_button = view.HeroInfo.Param.SellButton.GetComponent<UIButton>();
		sell_button.isEnabled = false;

		// 武将のメイン画像押せないようにする
		UIButton main_tex_button = view.HeroInfo.Param.m_chara_tex_button.gameObject.GetComponent<UIButton>();
		main_tex_button.isEnabled = false;

		// ハイライト表示
		view.UseHeroList.SelectFrame.SetActive(true);

		// When a hero is selected, the callback re-enables those four buttons, hides the highlight
		// and schedules the crew slot step. It then clears itself so it runs once.
		view.m_hero_selected_callback = () =>
		{
			// 押せるようにする
			close_button.isEnabled = true;
			picture_button.isEnabled = true;
			sell_button.isEnabled = true;
			main_tex_button.isEnabled = true;

			// ハイライト消す
			view.UseHeroList.SelectFrame.SetActive(false); ;

			m_proc.FuncExec = () => { Init_tap_crew_slot(); };
			view.m_hero_selected_callback = null;
		};
	}

	private void Init_tap_crew_slot()
	{
		HeroListWindowNew view = m_sim_main.GetSimUI.m_hero_list_new;
		GameObject go = view.HeroInfo.Attachment.CrewSlot.gameObject;

		BoxCollider box = go.GetComponent<BoxCollider>();

		// フォーカス
		m_circle = FocusCircle.Create();

		// 矢印
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(go, Vector3.zero);

		// 武将枠
		m_circle.SetTarget(go, (int)(box.size.x * 2.5f), (int)(box.size.y * 2.5f), Vector3.zero,
							Complete_tap_crew_slot);

		m_proc.Func = null;
	}

	private void Complete_tap_crew_slot(GameObject go)
	{
		// Calls the slot's onClick directly, removes the overlay, and ends command "s101".
		UIEventListener.Get(go).onClick(go);
		MonoBehaviour.Destroy(m_circle.gameObject);
		MonoBehaviour.Destroy(m_arrow.gameObject);

		m_done = true;
	}

	private void Init_tap_empty_slot()
	{
		// Returns until the crew settings window exists.
		if (CrewSettingWindow.Instance == null)
		{
			return;
		}

		CrewIcon icon = CrewSettingWindow.Instance.HeroPart.GetTutorialEmptyCrewIcon();

		GameObject go = icon.gameObject;
		UISprite sprite = icon.GetButtonSprite();

		// フォーカス
		m_circle = FocusCircle.Create();

		// 矢印
		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Center, Vector3.zero);

		// 枠
		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Complete_tap_empty_slot);

		m_proc.Func = null;
	}
	
	private void Complete_tap_empty_slot(GameObject go)
	{
		// Forwards the click and plays the select sound; the overlay stays so the next step can
		// move it.
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		m_proc.FuncExec = () => { Init_tap_unset_crew(); };
	}

	private void Init_tap_unset_crew()
	{
		CrewIcon icon = CrewSettingWindow.Instance.CrewPart.GetTutorialCrewIcon();

		GameObject go = icon.gameObject;
		UISprite sprite = icon.GetButtonSprite();

		// Retargets the existing circle and arrow instead of creating new ones.
		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Comp_tap_unset_crew);

		m_arrow.SetTarget(sprite, UIAnchor.Side.Center, Vector3.zero);

		m_proc.Func = null;
	}

	private void Comp_tap_unset_crew(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		m_proc.FuncExec = () => { Init_tap_set(); };
	}

	private void Init_tap_set()
	{
		GameObject go = CrewSettingWindow.Instance.CrewPart.GetSetButton().gameObject;
		// The set button's size is read from a sprite in its children.
		var sprite = go.GetComponentInChildren<UISprite>();

		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Comp_tap_set);

		m_arrow.SetTarget(sprite, UIAnchor.Side.Center, Vector3.zero);

		m_proc.Func = null;
	}

	private void Comp_tap_set(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		m_proc.FuncExec = () => { Init_tap_ok(); };
	}

	private void Init_tap_ok()
	{
		GameObject go = CrewSettingWindow.Instance.Dialog.GetTutorialSetOkBtn();
		var sprite = go.GetComponentInChildren<UISprite>();

		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Comp_tap_ok);


		m_arrow.SetTarget(sprite, UIAnchor.Side.Center, Vector3.zero);

		m_proc.Func = null;
	}

	private void Comp_tap_ok(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
		SeManager.PlaySelect();

		// The last tap of the chain removes the overlay and ends command "s102".
		MonoBehaviour.Destroy(m_circle.gameObject);
		MonoBehaviour.Destroy(m_arrow.gameObject);

		m_proc.Func = null;

		m_done = true;
	}
}
