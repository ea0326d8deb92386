/*
 * Shows a hero's crew slots as a row of up to ten soldier icons inside a grid, with a background
 * and a collider that act together as one button. Awake builds a pool of ten sprites by cloning
 * the single sprite found under the grid. Init then parks every grid child outside the grid and
 * hides it. SetHero calls Init and moves back into the grid only as many pooled sprites as it
 * needs. It picks each sprite by whether the slot holds a crew member, is open but empty, or is
 * not yet open. Clicks reach eventSlotClicked through OnButtonClicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HeroCrewSlot : MonoBehaviour
{
    const int MAX_CREW_ICON = 10;
    /// <summary> スロット有り</summary>
    const string ACTIVE_ICON_SPR_NAME = "icon_soldier";
    /// <summary> スロット無し</summary>
    const string INACTIVE_ICON_SPR_NAME = "icon_soldier_none";
    /// <summary> 未開放スロット有り</summary>
    const string FUTURE_ICON_SPR_NAME = "icon_soldier_frame";
    /// <summary> ボタンが有効時用の背景</summary>
    const string BG_ENABLE_SPR_NAME = "common_button_24";
    /// <summary> 無効時用背景</summary>
    const string BG_UNABLE_SRP_NAME = "common_frame_57";

    /// <summary> 兵士枠（アイコン）を格納するslot</summary>
    public UIGrid m_slot;

    [SerializeField] private UILabel m_title;
    [SerializeField] private UIEventListener m_listener;
    [SerializeField] private UISprite m_bg;
    [SerializeField] private BoxCollider m_collider;

    public System.Action eventSlotClicked;

    private List<UISprite> m_crew_icons;

    /// <summary> 兵士枠（アイコン）サイズ調整比率</summary>
    public float icon_scaling = 0.7f;

    private void Awake()
    {
        if (m_listener != null)
        {
            m_listener.onClick = this.OnButtonClicked;
        }
        m_title.text = Localization.Get("COMPOSE_CREW_SLOT");

        // 兵士枠のSpriteを10コ生成しとく
        var duplicate = m_slot.GetComponentInChildren<UISprite>();
        // The sprite already under the grid is the template; nine clones plus the template fill
        // the list to MAX_CREW_ICON, with the template added last.
        m_crew_icons = new List<UISprite>(MAX_CREW_ICON);
        CreateAndAddIcon(MAX_CREW_ICON - 1, duplicate);
        m_crew_icons.Add(duplicate);

        Init();
    }
    /// <summary>
    /// 兵士枠を複製生成して、リストに入れる
    /// </summary>
    private void CreateAndAddIcon( int num, UISprite dupricate)
    {
        for (int i = 0; i < num ; i++)
        {
            var icon    = GameObject.Instantiate( dupricate.gameObject ) as GameObject;
            m_crew_icons.Add( icon.GetComponent<UISprite>() );
            // Clones are parented to this object rather than to the grid, and they stay hidden
            // until SetHero adds them to the grid.
            icon.transform.parent = transform;
            icon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// どの兵士も配備していない状態を作る
    /// </summary>
    public void Init()
    {
        //兵士枠は全部非表示に
        foreach ( var slot_icon in m_slot.GetChildList() )
        {
            // Each icon is moved out of the grid and hidden, and SetHero moves back only the icons
            // it needs.
            slot_icon.parent = this.transform;
            slot_icon.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 兵士枠表示
    /// </summary>
    /// <param name="hero">ユーザーの所持しているヒーローの一つ</param>
    public void SetHero( SvUserHeroData hero, bool future=false )
    {
        Init();

        // 今助けてる仲間
        SvSoldierTeamObj soldier = UserDataManager.Soldiers[hero.user_hero_id];
		
		int slot_num = hero.slot_num;
		if ( future ) {
			// 未開放含め最大スロット数
			int rarity_index = hero.rarity - hero.evolve_count;
			// With future set, the count becomes the maximum slot count of the rarity table entry
			// indexed by rarity minus evolve_count; for example, rarity 5 with 2 evolutions reads
			// entry 3.
			SvHeroRarityData rare_data = BaseDataManager.GetBaseData().heroRarityList[rarity_index];
			slot_num = rare_data.max_slot_num;
		}

        // 以下UICrewSkillBonusLabelを参考に実装
        if( slot_num > MAX_CREW_ICON ) slot_num = MAX_CREW_ICON ;

        // The list holds exactly MAX_CREW_ICON sprites, so the count was clamped to ten before
        // this loop indexes it.
        for (int i = 0; i < slot_num; i++)
        {
            var icon_tr = m_crew_icons[i].transform;
            m_slot.AddChild( icon_tr );
            icon_tr.localScale = Vector3.one * icon_scaling;
            icon_tr.gameObject.SetActive(true);
            // Each icon is drawn one depth above the background so that it renders on top of it.
            m_crew_icons[i].depth = m_bg.depth + 1;
            // Worked example: hero.slot_num 4, future maximum 6 and 2 crew members give icons 0
            // and 1 the active sprite, icons 2 and 3 the empty sprite, and icons 4 and 5 the frame
            // sprite.
            if ( i < soldier.crew_list.Length  )
            {
                m_crew_icons[i].spriteName = ACTIVE_ICON_SPR_NAME;// スロット有り
            }
            else if ( i < hero.slot_num )
            {
                m_crew_icons[i].spriteName = INACTIVE_ICON_SPR_NAME;// スロット無し
            }
            else
            {
                m_crew_icons[i].spriteName = FUTURE_ICON_SPR_NAME; // 未開放のスロット
            }
        }

    }
    /// <summary>
    /// ボタンを無効になる
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        // The background sprite and the collider are both optional; turning off the collider stops
        // clicks, and any UIButtonColor on the same object is switched along with it.
        if (m_bg != null)
        {
            if (enable) m_bg.spriteName = BG_ENABLE_SPR_NAME;
            else m_bg.spriteName = BG_UNABLE_SRP_NAME;
        }

        if (m_collider != null)
        {
            var button = m_collider.gameObject.GetComponent<UIButtonColor>();
            if (button != null)
            {
                button.enabled = enable;
            }
            m_collider.enabled = enable;
        }
    }


    /// <summary>
    /// 兵士枠（アイコン）リストを返します
    /// </summary>
	public List< UISprite > GetCrewIcons()
	{
		return m_crew_icons;
	}
	
	/// <summary>
	/// ボタンが押されたときのデリゲート
	/// </summary>
	/// <param name="go"></param>
	private void OnButtonClicked( GameObject go )
	{
        // The select sound plays only when a handler is attached, so a click on a slot with no
        // handler makes no sound.
        if (eventSlotClicked != null)
        {
            SeManager.PlaySelect();
            eventSlotClicked();
        }
	}
}
