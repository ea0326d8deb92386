/*
 * Shows a hero's large art with an optional background and frame, the name and nickname, the
 * rarity width and a caption marquee. Textures arrive through enumerators from AssetBundleManager,
 * which Update polls each frame and assigns once MoveNext returns false. The path of each loaded
 * texture is remembered so its bundle can be unloaded when another hero is set or the object is
 * destroyed. PlayCharaTexTween slides the whole part in or out.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeroInfoMainPart : MonoBehaviour {
    [SerializeField]
    private UITexture m_hero_texture;
	[SerializeField]
	private UITexture m_hero_tex_bg;
	[SerializeField]
	private GameObject m_hero_tex_frame;
    [SerializeField]
    private UILabel m_hero_name;
    [SerializeField]
    private UISprite m_hero_rarity;
	[SerializeField]
	private UIMarqee m_marqee;
	[SerializeField]
	private UITweener m_chara_tex_tween;
	[SerializeField]
	private UIToggle m_lock_button;
    private IEnumerator<Texture2D> m_pict_loader;
	private IEnumerator<Texture2D> m_bg_loader;

	/// <summary>
	/// Width of a single rarity unit taken from the inspector size. SetRarity multiplies it, so a
	/// width of 40 and a rarity of 3 gives 120.
	/// </summary>
	private int m_init_rarity_width;

	private string m_crnt_pict_path = string.Empty;
	private string m_bg_path = string.Empty;

	public UIToggle LockButton
	{
		get { return m_lock_button; }
	}

	private void Awake() {
		if(m_hero_rarity != null) {
			// サイズを保持
			m_init_rarity_width = m_hero_rarity.width;
		}
	}

	void Update() {
		// The loader is polled until it finishes, and the texture is assigned on the frame
		// MoveNext reports no more steps.
		if(m_pict_loader != null && m_pict_loader.MoveNext() == false)
			m_hero_texture.mainTexture = m_pict_loader.Current;
		if(m_bg_loader != null && m_bg_loader.MoveNext() == false)
			m_hero_tex_bg.mainTexture = m_bg_loader.Current;
    }

	void OnDestroy() {
		if(string.IsNullOrEmpty(m_crnt_pict_path) == false) {
			AssetBundleData.Unload(m_crnt_pict_path);
		}

		if (string.IsNullOrEmpty(m_bg_path) == false)
		{
			AssetBundleData.Unload(m_bg_path);
		}
	}

	public void Setup(int hero_id, int rarity, bool button_active) {
		SetHeroTex(hero_id);
		SetHeroBg( hero_id);
		SetName(hero_id);
		SetRarity(rarity);
		SetMarqee(hero_id);
    }
    
	public void SetHeroTex(int hero_id) {

		// Cleared first so the previous hero's art is not shown while the new one loads.
		m_hero_texture.mainTexture = null;
		string path = HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.LL_SIZE);
        if(string.IsNullOrEmpty(path) == false) {
			m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path); ;
		}
		// The old bundle is unloaded only after the new load has started, and then the new path,
		// which may be empty, is remembered.
		if(string.IsNullOrEmpty(m_crnt_pict_path) == false) {
			AssetBundleData.Unload(m_crnt_pict_path);
		}
		m_crnt_pict_path = path;
	}

	public void SetHeroBg(int hero_id)
	{

		m_hero_tex_bg.mainTexture = null;
		string path = HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.LL_BG);

		// The background and its frame are shown only when the hero has a background texture path.
		bool bg_flag = string.IsNullOrEmpty(path) == false;

		m_hero_tex_frame.gameObject.SetActive(bg_flag);
		m_hero_tex_bg.gameObject.SetActive(bg_flag);
		if (bg_flag)
		{
			m_bg_loader = AssetBundleManager.LoadAsset<Texture2D>(path); ;
		}
		if (string.IsNullOrEmpty(m_bg_path) == false)
		{
			AssetBundleData.Unload(m_bg_path);
		}
		m_bg_path = path;

	}
	
    public void SetName(int hero_id) {
		// Nickname on the first line, name on the second.
		m_hero_name.text = HeroUtil.GetNickname(hero_id) + "\n" + HeroUtil.GetName(hero_id);
    }

	public void SetRarity(int rarity) {
        m_hero_rarity.width = m_init_rarity_width * rarity;
    }

	public void SetMarqee(int hero_id) {
        m_marqee.gameObject.SetActive(true);
		m_marqee.SetText(HeroUtil.GetCaption(hero_id));
    }

	/// <summary>
	/// When the part is visible, the tween plays in reverse and CloseCharaTex hides the object at
	/// the end. Otherwise the object is activated first so the forward tween can run.
	/// </summary>
	public void PlayCharaTexTween() {
		if(gameObject.activeSelf) {
			m_chara_tex_tween.SetOnFinished(CloseCharaTex);
			m_chara_tex_tween.PlayReverse();
		}
		else {
			gameObject.SetActive(true);
			m_chara_tex_tween.SetOnFinished(OpenCharaTex);
			m_chara_tex_tween.PlayForward();
		}
	}

	void OpenCharaTex() {}
	void CloseCharaTex() {
		gameObject.SetActive(false);
	}
}
