/*
 * Plays a drama scene. It loads the assets named by its CommandParser, fades its panel in, then
 * runs commands one at a time in a coroutine, handing each to the handler registered for its
 * command type. All handlers share one DramaProperty holding characters, talkers, textures, texts,
 * selected branch tags and the log. A handler that needs a tap keeps the coroutine waiting until a
 * tap clears m_wait_for_tap. After an END command and the panel fade out, the player either tears
 * itself down or, when no SceneManager exists, replays from the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaPlayer : MonoBehaviour
{
	private const float	PANEL_FADE_SEC = 0.5f;
	public bool auto_click = false;
	public bool auto_select = false;
	public bool letter_box_visible = true;
	public bool do_panel_fade = true;
	public static bool s_do_typing = true;

	public event System.Action	eventFadeIn;
	public event System.Action	eventFadeOut;
	public event System.Action	eventBegins;
	public event System.Action	eventFinished;

	/// <summary>
	/// Shared by every instance. It is false while a drama runs and true once End has run; tap
	/// input and OnDestroy check it.
	/// </summary>
	static bool	s_is_finished = false;

	// インスペクタで貼る用 ---
	[SerializeField] DramaLogViewer	m_logviewer = null;

	public DramaFade	m_fade;
	[SerializeField] Transform	m_scaling_node = null; // Zの移動や、ブレブレさせるための移動はここ
	[SerializeField] Transform	m_transform_node = null; // スマホでの表示位置調整はここ
	// 描画系
	[SerializeField] Transform	m_top_node = null;
	[SerializeField] Transform	m_center_node = null;
	[SerializeField] Transform	m_bottom_node = null;
	[SerializeField] Transform	m_left_node = null;
	[SerializeField] Transform	m_right_node = null;
	[SerializeField]
	private TalkerCharacter	m_left		= null;
	[SerializeField]
	private TalkerCharacter	m_right		= null;
	[SerializeField]
	private TalkerNarration	m_narration	= null;
	[SerializeField]
	private TalkerTextBox	m_text_box	= null;
	[SerializeField]
	private TalkerBalloon	m_outside	= null;

	[SerializeField]
	private UIPlayTween	m_buttons_tween = null;
	[SerializeField]
	private UIEventListener	m_skip_btn = null;
	[SerializeField]
	private UIEventListener	m_log_btn = null;

	// 各コマンドのハンドラ
	[SerializeField]	private Drama.BgHandler				m_hdl_bg = null;
	[SerializeField]	private Drama.PutObjHandler			m_hdl_put_obj = null;
	[SerializeField]	private Drama.SelectionHandler		m_hdl_selection = null;
	[SerializeField]	private Drama.TweenHandler			m_hdl_tween = null;
	private Drama.EffectHandler						m_hdl_effect = new Drama.EffectHandler();
	private Drama.InitHandler						m_hdl_init = new Drama.InitHandler();
	private Drama.EndHandler						m_hdl_end = new Drama.EndHandler();
	private Drama.FadeHandler						m_hdl_fade = new Drama.FadeHandler();
	private Drama.NarrationHandler					m_hdl_narration = new Drama.NarrationHandler();
	private Drama.PutCharaHandler					m_hdl_put_chara = new Drama.PutCharaHandler();
	private Drama.SeHandler							m_hdl_se = new Drama.SeHandler();
	private Drama.SelectionSetHandler				m_hdl_selection_set = new Drama.SelectionSetHandler();
	private Drama.TalkHandler						m_hdl_talk = new Drama.TalkHandler();

	private Drama.BgmHandler						m_hdl_bgm = new Drama.BgmHandler();
	private Drama.WaitHandler						m_hdl_wait = new Drama.WaitHandler();
	private Drama.AwakeningHandler					m_hdl_awaken = new Drama.AwakeningHandler();
	private Drama.TutorialHandler					m_hdl_tutorial = new Drama.TutorialHandler();
	private Drama.TalkSysHandler					m_hdl_talk_sys = new Drama.TalkSysHandler();
	private Drama.TalkOutsideHandler				m_hdl_talk_out = new Drama.TalkOutsideHandler();
	private Drama.ExplanationHandler				m_hdl_explanation = new Drama.ExplanationHandler();
	private Drama.SceneChangeHandler				m_hdl_scene_change = new Drama.SceneChangeHandler();
	private Drama.HeroJoinInHandler					m_hdl_join_in = new Drama.HeroJoinInHandler();
	private Drama.ClearHandler						m_hdl_clear = new Drama.ClearHandler();
	// タップ入力用
	[SerializeField] BoxCollider	m_tap_collider = null;
	[SerializeField] UIEventListener	m_tap_detector = null;
	
	// プロパティ。ドラマを進める上で利用する各種変数群
	private Drama.DramaProperty		m_prop = new Drama.DramaProperty();

	// 各コマンドのハンドラをまとめておく入れ物
	private Dictionary<Drama.COMMAND, Drama.CommandHandler>	m_cmd_handlers;

	public Drama.CommandParser		m_parser = null;

	/// <summary>
	/// True while a tap is awaited. ProceedScene waits on it and OnClick_TapCollider clears it.
	/// </summary>
	private	bool					m_wait_for_tap = false;
	
	/// <summary>
	/// Index of the next command that ProceedCommand will read from the parser.
	/// </summary>
	private int						m_crnt_cmd_index = 0;

	private IEnumerator				m_procceding_scene;

	UIComponentFader					m_panel_fader;

	void	Awake()
	{
		// FadeIn→Idling→FadeOutの流れにする
		// タッチの受付はドラマが実際に始まってから（FadeInが終わってから）
		// タッチ入力を受けてからのテキストの移行やドラマの終了を行う

		StaticManager.Push(this.gameObject);

		// ドラマが開始しているかフラグ
		s_is_finished = false;

		m_prop.position = m_scaling_node;
		m_prop.textures = new Dictionary<string, Texture2D>();
		m_prop.texts = new Dictionary<string, Drama.DramaTextData>();
		m_prop.effects = new Dictionary<string, Object>();
		
		m_prop.alignment_nodes = new Dictionary<Drama.ALIGNMENT, Transform>();
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.BOTTOM, m_bottom_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.CENTER, m_center_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.TOP, m_top_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.LEFT, m_left_node);
		m_prop.alignment_nodes.Add(Drama.ALIGNMENT.RIGHT, m_right_node);
		m_prop.characters = new Dictionary<Drama.CHARA_POS, TalkerCharacter>();
		m_prop.characters.Add(Drama.CHARA_POS.LEFT, m_left);
		m_prop.characters.Add(Drama.CHARA_POS.RIGHT, m_right);
		m_prop.tex_obj = m_hdl_put_obj.m_center_small;
		m_prop.fade = m_fade;
		m_prop.buttons = m_buttons_tween.gameObject;

		m_prop.talkers = new Dictionary<Drama.TALKER, Drama.IDramaTalker>();
		m_prop.talkers.Add(Drama.TALKER.LEFT, m_left);
		m_prop.talkers.Add(Drama.TALKER.RIGHT, m_right);
		m_prop.talkers.Add(Drama.TALKER.NARRATION, m_narration);
		m_prop.talkers.Add(Drama.TALKER.TEXT_BOX, m_text_box);
		m_prop.talkers.Add(Drama.TALKER.OUTSIDE, m_outside);

		m_prop.selected_tags = new List<string>();
		m_prop.sel_set_pool = new List<Drama.SelectionSetCommand>();

		m_prop.log = new Drama.LogRecord();

		// ハンドラの登録
		m_cmd_handlers = new Dictionary<Drama.COMMAND, Drama.CommandHandler>()
		{
			{ Drama.COMMAND.BG, m_hdl_bg }, { Drama.COMMAND.BGM, m_hdl_bgm }, { Drama.COMMAND.EFFECT, m_hdl_effect },
			{ Drama.COMMAND.TUTORIAL, m_hdl_tutorial }, { Drama.COMMAND.AWAKENING, m_hdl_awaken },
			{ Drama.COMMAND.END, m_hdl_end }, { Drama.COMMAND.FADE, m_hdl_fade }, 
			{ Drama.COMMAND.INIT, m_hdl_init }, { Drama.COMMAND.NARRATION, m_hdl_narration }, 
			{ Drama.COMMAND.PUT_CHARA, m_hdl_put_chara }, { Drama.COMMAND.PUT_OBJ, m_hdl_put_obj },
			{ Drama.COMMAND.SE, m_hdl_se }, { Drama.COMMAND.SELECTION, m_hdl_selection },
			{ Drama.COMMAND.SELECTION_SET, m_hdl_selection_set }, { Drama.COMMAND.TALK, m_hdl_talk }, 
			{ Drama.COMMAND.TALK_OUT, m_hdl_talk_out },
			{ Drama.COMMAND.TWEEN_SCREEN, m_hdl_tween }, { Drama.COMMAND.WAIT, m_hdl_wait },
			{ Drama.COMMAND.TALK_SYS, m_hdl_talk_sys }, { Drama.COMMAND.CLEAR, m_hdl_clear },
			{ Drama.COMMAND.EXPLANATION, m_hdl_explanation }, { Drama.COMMAND.SCENE_CHANGE, m_hdl_scene_change },
			{ Drama.COMMAND.JOIN_IN, m_hdl_join_in }
		};

		// Every handler gets the same property object, so state written by one handler, such as
		// selected tags, is seen by the others.
		foreach(KeyValuePair<Drama.COMMAND, Drama.CommandHandler> pair in m_cmd_handlers)
		{
			pair.Value.m_prop = m_prop;
		}

		// ハンドラのイベント登録
		m_hdl_end.eventFinishFade = OnEndCommandExecuted;
		m_hdl_talk.m_hdl_put_chara = m_hdl_put_chara;
		m_hdl_narration.m_hld_talk = m_hdl_talk;
		m_hdl_tutorial.eventEnableDramaTouch = EnableTouch;
		m_hdl_explanation.eventEnableDramaTouch = EnableTouch;

		// 自分をFadeInさせる
		GetComponent<UIPanel>().alpha = 0f;
		m_panel_fader = gameObject.AddComponent<UIComponentFader>();
		m_panel_fader.eventFadeEnd += OnPanelFadeDone;

		m_tap_detector.onClick = OnClick_TapCollider;

		m_logviewer.SetActive(false);
	}

	void	Start()
	{
		if (!letter_box_visible)
		{
			m_buttons_tween.gameObject.SetActive(false);
			m_scaling_node.GetComponent<UILetterBox>().SetVisible(false);
			m_transform_node.gameObject.AddComponent<UIAnchor>().side = UIAnchor.Side.Bottom;
		}

		// The collider is sized to cover the whole screen at the root's design height. A 1920x1080
		// screen with activeHeight 720 gives a ratio near 1.78 and a width of 1280.
		if (collider != null)
		{
			BoxCollider col = (BoxCollider)collider;
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float height = root.activeHeight;
			// アスペクト比調整
			float ratio = (float)Screen.width / (float)Screen.height; //端末の比率
			float width = ratio * height;
			col.size = new Vector3(width, height, 0f);
		}

		//FingerGestureの制御
		EnableTouch(true);

		if (SingletonBase<FingerGestureHandler>.Instance != null)
			FingerGestureHandler.Events[1].Enabled = false;
		if (m_skip_btn != null)
			m_skip_btn.onClick = OnSkipClicked;
		if (m_log_btn != null)
			m_log_btn.onClick = OnLogClicked;

		// 各リソースをロードする
		m_prop.Load(m_parser.GetLoadAssets());
		m_hdl_selection.SetAutoSelect(auto_select);
		
		Initialize();
	}

	void	EnableTouch(bool enable)
	{
		m_tap_collider.enabled = enable;
	}

	void	OnDestroy()
	{
		StaticManager.Pop(this.gameObject);

		// endも無しにいきなりシーン切り替えが起こったとき用
		if (!s_is_finished)
		{
			eventFinished = null;
			End();
		}
	}

	private void	Begin()
	{
		if (eventBegins != null)
			eventBegins();
		
		if (letter_box_visible)
		{
			m_buttons_tween.Play(true);
		}
		
		// ProceedCommand picks the first executable command, and the coroutine starts from it.
		m_procceding_scene = ProceedScene(ProceedCommand());
		StartCoroutine(m_procceding_scene);
	}

	public	void	End()
	{
		Unload();

		if (SingletonBase<FingerGestureHandler>.Instance != null)
			FingerGestureHandler.Events[1].Enabled = true;

		// The event is cleared right after it is invoked, so current subscribers are called at
		// most once.
		if (eventFinished != null)
		{
			eventFinished();
			eventFinished = null;
		}

		s_is_finished = true;
		
		// If UIManager tracks an object under this name, it is destroyed through UIManager;
		// otherwise the object is destroyed directly.
		GameObject obj = UIManager.GetUIObject(gameObject.name);
		if (obj == null)
		{
			Destroy(gameObject);
		}
		else
		{
			UIManager.DestroyUIObject(obj);
		}
	}

	void	Initialize()
	{
		// Also used to replay the drama. It rewinds to the first command, forgets chosen branches
		// and re-initialises every talker and handler before showing the panel again.
		s_is_finished = false;

		m_wait_for_tap = true;
		m_crnt_cmd_index = 0;
		m_prop.selected_tags.Clear();

		foreach(Drama.IDramaTalker talker in m_prop.talkers.Values)
		{
			talker.Init();
		}

		foreach(KeyValuePair<Drama.COMMAND, Drama.CommandHandler> pair in m_cmd_handlers)
		{
			pair.Value.Init();
		}

		if (eventFadeIn != null)
			eventFadeIn();

		if (do_panel_fade)
		{
			m_panel_fader.StartFade(UIComponentFader.DIRECTION.IN, PANEL_FADE_SEC);
		}
		else
		{
			m_panel_fader.SetAlpha(1f);
			Begin();
		}
	}

	void	OnEndCommandExecuted()
	{
		if (eventFadeOut != null)
			eventFadeOut();

		SeManager.StopSE();

		// Without panel fading no OUT fade is started here, so OnPanelFadeDone is not reached from
		// this path.
		if (do_panel_fade)
		{
			m_panel_fader.StartFade(UIComponentFader.DIRECTION.OUT, PANEL_FADE_SEC);
		}
	}

	void	OnPanelFadeDone(UIComponentFader.DIRECTION dir)
	{
		if (dir == UIComponentFader.DIRECTION.IN)
		{
			Begin();
		}
		else if (dir == UIComponentFader.DIRECTION.OUT)
		{
			// With a SceneManager present, the drama ends and destroys itself. Without one, the
			// running coroutine is stopped, and once m_fade finishes, Initialize replays the drama
			// from the start.
			if (SingletonBase<SceneManager>.Instance != null)
			{
				End();
			}
			else
			{
				if (m_procceding_scene != null)
				{
					StopCoroutine(m_procceding_scene);
					m_procceding_scene = null;
				}

				m_fade.SetDoneDelegate(()=>{
					m_fade.SetDoneDelegate(null);
					Initialize();
				});
				m_fade.Begin(Color.clear, 1.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Unload this instance.
	/// </summary>
	void	Unload()
	{
		m_prop.Unload();

		if (m_parser != null)
		{
			m_parser.Dispose();
			m_parser = null;
		}
		if (SingletonBase<DramaDataManager>.Instance != null)
			SingletonBase<DramaDataManager>.Instance.UnloadCurrent();
	}


	bool	IsExcutableCommand(Drama.ICommand cmd)
	{
		// Commands on the default branches always run. Any other command runs only if its branch
		// tag was selected earlier: a command tagged "A" runs only after "A" was added to
		// selected_tags.
		if (cmd.Branch == Drama.DramaConstants.BRANCH_DEFAULT || cmd.Branch == Drama.DramaConstants.BRANCH_NOT_DEFAULT)
		{
			return true;
		}

		foreach(string tag in m_prop.selected_tags)
		{
			if (cmd.Branch == tag)
			{
				return true;
			}
		}
		return false;
	}

	Drama.ICommand	ProceedCommand()
	{
		Drama.ICommand cmd = null;

		// Skips commands whose branch was not selected. The loop also stops at an END command
		// whose branch is not selected, so END is returned either way. Null means there is no
		// parser or no command at the current index.
		do
		{
			if (m_parser == null)
				return null;

			cmd = m_parser.GetCommand(m_crnt_cmd_index);
			if (cmd == null)
				return null;

			m_crnt_cmd_index ++;

			if (IsExcutableCommand(cmd))
				break;
		}while(cmd.CmdType != Drama.COMMAND.END);

		return cmd;
	}

	IEnumerator		ProceedScene(Drama.ICommand from)
	{
		Drama.ICommand cmd = from;
		while (cmd != null)
		{
			s_is_finished = false;

			// Every command type that appears must have a registered handler, or this lookup
			// throws.
			Drama.CommandHandler handler = m_cmd_handlers[cmd.CmdType];

			IEnumerator itr = handler.Execute(cmd);
			// The handler's iterator is advanced once per frame, so each of its yields costs one
			// frame.
			while (itr.MoveNext())
			{
				yield return null;
			}

			if (handler.NeedTapToFinishCommand)
			{
				// wait for tap
				m_wait_for_tap = true;
				while(m_wait_for_tap)
				{
					yield return null;
				}

				handler.OnFinishTapInputed();

				// 次コマンドへ
				m_wait_for_tap = true;
			}
			cmd = ProceedCommand();
		}

	}

	void	Update()
	{
		m_hdl_put_obj.Update();

		// Auto-click feeds a simulated tap every frame, still subject to IsTapEnable.
		if (auto_click)
			OnClick_TapCollider(null);
	}
	bool			IsTapEnable()
	{
		// Taps are ignored once the drama has finished, and while any screen fade, loading or the
		// drama's own fade is still running.
		if (s_is_finished)
			return false;
		
		if (!Fade.IsDone)
			return false;
		
		if (!Loading.IsDone)
			return false;
		
		if (!m_fade.IsDone)
			return false;

		return true;
	}

	void	OnLogClicked(GameObject btn)
	{
		SeManager.PlaySelect();

		m_logviewer.SetActive(true);
		m_logviewer.Set(m_prop.log);
	}

	void	OnSkipClicked(GameObject go)
	{
		SeManager.PlaySelect();

		m_fade.SetDoneDelegate(OnSkipFadeDone);
		// The fade starts fully transparent and heads to black, and OnSkipFadeDone runs when it
		// completes.
		m_fade.SetColor(new Color(0, 0, 0, 0));
		m_fade.Begin(Color.black, 0.5f, 0.0f);
	}

	void	OnSkipFadeDone()
	{
		StopCoroutine(m_procceding_scene);
		m_procceding_scene = null;
		m_fade.SetDoneDelegate(null);

		foreach(KeyValuePair<Drama.TALKER, Drama.IDramaTalker> pair in m_prop.talkers)
		{
			pair.Value.Init();
		}

		// Commands are run through their ExecuteSkip until one returns false. That command is then
		// played normally in a new coroutine, unless it is END, in which case the scene node is
		// hidden. If the commands run out, the method returns with no coroutine running.
		bool is_exec = true;
		Drama.ICommand cmd;
		while (true)
		{
			cmd = ProceedCommand();
			if (cmd == null)
			{
				return;
			}

			is_exec = m_cmd_handlers[cmd.CmdType].ExecuteSkip(cmd);

			if (is_exec == false)
				break;
		}

		if (cmd.CmdType != Drama.COMMAND.END)
		{
			m_procceding_scene = ProceedScene(cmd);
			StartCoroutine(m_procceding_scene);
		}
		else
		{
			m_scaling_node.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void	OnClick_TapCollider(GameObject go)
	{
		// The talk handler sees every accepted tap, not only the taps that end a wait.
		if (!IsTapEnable())
			return;

		m_hdl_talk.DisplaySerif();
		m_wait_for_tap = false;
	}

	/// <summary>
	/// Sets the tutorial callback.
	/// </summary>
	/// <param name="eventExecTutorial">Event exec tutorial.</param>
	/// <param name="isFinished">Is finished.</param>
	public	void	SetTutorialCallback(System.Action<string> eventExecTutorial, System.Func<bool> isFinished)
	{
		m_hdl_tutorial.eventExecTutorial = eventExecTutorial;
		m_hdl_tutorial.isFinished = isFinished;
	}
	
	public static bool IsFinished()
	{
		return s_is_finished;
	}

	/// <summary>
	/// The object is named after the parser's hash code. The parser is assigned before the object
	/// is activated so that Start can load its assets.
	/// </summary>
	public static DramaPlayer	Instantiate(Drama.CommandParser parser)
	{
		s_is_finished = false;

		string resource_path = "Assets/Resources/Prefabs/Interfaces/drama.prefab";
		GameObject ui = UIManager.Create(resource_path, PANEL_TYPE.UI_DRAMA, UIAnchor.Side.Center, "drama" + parser.GetHashCode().ToString());
		DramaPlayer player = ui.GetComponent<DramaPlayer>();
		player.m_parser = parser;
		ui.SetActive(true);
		ui.transform.localPosition = Vector3.zero;

		return player;
	}

	void	SendMessageBack()
	{
		ApplicationQuitConfirmDialog.Open();
	}
}
