/*
 * Shows one item as an icon. SetItem stores the category and id, looks up ClItemData, and then
 * chooses the texture by category: hero, ship, training item, or anything else. It also writes the
 * count text and switches between the normal and training layouts. The extension methods attach
 * ItemIconExtend_UnableSelect, whose Apply decodes a set of flags and may lock the icon with a
 * reason text.
 */
using UnityEngine;

public class ItemIcon : IconBase
{
	private const int RARITY_STAR_WIDTH = 32;
	private const int ITEM_CATEGORY_HERO = 18;
	private const int ITEM_CATEGORY_SHIP = 17;
	public const string ITEM_ICON_HYBRID = "item_icon_itemset";
	public const string ITEM_ICON_TEX_PATH = "Assets/Download/Textures/Item/S/";
	#region -
	/// <summary>
	/// 最も手前のルートのゲームオブジェクト
	/// 非表示などを管理したい場合はこれ.
	/// </summary>
	[SerializeField]
	protected GameObject m_btn_root = null;

	[SerializeField]
	protected UISprite	m_spr_category;


	/// <summary>
	/// 通常アイテムのアイコン表示時に使うオブジェクト.
	/// </summary>
	[SerializeField]
	protected GameObject	m_root_normal;

	[SerializeField]
	protected UILabel		m_btn_num;
	
	[SerializeField]
	protected UISprite		m_unit_type;

	[SerializeField]
	protected UISprite		m_unit_frame;
	#endregion
	
	#region -
	/// <summary>
	/// 育成アイテムのアイコン表示時に使うオブジェクト.
	/// </summary>
	[SerializeField]
	protected GameObject	m_root_animal;
	
	[SerializeField]
	protected UISprite		m_animal_rarity;
	
	[SerializeField]
	protected UILabel		m_animal_num;
	#endregion
	
	#region Field
	private SvItemData	m_sv_item_data = null;
	
	private ClItemData	m_cl_item_data = null;
	#endregion
	
	#region Field
	protected int		m_item_category;
	protected int		m_item_id;
	
	private int def_tex_width;
	private int def_tex_height;
	#endregion
	
	#region Property
	public override IconType	IconType	{ get { return global::IconType.Item; } }
	public SvItemData SvData { get{ return m_sv_item_data; } }
	public ClItemData ClData { get{ return m_cl_item_data; } }
	#endregion
	
	#region Unity Method
	protected override void Awake()
	{
		base.Awake();

		// 初期サイズを記憶しておく.
		this.def_tex_height = m_main_texture.height;
		this.def_tex_width = m_main_texture.width;
	}
	#endregion
	
	#region Method
	/// <summary>
	/// Set from SvItemData.
	/// </summary>
	public void SetItem(SvItemData item_data)
	{
		m_sv_item_data = item_data;
		// Only this overload stores the server record. UpdateNum and the parameterless GetItemNum
		// read its count, so they need it set.
		SetItem(item_data.category, item_data.id, item_data.num);
	}
	
	public virtual void SetItem(int item_category, int id, int num)
	{
		m_item_category	= item_category;
		m_item_id		= id;
		// SetData must run first, because SetIconSprite and GetItemNum read m_cl_item_data.
		SetData(item_category);
		SetButton(num);
		SetTrainingItem(num, id);
	}
	
	protected void SetData(int item_category)
	{
		// Category -1 clears the data. The count text then becomes empty, and a non-training item
		// gets the fallback icon.
		if (item_category == -1)
		{
			m_cl_item_data = null;
			return;
		}
		//======================================
		// ItemData
		//======================================
		m_cl_item_data = DataTableManager.GetData<ClItemData>(item_category);
	}

#region **SetButton***********************************************************************
	/// <summary>
	/// Set button.
	/// </summary>
	/// <param name="num"></param>
	private void SetButton(int num)
	{
		SetIconSprite();
		
		// set num
		m_btn_num.text = GetItemNum(num);
		
	}
	
	public void UpdateNum()
	{
		// Uses the stored server record's count, not the number last passed to SetItem.
		m_btn_num.text = GetItemNum();
		
		if (m_animal_num != null)
		{
			m_animal_num.text = GetItemNum();
		}
		
	}
#endregion

#region **育成アイテム**
	/// <summary>
	/// 育成アイテム用のソフトカウントの表示切り替え
	/// </summary>
	/// <param name="num"></param>
	protected void SetTrainingItem(int num, int id)
	{
		// Switches layouts only when the training root is assigned; otherwise the normal root is
		// left unchanged.
		bool flg = ItemUtil.IsTrainingItem(m_item_category);

		if (m_root_animal != null)
		{
			m_root_animal.SetActive(flg);
			m_root_normal.SetActive(!flg);

			if (m_animal_rarity != null)
			{
				// Each rarity step adds 32 pixels of width, so rarity 3 gives 96.
				m_animal_rarity.width = ItemUtil.GetTrainingItemRarity(m_item_category, id) * RARITY_STAR_WIDTH;
			}

			if (m_animal_num != null)
			{
				m_animal_num.text = GetItemNum(num);
			}

		}
	}
#endregion
	
	protected void SetIconSprite()
	{
		// Sizes go back to the prefab values recorded in Awake.
		if( m_main_texture.width != this.def_tex_width)
		{
			m_main_texture.width = this.def_tex_width;
		}

		if( m_main_texture.height != this.def_tex_height)
		{
			m_main_texture.height = this.def_tex_height;
		}


		// Type and frame sprites are hidden by default and shown again only for hero items.
		if (m_unit_type != null)
		{
			m_unit_type.gameObject.SetActive( false );
			m_unit_frame.gameObject.SetActive( false );
		}

		if (m_item_category == ITEM_CATEGORY_HERO)
		{
			var tex_path = HeroUtil.GetTexturePath(m_item_id, CharacterData.CHARA_TEX_SIZE.S_SIZE);
			SetTexture(tex_path);

			m_spr_category.gameObject.SetActive( true );
			// Hero and ship items take the category sprite name from ClItemData, which must exist
			// for these categories.
			m_spr_category.spriteName = m_cl_item_data.item_icon_name;

			if (m_unit_type != null)
			{
				m_unit_type.spriteName = HeroUtil.GetHeroTypeIconName(m_item_id, HeroUtil.IsAwoken(m_item_id));
				m_unit_type.gameObject.SetActive( true );

				m_unit_frame.spriteName = HeroUtil.GetHeroIconShipFrameName(m_item_id);
				m_unit_frame.gameObject.SetActive( true );
			}
		}
		else if (m_item_category == ITEM_CATEGORY_SHIP)
		{
			// ship
			var tex_path = ShipBase.GetShipTexturePath(m_item_id, 1);
			SetTexture(tex_path);
			
			m_spr_category.gameObject.SetActive( true );
			m_spr_category.spriteName = m_cl_item_data.item_icon_name;
		}
		else if (ItemUtil.IsTrainingItem(m_item_category) == true )
		{
			// Training items use the fallback icon unless training data gives a name, for example
			// ITEM_ICON_TEX_PATH plus name plus ".png".
			string icon_path = ITEM_ICON_TEX_PATH + ITEM_ICON_HYBRID + ".png";
			SvItemTrainingData train = BaseDataManager.GetItemTraningData(m_item_category, m_item_id);
			if( train != null )
			{
				icon_path = ITEM_ICON_TEX_PATH + train.icon_s_name + ".png";
			}
			SetTexture(icon_path);

			m_spr_category.gameObject.SetActive( false );
		}
		else
		{
			string icon_path;
			// Missing item data falls back to the combined icon.
			if (m_cl_item_data == null)
			{
				icon_path = ITEM_ICON_TEX_PATH + ITEM_ICON_HYBRID + ".png";
			}
			else
			{
				icon_path = ITEM_ICON_TEX_PATH + m_cl_item_data.item_icon_name + ".png";
			}
			SetTexture(icon_path);

			m_spr_category.gameObject.SetActive( false );
		}
	}
	#endregion
	
	#region Utility
	protected string GetItemNum(int num)
	{
		// With no client data the count is blank; otherwise a count of 5 reads "×5".
		if (m_cl_item_data == null) return string.Empty;
		return "×" + num;
	}
	
	protected string GetItemNum() {
		return GetItemNum(m_sv_item_data.num);
	}

	protected string GetItemNum(SvItemData item_data)
	{
		return GetItemNum(item_data.num);
	}

	/// <summary>
	/// アイテムの所持数の表示非表示.
	/// </summary>
	/// <param name="flag"></param>
	public void SetNoneNumFlag( bool flag)
	{
		m_btn_num.gameObject.SetActive( flag );
		if (m_animal_num != null)
		{
			m_animal_num.gameObject.SetActive( flag );
		}
	}
	#endregion
	
	#region Extend System
	/// <summary>
	/// 拡張: 対象は選択不可能になります.
	/// 作りたてのアイテムに対し1度だけコールして使います.
	/// </summary>
	public void Extend_UnableSelect(ItemIconExtend_UnableSelect.Situation situation)
	{
		ItemIconExtend_UnableSelect obj = this.gameObject.GetComponent<ItemIconExtend_UnableSelect>();
		if( obj == null ) {
			obj = this.gameObject.AddComponent<ItemIconExtend_UnableSelect>();
		}
		// None leaves the lock disabled. Any other value enables it, and Apply then disables it
		// again if no flag applies.
		obj.situation = situation;
		if (situation == ItemIconExtend_UnableSelect.Situation.None)
		{
			obj.enabled = false;
		}
		else
		{
			obj.enabled = true;
			obj.Apply();
		}
	}

	public void Extend_UnableSelect_Refresh()
	{
		ItemIconExtend_UnableSelect obj = this.gameObject.GetComponent<ItemIconExtend_UnableSelect>();
		if( obj == null ) {
			obj = this.gameObject.AddComponent<ItemIconExtend_UnableSelect>();
		}
		// Re-evaluates the stored situation. On a freshly added component that is None, so Apply
		// leaves it disabled.
		obj.enabled = true;
		obj.Apply();
	}

	public void SetCampaignDraw()
	{
		var tmp = m_btn_num.text;
		// Wraps the current count text in colour markup; a later SetItem overwrites it.
		ColorCode.ApplyColor_String( ref tmp, ColorType.CampaignNo );
		m_btn_num.text = tmp;
	}
	#endregion
}

/// <summary>
/// アイコンに対する選択操作を封じる.
/// </summary>
[RequireComponent(typeof(ItemIcon))]
public class ItemIconExtend_UnableSelect : IconExtend_UnableSelect
{
	/// <summary>
	/// Flags can be combined, and Apply checks each set flag.
	/// </summary>
	[System.Flags]
	public enum Situation
	{
		None					= 0x0000,
		ComposeConsumeSelect	= 0x0001 ,		// キメラ合成のため、所持数に限りのあるアイテムから選択する
		CantCompose				= 0x0002 ,		// 合成不可能な素材
		ComposeNoMoreMaterial	= 0x0004 ,		// モンパス進化時に素材が所持数を使い果たした
		ComposeMonkeyLadyRarityLow	= 0x0008 ,	// 進化先の等級が低い=モンキーレディになれない
	}

	public ItemIconExtend_UnableSelect.Situation situation;

	public override void Apply()
	{
		bool b = false;

		// Flags are tested in the order returned, and the first flag that locks wins through
		// break. If none locks, setting enabled to false runs OnDisable and restores the button.
		var decompose = BitEnumExtension.BitEnum.ToEnumArray(situation);
		foreach( var d in decompose )
		{
			if( d == Situation.ComposeNoMoreMaterial )
			{
				DisableButton();
				target.m_state_label.text = Localization.Get( "ICON_NOMORE_MATERIAL" );	// もう足りない
				b = true;
				break;
			}
			else if( d == Situation.ComposeConsumeSelect )
			{
				// Locks only when the count is zero, and needs SvData set through
				// SetItem(SvItemData).
				if( ((ItemIcon)target).SvData.num == 0 )
				{
					DisableButton();
					target.m_state_label.text = Localization.Get("ITEM_ICON_NO_ITEM");
					b = true;
					break;
				}
			}
			else if( d == Situation.CantCompose )
			{
				DisableButton();
				target.m_state_label.text = Localization.Get( "ITEM_ICON_CANT_COMPOSE" );
				b = true;
				break;
			}
			else if( d == Situation.ComposeMonkeyLadyRarityLow )
			{
				DisableButton();
				target.m_state_label.text = Localization.Get( "ICON_MONKY_LADY_LOWER" );		// モンキーレディ以下
				b = true;
				break;
			}
		}

		this.enabled = b;
	}
}
