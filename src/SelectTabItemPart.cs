/*
 * Displays one icon cell of a tab menu list. Setup clears previous callbacks, then fills each
 * widget from a TabItemData, hiding parts whose values are negative or empty. The icon texture is
 * loaded by path through the asset bundle manager; while the icon has no texture, Update retries
 * each frame and fades the icon in once it loads. The bundle for the current path is unloaded when
 * the path changes and when the object is destroyed. Clicks pass this part to the item or info
 * delegate.
 */
using UnityEngine;

public class SelectTabItemPart : MonoBehaviour
{
	public UIEventListener m_item_button;

	[SerializeField]
	private UIEventListener m_info_button;

	[SerializeField]
	private UITexture m_item_icon;

	[SerializeField]
	private UILabel m_item_name;

	[SerializeField]
	private UICustomLabel m_text_01;

	[SerializeField]
	private UILabel m_text_02;

	[SerializeField]
	private UILabel m_level_label;

	[SerializeField]
	private UISprite m_unit_frame;

	[SerializeField]
	private UISprite m_unit_icon;

	[SerializeField]
	private UISprite m_rarity_icon;

	[SerializeField]
	private UILabel m_cant_set_label;

	[SerializeField]
	private UISprite m_leader_icon;

	public int m_item_index;

	public SELECT_TAB_MENU_TYPE m_tab_menu_type;

	public TabItemData m_tab_item_data;

	/// <summary>
	/// Filled in Awake with every child widget; SetColor and SetDepth walk this array.
	/// </summary>
	private UIWidget[] m_widgets = new UIWidget[0];

	/// <summary>
	/// Path of the icon in use: SetTexture skips a repeat path, and OnDestroy unloads it.
	/// </summary>
	private string m_crnt_pict_path = string.Empty;

	/// <summary>
	/// Width of a single star, read in Awake before SetRarity resizes the sprite.
	/// </summary>
	private int m_rarity_star_width;

	private System.Action<SelectTabItemPart> m_ItemButtonDelegate;

	protected System.Action<SelectTabItemPart> m_InfoButtonDelegate;

	private System.Collections.Generic.IEnumerator<Texture2D> m_pict_loader;

	public System.Action<SelectTabItemPart> ItemButtonDelegate
	{
		get
		{
			return m_ItemButtonDelegate;
		}
		set
		{
			m_ItemButtonDelegate = value;
		}
	}

	public System.Action<SelectTabItemPart> InfoButtonDelegate
	{
		get
		{
			return m_InfoButtonDelegate;
		}
		set
		{
			m_InfoButtonDelegate = value;
		}
	}

	private void Awake()
	{
		m_widgets = base.gameObject.GetComponentsInChildren<UIWidget>();
		m_rarity_star_width = m_rarity_icon.width;
		if (m_item_button != null)
		{
			m_item_button.onClick = OnClickItem;
		}
		if (m_info_button != null)
		{
			m_info_button.onClick = OnClickInfo;
		}
	}

	private void Update()
	{
		// Retries while the icon has no texture, which covers a first load in SetTexture that
		// returned null.
		if (m_item_icon != null && m_item_icon.mainTexture == null)
		{
			m_item_icon.mainTexture = ResourceLoader.Load(m_crnt_pict_path) as Texture2D;
			if (m_item_icon.mainTexture != null)
			{
				m_item_icon.alpha = 0f;
				// Fades over 0.2 seconds from the alpha of 0 just set up to 1.
				TweenAlpha tweenAlpha = TweenAlpha.Begin(m_item_icon.gameObject, 0.2f, 1f);
				tweenAlpha.SetStartToCurrentValue();
				// After the fade, the icon's colour is refreshed through NGUIColorInheritance when
				// that component exists.
				tweenAlpha.onFinished.Add(new EventDelegate(ForceUpdateColor));
			}
		}
	}

	private void ForceUpdateColor()
	{
		NGUIColorInheritance colorInheritance = GetComponent<NGUIColorInheritance>();
		if ((bool)colorInheritance)
		{
			colorInheritance.UpdateChild(m_item_icon);
		}
	}

	private void OnDestroy()
	{
		AssetBundleData.Unload(m_crnt_pict_path, true);
	}

	private void Init()
	{
		// SetButton assigns only non-null delegates, so clearing here stops a reused part from
		// keeping old callbacks.
		ItemButtonDelegate = null;
		InfoButtonDelegate = null;
		m_leader_icon.gameObject.SetActive(false);
		m_info_button.gameObject.SetActive(false);
	}

	public void Setup(TabItemData data, System.Action<SelectTabItemPart> select_item = null, System.Action<SelectTabItemPart> select_info = null)
	{
		Init();
		m_tab_item_data = data;
		SetTexture(data.texture_path);
		SetName(data.name);
		SetFrame(data.unit_type, data.id, data.is_awoken);
		SetLevel(data.level);
		SetCrewNum(data.crew_num, data.crew_capacity);
		SetRarity(data.rarity);
		m_info_button.gameObject.SetActive(data.is_info_button);
		m_leader_icon.gameObject.SetActive(data.is_leader);
		m_cant_set_label.text = data.none_text;
		// A non-empty none_text greys the item; an empty one keeps it white.
		SetColor(data.none_text == string.Empty);
		SetButton(select_item, select_info);
	}

	private void SetColor(bool active)
	{
		Color color = ((!active) ? Color.gray : Color.white);
		foreach (UIWidget widget in m_widgets)
		{
			// The cannot-set label keeps its own colour.
			if (widget != m_cant_set_label)
			{
				widget.color = color;
			}
		}
	}

	public void SetDepth(int depth)
	{
		foreach (UIWidget widget in m_widgets)
		{
			// Adds to each widget's depth rather than setting it, so two calls with 10 raise every
			// depth by 20.
			widget.depth += depth;
		}
	}

	public void SetDepth(UIWidget panel)
	{
		if (panel != null)
		{
			SetDepth(panel.depth);
		}
	}

	private void SetButton(System.Action<SelectTabItemPart> select_item = null, System.Action<SelectTabItemPart> select_info = null)
	{
		if (select_item != null)
		{
			ItemButtonDelegate = select_item;
		}
		if (select_info != null)
		{
			InfoButtonDelegate = select_info;
		}
	}

	public void SetName(string name)
	{
		// An empty name hides the label.
		m_item_name.gameObject.SetActive(name != string.Empty);
		if (name != string.Empty)
		{
			m_item_name.text = name;
		}
	}

	private void SetTexture(string path)
	{
		// A null path or the current path keeps the existing texture and bundle.
		if (path == null || path.Equals(m_crnt_pict_path))
		{
			return;
		}
		// The old bundle is unloaded only while a texture is showing.
		if (m_item_icon.mainTexture != null)
		{
			m_item_icon.mainTexture = null;
			AssetBundleData.Unload(m_crnt_pict_path, true);
		}
		m_crnt_pict_path = path;
		AssetBundleManager.LoadFile(path, true);
		Texture2D texture2D = ResourceLoader.Load(m_crnt_pict_path) as Texture2D;
		// A missing texture leaves the icon transparent, and Update keeps retrying the load.
		if (texture2D == null)
		{
			m_item_icon.mainTexture = null;
			m_item_icon.alpha = 0f;
		}
		else
		{
			m_item_icon.mainTexture = texture2D;
			m_item_icon.alpha = 1f;
		}
	}

	private void SetFrame(int unit_category, int hero_id, bool is_awoken)
	{
		// A negative unit type, the data default of -1, hides both frame and type icon.
		m_unit_frame.gameObject.SetActive(unit_category >= 0);
		m_unit_icon.gameObject.SetActive(unit_category >= 0);
		if (unit_category >= 0)
		{
			m_unit_frame.spriteName = HeroUtil.GetHeroIconFrameName(hero_id, is_awoken);
			m_unit_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, is_awoken);
		}
	}

	private void SetLevel(int level)
	{
		// Levels of zero or below hide the label.
		m_level_label.gameObject.SetActive(level > 0);
		if (level > 0)
		{
			string format = Localization.Get("COMMON_ICON_LEVEL");
			m_level_label.text = string.Format(format, level);
		}
	}

	private void SetCrewNum(int crew_num, int crew_capacity)
	{
		// The label hides when capacity is zero or below, but its text is still set; crew 3 of 5
		// shows the follower icon followed by 3/5.
		m_text_01.gameObject.SetActive(crew_capacity > 0);
		m_text_01.SetTagText("<icon=font_follower_icon_20>" + crew_num + "/" + crew_capacity);
	}

	private void SetRarity(int rarity)
	{
		m_rarity_icon.gameObject.SetActive(rarity > 0);
		if (rarity > 0)
		{
			// Width grows with rarity: with a 20-pixel star, rarity 3 gives 60.
			m_rarity_icon.width = m_rarity_star_width * rarity;
		}
	}

	private void OnClickItem(GameObject go)
	{
		// Without a delegate the click does nothing, not even the select sound.
		if (m_ItemButtonDelegate != null)
		{
			SeManager.PlaySelect();
			m_ItemButtonDelegate(this);
		}
	}

	private void OnClickInfo(GameObject go)
	{
		if (m_InfoButtonDelegate != null)
		{
			SeManager.PlaySelect();
			m_InfoButtonDelegate(this);
		}
	}
}
