/*
 * Runs the top compose menu. On scene start it shows the background texture whose load began in
 * Awake, plays the enter animation, hooks up the training and evolution buttons, and shows a
 * character image with a line of dialogue. The two buttons switch the sequencer to the training or
 * evolve sequence.
 */
using UnityEngine;

//合成メイン上部UI制御

public class ComposeTop : MonoBehaviour, Compose.IComposeComponent
{
	//定数
	private const string BG_NAME = "bg_42.png";

	//inspecter
	[SerializeField]
	public UIEventListener  m_training_button = null;
	[SerializeField]
	private UIEventListener m_initiation_button = null;
	[SerializeField]
	private UILabel m_chara_serif = null;
	[SerializeField]
	private GameObject m_chara_serif_root = null;
	[SerializeField]
	private UITexture m_chara_texture = null;
	[SerializeField]
	private UITexture m_bg = null;

	//内部変数
	private Compose.IComposeSequenceManager m_sequencer = null;
	private readonly string[] COMPOSE_TOP_ANIMATION 
	= { "ComposeTopEnter", "ComposeTopExit" };

	private readonly string[] CHARACTER_SERIF_KEY 
	= { "COMPOSE_TOP_SERIF_0", "COMPOSE_TOP_SERIF_1" };
	/// <summary>
	/// Static, so the dialogue line alternates between the two keys on each scene start, across
	/// instances.
	/// </summary>
	private static int s_index_serif = 0;

	/// <summary>
	/// Starts the background load that OnBeginScene later reads from.
	/// </summary>
	private void Awake()
	{
		//BG読み込み開始
		AssetBundleManager.LoadFile("Assets/Download/Textures/Drama/Bg/bg_42.png", false);
	}

	public void OnBeginScene(Compose.IComposeSequenceManager sequencer)
	{
		//BG
		m_bg.mainTexture = (Texture2D)ResourceLoader.Load("Assets/Download/Textures/Drama/Bg/bg_42.png");
		
		m_sequencer = sequencer;
		PlayAnim(true);
		SetEvent();
		SetCharacter();
	}

	private void SetEvent()
	{
		m_training_button.onClick = OnClickTraining;
		m_initiation_button.onClick = OnClickInitiation;
	}

	private void SetCharacter()
	{
		// キャラクター情報
		int hero_id = 10100020;
		string path = HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
		m_chara_texture.mainTexture = (Texture2D)ResourceLoader.Load(path);
		
		// During the training tutorial the dialogue bubble is hidden, but the text is still set
		// and the index still advances.
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
		{
			m_chara_serif_root.SetActive(false);
		}
		
		// Shows the current key, then advances and wraps; index 1 shows the second key and resets
		// to 0.
		string selected_serifkey = CHARACTER_SERIF_KEY[s_index_serif];
		m_chara_serif.text = Localization.Get(selected_serifkey);
		s_index_serif++;
		if (s_index_serif == CHARACTER_SERIF_KEY.Length)
		{
			s_index_serif = 0;
		}
	}

	private void OnClickTraining(GameObject go)
	{
		SeManager.PlaySelect();
		m_sequencer.ChangeSeq(Compose.ComposeSeqence.TRAINING);
	}

	private void OnClickInitiation(GameObject go)
	{
		SeManager.PlaySelect();
		m_sequencer.ChangeSeq(Compose.ComposeSeqence.EVOLVE);
	}

	/// <summary>
	/// On enter, the character image is hidden during a tutorial and shown otherwise; on exit, only
	/// the exit clip plays.
	/// </summary>
	public void PlayAnim(bool is_enter)
	{
		string animation_name = string.Empty;
		if (is_enter)
		{
			animation_name = COMPOSE_TOP_ANIMATION[0];
			if (TutorialManager.IsTutorial)
			{
				m_chara_texture.gameObject.SetActive(false);
			}
			else
			{
				m_chara_texture.gameObject.SetActive(true);
			}
		}
		else
		{
			animation_name = COMPOSE_TOP_ANIMATION[1];
		}

		animation.Play(animation_name);
	}
}
