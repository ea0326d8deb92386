/*
 * Runs a training tutorial in which each drama command installs a step in m_proc, Update calls
 * m_proc.Execute, and IsTutorialCommandDone reports m_done so the base sequence waits until a step
 * sets it. Most steps lay a FocusCircle and a PointingArrow over a target. The circle's tap
 * handler forwards the tap to the real control, destroys the overlay, and then either sets m_done
 * or installs the next step. Steps share m_circle, m_compose_main, timer and m_count, so commands
 * must come in script order: "focus" creates the circle that "s105" gives a handler, and "s109"
 * fetches the m_compose_main that "s110" uses.
 */
using UnityEngine;

using Drama;
using Compose;

/// <summary>
/// 育成チュートリアル
/// </summary>
public class TutorialTraining : TutorialPhaseSequenceBase
{
	/// <summary> シーンオブジェクト </summary>
	private SimMain m_sim_main;

	/// <summary> シーンオブジェクト </summary>
	private ComposeMain m_compose_main;

	/// <summary> フォーカス </summary>
	private FocusCircle m_circle;

	/// <summary> 矢印 </summary>
	private PointingArrow m_arrow;

	/// <summary>
	/// Cleared at the start of every command and set by the step that finishes it;
	/// IsTutorialCommandDone returns it to the base class.
	/// </summary>
	private bool m_done;

	/// <summary>
	/// Counts the material taps in Init_select_material; Wait_append_monkey resets it and the
	/// selection ends when it reaches 3.
	/// </summary>
	private int m_count = 0;

	/// <summary>
	/// Holds the step currently being driven; Update calls m_proc.Execute.
	/// </summary>
	private Procedure m_proc = new Procedure();

	/// <summary> 制御用タイマー </summary>
	private TimeCounter timer;

	/// <summary>
	/// ドラマパス
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_07"; }
	}

	/// <summary>
	/// フェーズ番号を取得
	/// </summary>
	public override int PhaseNumber
	{
		get { return 11; }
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
		base.Begin(callbackDone);
	}

	/// <summary>
	/// チュートリアル終了
	/// </summary>
	public override void End()
	{
		base.End();
	}

	/// <summary>
	/// コマンド実行
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// A new command is not done until its step says so; only "s113" and unknown commands
		// finish at once.
		m_done = false;

		switch (param)
		{
			case "focus":
				{
					// Init_focus returns early until these 0.2 seconds have passed.
					timer = new TimeCounter(0.2f);
					// Func stays set, so Init_focus is tried again on later updates until the
					// timer, the sim scene and the type-4 building are all available.
					m_proc.Func = () => { Init_focus(); }; break;
				}

			case "s105": m_proc.FuncExec = () => { Init_change_scnene(); }; break;

			case "s109": m_proc.FuncExec = () => { Init_tap_compose(); }; break;
			// Clears any pending step, locks the compose close button, and completes only when the
			// base selection callback fires.
			case "s110": 
                m_proc.FuncExec = null;
                m_compose_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
                m_compose_main.Select.m_base_selected_callback = () => { m_done = true; }; break;

			case "s111": m_proc.FuncExec = () => { Init_append_monkey(); }; break;
			case "s112": m_proc.FuncExec = () => { Init_start_compose(); }; break;

			case "s113":
				{
					// Asks for the sim scene and completes at once, without waiting for the
					// change.
					SceneManager.ChangeScene("sim", SceneManager.Type.Object);
					m_done = true; break;
				}

			// An unknown command logs a warning and counts as done.
			default: m_done = true; TutorialCommandWarning(param); break;
		}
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
	/// チュートリアル命令終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		return m_done;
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

		SimBuilding building = null;
		foreach (SimBuilding sb in SimBuildingManager.m_sim_building)
		{
			if (sb.m_sim_building_type != 4) continue;
			building = sb; break;
		}
		if (building == null)
		{
			return;
		}

		/********************/
		/* シムをフォーカスする */
		/********************/
		GameCamera cam = m_sim_main.GetCamera;

		// Steps back from the building against the camera's forward direction by twice the camera
		// distance; with a distance of 10 the target sits 20 units back along the view line.
		Vector3 pos
			= building.transform.position
			+ -cam.transform.forward * cam.m_camera_distanse * 2.0f;

		// Keeps the current rotation and orthographic size and eases the camera there over 1.0.
		cam.MoveHorizontal(pos, cam.transform.rotation, cam.m_camera.orthographicSize, 1.0f, UITweener.Method.EaseOut);

		// 育成のシムアイコン
		SimIcon icon = SimMain.GetSimMain()
						.GetIconManager
						.GetIcon(SIM_ICON_TYPE.TRAINING);

		m_circle = FocusCircle.Create();
		// No tap handler is given here; Init_change_scnene attaches one when "s105" arrives.
		m_circle.SetTarget_3D(icon.gameObject, 200, 200, Vector3.up * 15.0f, 100, 100, null);

		// This 1.0 second wait matches the camera move, and Update_focus ends the command once it
		// has passed.
		timer = new TimeCounter(1.0f);
		m_proc.Func = () => { Update_focus(); };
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

	/// <summary>
	/// Uses the m_circle left by the "focus" command.
	/// </summary>
	private void Init_change_scnene()
	{
		// 育成のシムアイコン
		m_circle.eventTouched = (go) => { OnTapSimIcon(go); };

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(m_circle, UIAnchor.Side.Top);

		m_proc.Func = null;
	}

	private void OnTapSimIcon(GameObject go)
	{
		// Removes the overlay before the click is forwarded.
		MonoBehaviour.Destroy(m_circle.gameObject);
		MonoBehaviour.Destroy(m_arrow.gameObject);

		// Sends OnClick to the tapped icon; the next step waits for SceneManager.IsDone before
		// ending the command.
		go.SendMessage("OnClick");

		m_proc.Func = () => { Update_change_scene(); };
	}

	private void Update_change_scene()
	{
		if (!SceneManager.IsDone)
		{
			return;
		}

		m_done = true;
		m_proc.Func = null;
	}

	private void Init_tap_compose()
	{
		// Returns early until the compose scene object exists.
		GameObject compose = SceneManager.GetSceneObject("compose");
		if (compose == null)
		{
			return;
		}


		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		GameObject go = m_compose_main.Top.m_training_button.gameObject;
		UISprite sprite = go.GetComponent<UISprite>();

		m_circle = FocusCircle.Create();

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0.0f, 0.0f, 0.0f));

		// The circle is twice the sprite's size; a 100×40 sprite gives a 200×80 circle.
		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							Complete_tap_compose);

		m_proc.Func = null;
	}

	private void Complete_tap_compose(GameObject go)
	{
		// Passes the tap on to the training button's own onClick, then removes the overlay.
		m_compose_main.Top.m_training_button.onClick.Invoke(go);

		GameObject.Destroy(m_circle.gameObject);
		GameObject.Destroy(m_arrow.gameObject);

		m_done = true;
		m_proc.Func = null;
	}

	private void Init_append_monkey()
	{
		// Grants items of category 100, id 1, and creates a record when the user has none.
		SvItemData item = UserDataManager.GetItemData(100, 1);
		if (item == null)
		{
			item = new SvItemData();
			item.category = 100;
			item.id = 1;
		}
		// Adds to the existing count, so 2 held becomes 5.
		item.num += 3;

		SvItemData[] add_item = new SvItemData[] { item };
		UserDataManager.SetUserItems(add_item, false);

		/****************/
		/* 次の処理を行う下地を作る */
		/****************/
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		// Rebuilds the training list so the granted items show, then switches selection to
		// material mode.
		m_compose_main.Select.m_hero_list.CreateList(ComposeSelectType.Training);
		m_compose_main.Select.SetMode(ComposeSelectMode.Material);

		m_proc.Func = () => { Wait_append_monkey(); };
	}

	private void Wait_append_monkey()
	{
		m_count = 0;
		// Resets the tap count before the first of the three material taps.
		m_proc.FuncExec = () => { Init_select_material(); };
	}

	private void Init_select_material()
	{
		GameObject compose = SceneManager.GetSceneObject("compose");
		if (compose == null)
		{
			return;
		}


		/****************/
		/* 次の処理を行う下地を作る */
		/****************/
		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		ComposeItemIcon[] icons = m_compose_main.Select.m_hero_list.GetItemIcons();

		var icon = (ComposeItemIcon)null;
		// With no icons in the list, logs an error and ends the command so the sequence does not
		// wait forever.
		if (icons == null || icons.Length == 0)
		{
			Debug.LogError("サルが逃げた！");
			m_done = true;
			m_proc.Func = null;
			return;
		}

		// Takes the first icon whose item is category 100, id 1.
		foreach (ComposeItemIcon ii in icons)
		{
			if (ii.SvData.category != 100) continue;
			if (ii.SvData.id != 1) continue;

			icon = ii;
			break;
		}

		UISprite sprite = icon.icon.GetButtonSprite();
		GameObject go = sprite.gameObject;	// the icon's button child takes the taps

		m_circle = FocusCircle.Create();

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0.0f, 0.0f, 0.0f));

		// Each tap forwards OnClick, removes the overlay and counts it. Taps one and two rebuild
		// the overlay through Init_select_material; the third makes m_count 3 and ends the
		// command.
		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero,
							gogo =>
							{
								gogo.SendMessage("OnClick");

								GameObject.Destroy(m_circle.gameObject);
								GameObject.Destroy(m_arrow.gameObject);

								m_count++;

								if (m_count < 3)
								{
									m_proc.FuncExec = () => { Init_select_material(); };
								}
								else
								{
									m_done = true;
									m_proc.Func = null;
								}
							});

		m_proc.Func = null;
	}

	private void Init_start_compose()
	{
		GameObject compose = SceneManager.GetSceneObject("compose");
		if (compose == null)
		{
			return;
		}


		m_compose_main = SceneManager.GetSceneObject("compose").GetComponent<ComposeMain>();

		ComposeItemIcon[] icons = m_compose_main.Select.m_hero_list.GetItemIcons();
		if (icons == null || icons.Length == 0)
		{
			Debug.LogError("サルが逃げた！");
			m_done = true;
			m_proc.Func = null;
			return;
		}

		GameObject go = m_compose_main.Select.m_upgrade_button.gameObject;
		// The circle sits on the button object, but its size comes from the sprite on the button's
		// tweenTarget.
		UISprite sprite = m_compose_main.Select.m_upgrade_button.tweenTarget.GetComponent<UISprite>();

		m_circle = FocusCircle.Create();

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(sprite, UIAnchor.Side.Right, new Vector3(0.0f, 0.0f, 0.0f));

		m_circle.SetTarget(go, sprite.width * 2, sprite.height * 2, Vector3.zero, 
							Tap_start_compose);

		m_proc.Func = null;
	}

	private void Tap_start_compose(GameObject go)
	{
		// Forwards the tap to the upgrade listener's onClick.
		m_compose_main.Select.m_upgrade_listener.onClick.Invoke(go);

		GameObject.Destroy(m_circle.gameObject);
		GameObject.Destroy(m_arrow.gameObject);

		// The command finishes only when the result's finish callback fires; += keeps any handlers
		// already attached.
		m_compose_main.Select.m_result.m_finish_callback += () =>
		{
			m_done = true;
		};
	}

}
