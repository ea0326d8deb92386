/*
 * Runs the result popup shown after training or evolution. SetDisplayWidgets and SetMaterialIcons
 * are read by OnEnable, so they need to be called before the object is activated. OnEnable
 * restarts the tweens, plays the start animation and launches MoveIcons, which flies the materials
 * to the target and then starts the background effect and voice. Update polls the animations: when
 * the start animation ends it fires m_effect_start_callback and arms the OK button. After OK, once
 * the exit animation ends, Update fires m_finish_callback and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComposeResult : MonoBehaviour
{
	[SerializeField] private Animation m_animation = null;
	[SerializeField] public UIEventListener m_ok_listener = null;
	[SerializeField] private UIButton m_ok_button = null;
	[SerializeField] private UILabel m_result_txt = null;
	[SerializeField] private UISprite m_frame = null;
	[SerializeField] private GameObject m_great_effect = null;
	[SerializeField] private GameObject m_bg_effect = null;
	[SerializeField] private UILabel m_desc_1_txt = null;
	[SerializeField] private UILabel m_desc_2_txt = null;
	[SerializeField] private UILabel m_desc_3_txt = null;
	[SerializeField] private UILabel m_exp_multi_txt = null;
	[SerializeField] private GameObject m_icon_effect_prefab = null;
	[SerializeField] private GameObject m_flash = null;
	/// <summary>
	/// Emission is switched off on enable and on OK. StartBGEffect switches it on only for great
	/// results.
	/// </summary>
	[SerializeField] private ParticleSystem[] m_particle = null;
	[SerializeField] private GameObject m_evolution_effect = null;
	[SerializeField] private Animation m_evolution_anime = null;

	/// <summary>
	/// This is the delay in seconds between launching one flying material icon and the next.
	/// </summary>
	[SerializeField] private float m_icon_interval = 0.15f;

	private Animation m_anim = null;
	private bool m_start_playing = false;
	private bool m_exit_playing = false;
	/// <summary>
	/// SetDisplayWidgets sets this to true for GreatTraining and Evolution. StartBGEffect uses it
	/// to decide whether to show the background effect.
	/// </summary>
	private bool m_great = false;
	private Type m_type = Type.Training;

	private UITweener[] m_tweener = null;
	private ComposeEffMoveIcon[] m_eff_icons = null;
	private List<IconBase> m_material_icons = null;
	private Vector3 m_base_icon_pos = Vector3.zero;

	private int m_hero_id = 0;

	private const string RESULT_START_ANIMATION = "ComposeResultAnime";
	private const string RESULT_END_ANIMATION = "ComposeResultExit";
	private const string GOLD_FRAME_SPRITE = "compose_frame_02";
	private const string SILVER_FRAME_SPRITE = "compose_frame_01";

	public enum Type{
		Training,
		GreatTraining,
		Evolution,
	}

	public System.Action m_finish_callback = null;
	public System.Action m_button_callback = null;
	public System.Action m_effect_start_callback = null;
	public System.Action m_icon_moved_callback = null;

	public void SetDisplayWidgets(int hero_id, Type type, int raised_level, int raised_slot, int raised_maxlevel, int raised_rarity){
		m_type = type;
		m_hero_id = hero_id;
		m_desc_1_txt.gameObject.SetActive(false);
		m_desc_2_txt.gameObject.SetActive(false);
		m_desc_3_txt.gameObject.SetActive(false);
		m_exp_multi_txt.gameObject.SetActive(false);

		if(type == Type.Training || type == Type.GreatTraining) {
			if(0 < raised_level) {
				m_desc_1_txt.gameObject.SetActive(true);
				m_desc_1_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_LEVEL"), raised_level);
			}
			if(0 < raised_slot) {
				m_desc_2_txt.gameObject.SetActive(true);
				m_desc_2_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_SLOT"), raised_slot);
			}
		}
		  else if(type == Type.Evolution) {
			if(0 < raised_maxlevel) {
				m_desc_1_txt.gameObject.SetActive(true);
				m_desc_1_txt.text = string.Format(Localization.Get("EVOLUTION_RAISED_LEVELCAP"), raised_maxlevel);
			}
			if(0 < raised_rarity) {
				m_desc_2_txt.gameObject.SetActive(true);
				m_desc_2_txt.text = string.Format(Localization.Get("EVOLUTION_RAISED_RARITY"), raised_rarity);
			}
			if(0 < raised_slot) {
				m_desc_3_txt.gameObject.SetActive(true);
				m_desc_3_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_SLOT"), raised_slot);
			}
		}

		if(type == Type.Training) {
			m_result_txt.text = Localization.Get("COMPOSE_SUCCESS");
			m_frame.spriteName = SILVER_FRAME_SPRITE;
			m_great = false;
		}
		else if(type == Type.GreatTraining) {
			m_frame.spriteName = GOLD_FRAME_SPRITE;
			m_exp_multi_txt.gameObject.SetActive(true);
			// The great-success coefficient is read from define data and inserted into the
			// localized format string.
			m_exp_multi_txt.text = string.Format(Localization.Get("COMPOSE_BIG_SUCCESS_AFFECT"), BaseDataManager.GetDefineData(DefineDataType.GREAT_SUCCESS_COEFFICIENT));
			m_result_txt.text = Localization.Get("COMPOSE_BIG_SUCCESS");
			m_great = true;
		}
		else if(type == Type.Evolution) {
			m_frame.spriteName = SILVER_FRAME_SPRITE;
			m_result_txt.text = Localization.Get("EVOLUTION_SUCCESS");
			m_great = true;
		}
	}

	public void SetMaterialIcons(List<IconBase> icons, Vector3 target_pos) {
		m_material_icons = icons;
		m_base_icon_pos = target_pos;
	}

	private void Awake()
	{
		m_tweener = GetComponentsInChildren<UITweener>();
		// A fixed pool of five effect icons is created once. MoveIcons assigns one per material by
		// index.
		m_eff_icons = new ComposeEffMoveIcon[5];
		for (int i = 0; i < m_eff_icons.Length; i++) {
			var i_icon = (GameObject)Instantiate(m_icon_effect_prefab);
			i_icon.transform.parent = transform;
			i_icon.transform.localScale = Vector3.one;
			m_eff_icons[i] = i_icon.GetComponent<ComposeEffMoveIcon>();
			m_eff_icons[i].gameObject.SetActive(false);
		}
        m_flash.gameObject.SetActive(false);
        m_evolution_effect.SetActive(false);
    }

    private void OnEnable()
	{
		ResetTween(m_tweener);
		// This coroutine runs on every activation, using the last values passed to
		// SetMaterialIcons.
		StartCoroutine(MoveIcons(m_material_icons, m_base_icon_pos));
		foreach (var particle in m_particle) {
			particle.enableEmission = false;
		}
		m_bg_effect.SetActive(false);
		// Rewinding to zero makes each activation replay the intro from its start.
		m_animation[RESULT_START_ANIMATION].time = 0.0f;
		m_animation[RESULT_START_ANIMATION].speed = 1.0f;
		m_animation.Play(RESULT_START_ANIMATION);
		m_start_playing = true;
		m_exit_playing = false;
	}

	private void Update()
	{
		// スタートアニメーション
		if(m_start_playing)
		{
			if(!m_animation.IsPlaying(RESULT_START_ANIMATION))
			{
				if( m_effect_start_callback != null )
				{
					m_effect_start_callback();
				}

				m_start_playing = false;
				// The OK handler is wired only once the intro has finished, so the popup cannot be
				// dismissed mid-intro.
				m_ok_listener.onClick = OnClickOk;
			}
		}
		
		// エグジットアニメーション
		if(m_exit_playing)
		{
			if(!m_animation.IsPlaying(RESULT_END_ANIMATION))
			{
				if( m_finish_callback != null )
				{
					m_finish_callback();
				}

				m_exit_playing = false;
				// Deactivating the object means the next activation runs OnEnable, and the full
				// sequence, again.
				gameObject.SetActive(false);
			}
		}
	}

	private IEnumerator StartBGEffect() {
		if(m_great) {
			// The effect waits three frames before appearing.
			yield return null;
			yield return null;
			yield return null;
			m_bg_effect.SetActive(true);
			foreach (var particle in m_particle) {
				particle.gameObject.SetActive(true);
				particle.Play();
				particle.enableEmission = true;
			}
			// The fade lasts 0.5 seconds. Setting value to 0 and then calling
			// SetStartToCurrentValue makes the fade run from 0 to 1.
			var ta = TweenAlpha.Begin(m_bg_effect, 0.5f, 1f);
			ta.value = 0f;
			ta.SetStartToCurrentValue();

			yield return new WaitForSeconds(0.5f);

			SeManager.PlaySE("SIM_14");
		}

		// The voice plays for every result type, 0.2 seconds after any great effect.
		yield return new WaitForSeconds(0.2f);
		HeroUtil.PlayHeroVoice(m_hero_id, HERO_VOICE_ID.RESULT_LV_UP);
	}

	private IEnumerator MoveIcons(List<IconBase> icons, Vector3 dest_pos) {
		if(icons.Count > 0) {
			// Without a parent, the flight is skipped but the callback still fires. yield break
			// also skips the jingle and the background effect.
			if(this == null || transform == null || transform.parent == null) {
				if( m_icon_moved_callback != null )
				{
					m_icon_moved_callback();
				}
				yield break;
			}
			for(int i = 0; i < icons.Count; ++i) {
				var icon = icons[i];
				// Each material is moved under this object's parent, and its current position
				// becomes the start of its flight.
				icon.transform.parent = transform.parent;
				m_eff_icons[i].Set(icon, icon.transform.position, dest_pos);
			}
			// Launches are staggered. For example, with three icons and a 0.15 second interval,
			// the loop ends after 0.45 seconds.
			for(int i = 0; i < icons.Count; ++i) {
				m_eff_icons[i].gameObject.SetActive(true);
				SeManager.PlaySE("SIM_16");
				yield return new WaitForSeconds(m_icon_interval);
			}
			int num = icons.Count;
			// The count is clamped to the pool size. Only the last launched effect is polled, and
			// after it finishes all five effects are reset and hidden.
			if(num > 5) { num = 5; }
			var last_eff_icon = m_eff_icons[num-1];
			while(!last_eff_icon.IsFinished) {
				yield return null;
			}
			foreach (var eff in m_eff_icons) {
				eff.Initialize();
				eff.gameObject.SetActive(false);
			}
		}

		if( m_icon_moved_callback != null )
		{
			m_icon_moved_callback();
		}

		// The jingle and background effect follow the callback whether or not there were any
		// icons.
		SeManager.PlayJingle("ME_01");
		StartCoroutine(StartBGEffect());
	}

	/// <summary>
	/// OKボタンが押されたときの挙動
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClickOk(GameObject obj)
	{
		if( m_button_callback != null )
		{
			m_button_callback();
		}

		m_animation[RESULT_END_ANIMATION].time = 0.0f;
		m_animation[RESULT_END_ANIMATION].speed = 1.0f;
		m_animation.Play(RESULT_END_ANIMATION);
		m_exit_playing = true;
		// Clearing the listener stops a second click from restarting the exit animation.
		m_ok_listener.onClick = null;
		foreach (var particle in m_particle) {
			particle.enableEmission = false;
		}
	}

	/// <summary>
	/// Each tween restarts forward, ignores time scale and deactivates its own object when it
	/// finishes. Clearing onFinished first keeps repeated calls from stacking handlers.
	/// </summary>
	public void ResetTween(UITweener[] tweens) {
		foreach (var tween in tweens) {
			tween.ResetToBeginning();
			tween.PlayForward();
			tween.ignoreTimeScale = true;
			tween.onFinished.Clear();
			tween.onFinished.Add(new EventDelegate(() => {
				tween.gameObject.SetActive(false);
			}));
		}
	}

	/// <summary>
	/// The flash tweens restart on every call. For Evolution, the evolution animation is rewound to
	/// zero and replayed.
	/// </summary>
	public void FlashBasePlate() {
		m_flash.gameObject.SetActive(true);
		ResetTween(m_flash.GetComponents<UITweener>());
		if(m_type == Type.Evolution) {
			m_evolution_effect.SetActive(true);
			m_evolution_anime[m_evolution_anime.clip.name].time = 0f;
			m_evolution_anime.Play();
		}
		SeManager.PlaySE("BTL_27_b");
	}
}
