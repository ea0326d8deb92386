/*
 * Drives a hero icon widget made of a portrait texture, level label, rarity stars, type frame,
 * selection markers, lock and leader badges, a defeat overlay, and HP and skill gauges. The
 * SetHero overloads and SetFriendHero are the entry points. They load the hero's server and client
 * table entries, and optionally user data, into three fields, then switch widgets on and fill them
 * through the private setters. Passing null user data clears the fields and hides everything
 * through SetNone. The Extend_ methods attach extra behaviour as components on demand, reusing a
 * component that is already present.
 */
using System;
using UnityEngine;

/// <summary>
/// ヒーローアイコンを継承して機能束を作る場合は
/// この型を継承元に指定することによって
/// 継承先の機能束が下記を実装している前提で作ることができる。
/// 
/// Create/Awake/UpdateSelf/DestroyGameObject/Pool
/// icon_extend_
/// </summary>
public abstract class HeroIconExtend : IconExtend { }

public class HeroIcon : IconBase
{
    /// <summary>
    /// The values double as indexes into m_selected_markers, so Single is 0, Multi is 1, and the
    /// two-element array covers both.
    /// </summary>
    public enum Marker
    {
        Single,
        Multi
    }
    [SerializeField] private UISprite m_button;

    [SerializeField] private UITexture m_hero_tex;
    [SerializeField] private UILabel m_hero_level;

    [SerializeField] private UILabel m_not_set_label;
    [SerializeField] private UILabel m_level_shortage;

    [SerializeField] private UISprite m_rarity_icon;

    [SerializeField] private UISprite m_hero_type_frame;
    [SerializeField] private UISprite m_hero_type_icon;

    [SerializeField] private UISprite m_selected_multi;
    [SerializeField] private UISprite m_selected_single;
    [SerializeField] private UILabel m_selected_lbl;

	public UISprite m_lock;

	[SerializeField] private Marker m_marker;
    private int m_selected_num;

    [SerializeField]private GameObject m_defeat_obj = null;
    [SerializeField] private UISlider m_gauge_hp;
    [SerializeField] private UISlider m_gauge_skill;

    [SerializeField] private UISprite m_leader_icon;

    private ClHeroData m_cl_hero_data;
    private SvHeroData m_sv_hero_data;
    private SvUserHeroData m_user_hero_data;

    private GameObject[] m_selected_markers = new GameObject[2];
    CharacterData.CHARA_TEX_SIZE m_tex_size = CharacterData.CHARA_TEX_SIZE.S_SIZE;
    /// <summary>
    /// Width of one rarity star, read in Awake before any width change; SetRarityStars multiplies
    /// it by the rarity.
    /// </summary>
    private int m_rarity_star_width;

    public override IconType IconType
    {
        get { return IconType.Hero; }
    }

    public Marker SelectMode
    {
        get { return m_marker; } set
        {
            // If the mode changes while the old marker is visible, visibility moves to the new
            // marker; if the old marker is hidden, the new one stays hidden and only the mode is
            // stored.
            if (m_marker != value)
            {
                var prev = m_selected_markers[(int)m_marker];
                if (prev.activeInHierarchy)
                {
                    prev.SetActive(false);
                    m_selected_markers[(int)value].SetActive(true);
                }
            }
            m_marker = value;
        }
    }

    /// <summary>
    /// 0以下を代入時はダイヤモンドマーカー非表示
    /// 1以上を代入時にはダイヤモンドマーカー表示
    /// </summary>
    public int SelectedNum
    {
        get { return m_selected_num; }

        set
        {
            // Only the marker of the current mode is toggled, and the label is written only for
            // positive values; for example, 3 shows the marker with the text 3.
            if (value <= 0)
            {
                m_selected_markers[(int)m_marker].gameObject.SetActive(false);
            }
            else
            {
                m_selected_markers[(int)m_marker].gameObject.SetActive(true);
                m_selected_lbl.text = value.ToString();
            }

            m_selected_num = value;
        }
    }

    public int Level { get;  private set; }
    public int Rarity { get;  private set; }
    
    /// <summary> 開花済みかどうか </summary>
    public bool Awoken { get;  private set; }

    /// <summary>
    /// SetHeroによって設定された場合はCl/Sv/UserのDataが全て入っています
    /// </summary>
    public ClHeroData ClData
    {
        get { return m_cl_hero_data; }
    }
    public SvHeroData SvData
    {
        get { return m_sv_hero_data; }
    }
    public SvUserHeroData UserData
    {
        get { return m_user_hero_data; }
    }

    public static HeroIcon Create()
    {
        return (HeroIcon)Create(IconType.Hero);
    }

    protected override void Awake()
    {
        base.Awake();

        m_selected_multi.gameObject.SetActive(false);
        m_selected_single.gameObject.SetActive(false);
        m_rarity_star_width = m_rarity_icon.width; //★の表示幅を参照しておく
        m_lock.gameObject.SetActive(false);
        m_leader_icon.gameObject.SetActive(false);

        // The marker array is filled here, so SelectMode and SelectedNum rely on Awake having run
        // first.
        m_selected_markers[(int)Marker.Single] = m_selected_single.gameObject;
        m_selected_markers[(int)Marker.Multi] = m_selected_multi.gameObject;
    }

    private void SetHeroData(int soldier_id)
    {
        // The server entry is taken only when heroList has the id; otherwise m_sv_hero_data keeps
        // its previous value, while the client entry is always reassigned.
        if ( BaseDataManager.GetBaseData().heroList.ContainsKey( soldier_id ) ) {
            m_sv_hero_data = BaseDataManager.GetBaseData().heroList[soldier_id];
        }
        m_cl_hero_data = DataTableManager.GetData<ClHeroData>(soldier_id);
    }
    private void SetDataNull()
    {
        m_cl_hero_data = null;
        m_sv_hero_data = null;
        m_user_hero_data = null;
    }
    /// <summary>
    /// アイコンに含まれる要素の表示状態を一括で設定
    /// </summary>
    /// <param name="active"></param>
    private void SetWidgetsHeroSetState(bool active)
    {
        m_hero_tex.gameObject.SetActive(active);
        m_hero_level.gameObject.SetActive(active);
        m_rarity_icon.gameObject.SetActive(active);
        m_hero_type_frame.gameObject.SetActive(active);
        m_hero_type_icon.gameObject.SetActive(active);

        // The caption and level-shortage labels are hidden whatever value active has.
        m_not_set_label.gameObject.SetActive(false);
        m_level_shortage.gameObject.SetActive(false);
    }

    /// <summary>
    /// ヒーローのテクスチャーを切り替える
    /// </summary>
    /// <param name="hero_id"></param>
    /// <param name="awoken"></param>
    private void SetHeroTex( int hero_id, bool awoken)
    {
        Awoken = awoken;
        ClHeroData clHeroData = DataTableManager.GetData<ClHeroData>(hero_id);
        // The awoken flag chooses between the completed and no-awakening textures at S_SIZE, and
        // Awoken records that choice for callers.
        HeroAwakeningTypeDef type = awoken ? HeroAwakeningTypeDef.COMPLETED : HeroAwakeningTypeDef.NO;
        string path = HeroUtil.GetTexturePath( clHeroData.character_id, m_tex_size, type);

        SetTexture( path ) ;
    }

    private void SetRarityStars()
    {
        SetRarityStars((int)m_user_hero_data.rarity);
    }

    private void SetRarityStars(int rarity)
    {
        m_rarity_icon.gameObject.SetActive(true);
        // The sprite width becomes rarity times one star's width; for example, a 20-unit star and
        // rarity 4 give 80.
        m_rarity_icon.width =  rarity * m_rarity_star_width;
        Rarity = rarity;
    }

    /// <summary>
    /// 最初のレアリティから、星を表示させる
    /// ガチャとかの表示に使う
    /// </summary>
    /// <param name="hero_id"></param>
    private void SetRarityStarsHeroID( int hero_id)
    {
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
        SetRarityStars( (int)hero.init_rarity );
    }

    /// <summary>
    /// レアリティ部分の表示/非表示を個別に操作する
    /// </summary>
    /// <param name="active"></param>
	public void SetActiveRarityStars(bool active)
	{
		m_rarity_icon.gameObject.SetActive(active);
	}

    /// <summary> 
    /// 大文字キャプションが存在するアイコンのキャプションをセットする 
    /// </summary>
    /// <param name="caption"></param>
    public void SetGeneralCaption(string caption)
    {
        // Only the empty string hides the caption; any other text, including spaces, is shown.
        if (caption == string.Empty)
        {
            m_not_set_label.gameObject.SetActive(false);
        }
        else
        {
			m_not_set_label.gameObject.SetActive(true);
            m_not_set_label.text = caption;
        }
    }
	
	/// <summary> 
	/// アイコンの種類となる枠を明示的にセットする。
	/// </summary>
	private void SetHeroFrame()
	{
		// Needs m_sv_hero_data to be set, and takes the awakening state from HeroUtil instead of
		// from a caller flag.
		bool is_awoken = HeroUtil.IsAwoken( m_sv_hero_data.id );
		SetHeroFrame( is_awoken );
	}

	/// <summary> 
	/// アイコンの種類となる枠を明示的にセットする。
	/// </summary>
	private void SetHeroFrame( bool is_awoken )
	{
		m_hero_type_frame.gameObject.SetActive(true);
		m_hero_type_frame.spriteName = HeroUtil.GetHeroIconFrameName( m_sv_hero_data.id, is_awoken );
		m_hero_type_icon.gameObject.SetActive(true);
		m_hero_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( m_sv_hero_data.id, is_awoken );
	}
    /// <summary>
    /// アイコンの枠の表示を個別に操作する
    /// </summary>
    public void SetActiveHeroFrame( bool active )
    {
        m_hero_type_frame.gameObject.SetActive( active );
        m_hero_type_icon.gameObject.SetActive( active );
    }

    /// <summary> 
    /// ユーザーのデータからヒーローのレベルを設定する 
    /// </summary>
    private void SetHeroLevel()
    {
        // Uses the same cap lookup as SetHero: the level cap for the user's rarity, or 0 when the
        // rarity table has no entry for that rarity.
        if (BaseDataManager.GetBaseData().heroRarityList.ContainsKey(m_user_hero_data.rarity))
        {
            SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[m_user_hero_data.rarity];
            SetHeroLevel(m_user_hero_data.level, rarityData.levelcap);
        }
        else
        {
            SetHeroLevel(m_user_hero_data.level, 0);
        }
    }

    /// <summary> 
    /// 原則、ユーザーデータから兵士レベルを表示する
    /// ただしキャラ紹介画面などはまだユーザーデータが取れていない場合がある
    /// そのため表示するキャラクターのデフォルトのレベルを設定する
    /// </summary>
    /// <param name="level"></param>
    private void SetHeroLevel(int level, int max_level)
    {
        m_hero_level.gameObject.SetActive(true);

        // A level at or above the cap gets a red effect color, otherwise black; for example, level
        // 40 with cap 40 is red, and with a cap of 0 every non-negative level is red.
        if( level >= max_level )
        { m_hero_level.effectColor = Color.red; }
        else
        { m_hero_level.effectColor = Color.black; }
        
        // ForceUpdateColor is called after the effect color changes, so the icon object must carry
        // an NGUIColorInheritance component.
        GetComponent<NGUIColorInheritance>().ForceUpdateColor();

        string lvText = Localization.Get( "COMMON_ICON_LEVEL" );
        // The localized format receives the level as argument 0.
        m_hero_level.text = string.Format( lvText , level );
        Level = level;
    }

	/// <summary> 
	/// アイコン内のレベル表記を表示する/しないを切り替える
	/// </summary>
	/// <param name="active"></param>
	public void SetActiveHeroLevel(bool active)
	{
		m_hero_level.gameObject.SetActive(active);
	}

    private void SetNone()
    {
        SetDataNull();

        SetWidgetsHeroSetState(false);

        // Setting SelectedNum to 0 hides the current mode's marker; both markers are then hidden
        // explicitly so that neither stays visible.
        SelectedNum = 0;
        m_selected_multi.gameObject.SetActive(false);
        m_selected_single.gameObject.SetActive(false);
        
        m_lock.gameObject.SetActive(false);
        m_leader_icon.gameObject.SetActive(false); 
    }

    /// <summary>
    /// ユーザーが所持している兵士を設定する
    /// ユーザーの兵士を設定する場合、このメソッドを使ってください
    /// </summary>
    /// <param name="user_hero_data"></param>
    public void SetHero(SvUserHeroData user_hero_data, bool is_awoken, bool is_button=true)
    {
        // Every call hides the defeat overlay and both gauges, so SetDefeat and SetHPSkill must be
        // called again after SetHero.
        SetButtonStyle(is_button);
        m_defeat_obj.gameObject.SetActive(false);
        m_gauge_hp.gameObject.SetActive(false);
        m_gauge_skill.gameObject.SetActive(false);

        if (user_hero_data != null)
        {
            SetHeroData(user_hero_data.hero_id);
            m_user_hero_data = user_hero_data;

			SetWidgetsHeroSetState( true );
			// The texture and frame use the caller's awoken flag, not any value stored in
			// user_hero_data.
			SetHeroTex( user_hero_data.hero_id, is_awoken );
            SetRarityStars();
            SetHeroFrame( is_awoken );
            // The lock and leader badges show only when their flags equal 1.
            m_lock.gameObject.SetActive(user_hero_data.is_locked == 1);
            m_leader_icon.gameObject.SetActive(user_hero_data.is_leader == 1);

            // A missing rarity entry gives a cap of 0, which colors any non-negative level red.
            if (BaseDataManager.GetBaseData().heroRarityList.ContainsKey(user_hero_data.rarity))
            {
                SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[user_hero_data.rarity];
                SetHeroLevel(user_hero_data.level, rarityData.levelcap);
            }
            else
            {
                SetHeroLevel(user_hero_data.level, 0);
            }
        }
        else
        {
            SetNone();
        }
    }

    public void SetHero(int hero_id, int level, bool awoken, bool is_button=true)
    {
        SetButtonStyle(is_button);
        m_defeat_obj.gameObject.SetActive(false);
        m_gauge_hp.gameObject.SetActive(false);
        m_gauge_skill.gameObject.SetActive(false);

        SetHeroData(hero_id);
        // Without user data, the stars come from the hero's initial rarity, and UserData returns
        // null afterwards.
        m_user_hero_data = null;

		SetWidgetsHeroSetState( true );
        SetHeroTex(hero_id, awoken);
        if(m_sv_hero_data != null)
            SetRarityStars(m_sv_hero_data.init_rarity);
        if (m_cl_hero_data != null)
		    SetHeroFrame( awoken );

        // max_level stays 1 when the server entry is missing or its rarity entry is null; for
        // example, level 1 without server data is then colored red.
        int max_level = 1;
        if (m_sv_hero_data != null)
        {
            SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[m_sv_hero_data.init_rarity];
            if (rarityData != null)
            {
                max_level = rarityData.levelcap;
            }
        }
        SetHeroLevel(level, max_level);
    }
    /// <summary>
    /// 死亡演出
    /// </summary>
    public void SetDefeat()
    {
        // SetButtonStyle(false) turns off the button style along with showing the overlay, and the
        // next SetHero call hides the overlay again.
        m_defeat_obj.gameObject.SetActive(true);
        SetButtonStyle(false);
    }

    /// <summary>
    /// ゲージの長さの設定
    /// HPとスキルの二つをIconに表示されたとする
    /// </summary>
    /// <param name="hp"></param>
    /// <param name="skill"></param>
    public void SetHPSkill(float hp, float skill)
    {
        // Both gauges are shown together, and the values go straight to UISlider.value without
        // clamping here.
        m_gauge_hp.gameObject.SetActive(true);
        m_gauge_hp.value = hp;
        m_gauge_skill.gameObject.SetActive(true);
        m_gauge_skill.value = skill;
    }

    public void SetFriendHero(SvFriendProfileData friend, bool is_button = true)
    {
        // A fresh SvUserHeroData built from the friend profile lets the normal user-hero path draw
        // the icon; user_hero_id is -1, the same value HeroInfoAttachmentPart uses when it has no
        // hero.
        m_user_hero_data = new SvUserHeroData();
        m_user_hero_data.rarity = friend.hero_rarity;
        m_user_hero_data.level = friend.hero_level;
        m_user_hero_data.hero_id = friend.hero_id;
        m_user_hero_data.hp = friend.hero_hp;
        m_user_hero_data.atk = friend.hero_atk;
        m_user_hero_data.cannon_interval = friend.hero_cannon_interval;
        m_user_hero_data.cannon_skill = friend.hero_cannon_skill;
        m_user_hero_data.user_hero_id = -1;

        // The friend's awakening value is cast to HeroAwakeningTypeDef and turned into the awoken
        // flag by HeroUtil.
        bool is_awoken = HeroUtil.IsAwoken( (HeroAwakeningTypeDef)friend.hero_awakening );
        SetHero(m_user_hero_data, is_awoken, is_button);
    }


    /// <summary>
    /// Extend_OpenHeroInfo registers this as the info window's close callback; it redraws the lock
    /// badge from m_user_hero_data and reapplies any attached HeroIconExtend_UnableSelect.
    /// </summary>
    private void OnClose_HeroInfoWindow()
    {
        if (m_user_hero_data != null)
        {
			this.m_lock.gameObject.SetActive (m_user_hero_data.is_locked == 1);

            //  Extend_UnableSelectを使用していた場合は警告色の制御を再度行う
            HeroIconExtend_UnableSelect extend_component = this.gameObject.GetComponent<HeroIconExtend_UnableSelect>();
            if (extend_component != null)
            {
                extend_component.enabled = true;
                extend_component.Apply();
            }
        }
    }

    /// <summary>
    /// CreateやSetHeroのタイミングでこのメソッドを呼んで
    /// アイコンを押したらキャラステータスをポップアップする機能をつける
    /// </summary>
    public void Extend_OpenHeroInfo(bool by_long_push, bool enable_lock_button = true)
    {
        // Getting or adding the component keeps one HeroIconExtend_HeroInfo per icon, so repeated
        // calls only update its settings and its close callback.
        HeroIconExtend_HeroInfo extend_component = this.gameObject.GetComponent<HeroIconExtend_HeroInfo>();
        if (extend_component == null)
        {
            extend_component = this.gameObject.AddComponent<HeroIconExtend_HeroInfo>();
        }
        extend_component.openByLongPush = by_long_push;
        extend_component.enableLockButton = enable_lock_button;
        extend_component.onCloseHeroWindow = this.OnClose_HeroInfoWindow;
    }

    public void Extend_UnableSelect(HeroIconExtend_UnableSelect.Situation situation)
    {
        HeroIconExtend_UnableSelect extend_component = this.gameObject.GetComponent<HeroIconExtend_UnableSelect>();
        if ( extend_component == null)
        {
            extend_component = this.gameObject.AddComponent<HeroIconExtend_UnableSelect>();
        }
        extend_component.situation = situation;
        
        // Situation.None disables the component without calling Apply; any other situation enables
        // it and applies it at once.
        if (situation == HeroIconExtend_UnableSelect.Situation.None)
        {
            extend_component.enabled = false;
            return;
        }
        extend_component.enabled = true;
        extend_component.Apply();

    }

    public void Extend_UnableSelect_Refresh()
    {
        // Unlike Extend_UnableSelect, this always enables and applies the component with the
        // situation already stored, and a newly added component is applied with its default
        // situation.
        HeroIconExtend_UnableSelect extend_component = this.gameObject.GetComponent<HeroIconExtend_UnableSelect>();
        if (extend_component == null)
        {
            extend_component = this.gameObject.AddComponent<HeroIconExtend_UnableSelect>();
        }
        
        extend_component.enabled = true;
        extend_component.Apply();

    }
    
    public void Extend_SetShipFrame(ClShipData ship_data)
    {
        // A null ship restores the hero frame from server data; otherwise the type icon shows the
        // ship's category icon and the frame is hidden.
        if (ship_data == null)
        {
            SetHeroFrame();
            return;
        }
        else
        {
             m_hero_type_icon.spriteName = ship_data.category_icon_name;
             // The type icon moves to the frame's parent before the frame is deactivated, so
             // hiding the frame does not take the icon with it.
             m_hero_type_icon.gameObject.transform.parent = m_hero_type_frame.gameObject.transform.parent;
             m_hero_type_icon.gameObject.SetActive(true);
             m_hero_type_frame.gameObject.SetActive(false);
        }
    }

}
