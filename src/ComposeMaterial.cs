/*
 * Keeps the material slots of a compose or evolve screen. Each source icon that is accepted, hero
 * or item, gets a new clickable copy that is seated in the next slot root. m_org_icon_list and
 * m_material_icon_list stay aligned index for index. AddMaterial appends to both lists, while
 * RemoveFromOrg or a click on a copy removes by index, and every change re-runs UpdateIconList to
 * renumber and re-seat the copies. An item's count drops by one when it is added and is restored
 * by RemoveIndex or Reset, but not by Clear.
 */
using UnityEngine;
using System.Collections.Generic;


public class ComposeMaterial : MonoBehaviour
{
	[SerializeField] private UILabel m_title = null;
	[SerializeField] private UILabel m_no_hero = null;
	[SerializeField] private GameObject m_cursor = null;
	[SerializeField] private Transform[] m_icon_roots = null;
	[SerializeField] private UISprite[] m_icon_bases = null;

	private List<Compose.ComposeIconBase> m_org_icon_list = new List<Compose.ComposeIconBase>();
	private List<IconBase> m_material_icon_list = new List<IconBase>();
	private System.Action m_callback = null;
	private int m_rarity;
	/// <summary>
	/// Non-Evolve slots use index 0. Evolve mode indexes this array directly by m_rarity, so
	/// m_rarity must be between 0 and 5.
	/// </summary>
	private string[] m_icon_base_name = new string[]{
		"icon_bg_02",
		"icon_bg_rarity_01",
		"icon_bg_rarity_02",
		"icon_bg_rarity_03",
		"icon_bg_rarity_04",
		"icon_bg_rarity_05",
	};

	/// <summary>
	/// Set the specified callback.
	/// </summary>
	/// <param name="callback">Callback method.</param>
	public void SetMode(ComposeSelectType type, ComposeSelectMode mode, System.Action callback)
	{
		m_callback = callback;

		// Base mode gives back every selection through Reset and hides all slot backgrounds.
		// Material mode shows the cursor only while no material is selected.
		switch (mode) {
			case ComposeSelectMode.Base:
				Reset();
				m_cursor.gameObject.SetActive(false);
				foreach (var icon in m_icon_bases){
					icon.gameObject.SetActive(false);
				}
				break;
			case ComposeSelectMode.Material:
				m_cursor.gameObject.SetActive(m_org_icon_list.Count == 0);
				for(int i = 0; i < m_icon_bases.Length; ++i) {
					if (type == ComposeSelectType.Evolve) {
						// For example, with m_rarity 3, slots 0 to 2 are shown with the third
						// rarity background and every later slot is hidden.
						m_icon_bases[i].gameObject.SetActive(i < m_rarity);
						m_icon_bases[i].spriteName = m_icon_base_name[m_rarity];
					} else {
						m_icon_bases[i].gameObject.SetActive(true);
						m_icon_bases[i].spriteName = m_icon_base_name[0];
					}
				}
				break;
			case ComposeSelectMode.HeroInfo:
				m_cursor.gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Add the material.
	/// </summary>
	/// <param name="icon">Icon.</param>
	public void AddMaterial( Compose.ComposeIconBase icon )
	{
		// Each slot root holds at most one material, so once every root is filled, further adds
		// are ignored.
		if(m_org_icon_list.Count >= m_icon_roots.Length)
		{
			return;
		}

		// This is an exact type comparison. Anything that is not exactly ComposeHeroIcon is cast
		// to ComposeItemIcon.
		if( icon.GetType() == typeof(Compose.ComposeHeroIcon) )
		{
			if( ((Compose.ComposeHeroIcon)icon).icon == null )
			{
				return;
			}

			HeroIcon new_icon = HeroIcon.Create();

			SvUserHeroData data = ((Compose.ComposeHeroIcon)icon).UserData;

			new_icon.SetHero(data, HeroUtil.IsAwoken(data.hero_id), true);
			new_icon.eventClicked = OnClickIcon;
			// The copy starts at the source icon's position, so the AutoMoveIcon call in
			// UpdateIconList animates it from there into its slot.
			new_icon.transform.position = ((Compose.ComposeHeroIcon)icon).icon.transform.position;

			m_material_icon_list.Add(new_icon);
		}
		else
		{			
			if( ((Compose.ComposeItemIcon)icon).icon == null )
			{
				return;
			}
						
			ItemIcon new_icon = IconBase.Create<ItemIcon>(IconType.Item);
			
			SvItemData data = ((Compose.ComposeItemIcon)icon).SvData;
			
			// One unit of the item's stack is reserved on the shared data object. RemoveIndex and
			// Reset add it back.
			data.num--;
					
			new_icon.SetItem(data);
			new_icon.SetNoneNumFlag(false);
			new_icon.eventClicked = OnClickIcon;
			new_icon.transform.position = ((Compose.ComposeItemIcon)icon).icon.transform.position;
			
			m_material_icon_list.Add(new_icon);
		}

		m_cursor.gameObject.SetActive(false);
		// Both lists are appended in the same order, so index i in each list refers to the same
		// material.
		m_org_icon_list.Add(icon);
		UpdateIconList();
	}

	/// <summary>
	/// Removes from the organization.
	/// </summary>
	/// <param name="icon">Icon.</param>
	public void RemoveFromOrg( Compose.ComposeIconBase icon )
	{
		// The match is by reference, so only the exact source object that was added is found.
		int index = m_org_icon_list.FindIndex(o => icon == o);
		if( index >= 0 )
		{
			RemoveIndex(index);
		}
	}

	/// <summary>
	/// Gets the list.
	/// </summary>
	/// <returns>The list.</returns>
	public List<IconBase> GetMaterialList()
	{
		// This returns the live list rather than a copy, so later adds and removals show through.
		return m_material_icon_list;
	}

	/// <summary>
	/// Updates the icon list.
	/// </summary>
	private void UpdateIconList()
	{
		// For example, after the first of three materials is removed, the remaining heroes shift
		// down and are relabelled 1 and 2.
		for (int i = 0; i < m_org_icon_list.Count; i++)
		{
			if( m_org_icon_list[i].GetType() == typeof(Compose.ComposeHeroIcon) )
			{
				((Compose.ComposeHeroIcon)m_org_icon_list[i]).SelectMode = HeroIcon.Marker.Multi;
				((Compose.ComposeHeroIcon)m_org_icon_list[i]).SelectedNum = i + 1;
			}
	
			// Copies at index i are reparented to slot root i and moved there, so a removal closes
			// the gap.
			var icon_transform = m_material_icon_list[i].transform;
			icon_transform.parent = m_icon_roots[i];
			icon_transform.localScale = Vector3.one;
			
			ComposeSelect.AutoMoveIcon(m_material_icon_list[i], m_icon_roots[i].position, false, null);
			
			m_material_icon_list[i].SetDepth(5);            
		}
	}

	/// <summary>
	/// Raises the click icon event.
	/// </summary>
	/// <param name="icon">Icon.</param>
	private void OnClickIcon( IconBase icon )
	{
		// Clicks are ignored while a composition is running, so the selection cannot change
		// mid-compose.
		if(ComposeSelect.IsComposing())
		{
			return;
		}

		int index = m_material_icon_list.FindIndex(o => icon == o);
		if( index >= 0 )
		{
			RemoveIndex(index);
			if( m_callback != null )
			{
				m_callback();
			}
		}
	}

	/// <summary>
	/// Removes the index.
	/// </summary>
	/// <param name="index">Index.</param>
	private void RemoveIndex( int index )
	{
		// アイコンを失くす
		Vector3 dest_pos = Vector3.zero;

		// Undoes AddMaterial: a hero's selection number is cleared, or an item's unit is returned.
		// The copy flies back to the source icon, or to the world origin if that icon no longer
		// exists.
		if( m_org_icon_list[index].GetType() == typeof(Compose.ComposeHeroIcon) )
		{
			((Compose.ComposeHeroIcon)m_org_icon_list[index]).SelectedNum = 0;
			if( ((Compose.ComposeHeroIcon)m_org_icon_list[index]).icon )
			{
				dest_pos = ((Compose.ComposeHeroIcon)m_org_icon_list[index]).icon.transform.position;
			}
		}
		else
		{
			((Compose.ComposeItemIcon)m_org_icon_list[index]).SvData.num++;
			if( ((Compose.ComposeItemIcon)m_org_icon_list[index]).icon )
			{
				dest_pos = ((Compose.ComposeItemIcon)m_org_icon_list[index]).icon.transform.position;
			}
		}

		GameObject go = m_material_icon_list[index].gameObject;
		// Detaching the click handler keeps the copy from being clicked and removed again while it
		// is flying away.
		m_material_icon_list[index].eventClicked = null;
		// The object is captured before RemoveAt, and it is destroyed only when the move-back
		// animation completes.
		ComposeSelect.AutoMoveIcon(m_material_icon_list[index], dest_pos, false, () => Destroy(go));

		m_org_icon_list.RemoveAt(index);
		m_material_icon_list.RemoveAt(index);

		UpdateIconList();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		// Copies are destroyed at once, with no fly-back, but hero numbers and item counts are
		// still restored.
		foreach( IconBase icon in m_material_icon_list )
		{
			Destroy(icon.gameObject);
		}

		foreach( Compose.ComposeIconBase icon in m_org_icon_list )
		{
			if( icon.GetType() == typeof(Compose.ComposeHeroIcon) )
			{
				((Compose.ComposeHeroIcon)icon).SelectedNum = 0;
			}
			else
			{
				((Compose.ComposeItemIcon)icon).SvData.num += 1;
			}
		}

		m_material_icon_list.Clear();
		m_org_icon_list.Clear();
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		// Unlike Reset, this leaves hero selection numbers and item counts as they are.
		foreach( IconBase icon in m_material_icon_list )
		{
			Destroy(icon.gameObject);
		}
		
		m_material_icon_list.Clear();
		m_org_icon_list.Clear();
	}

	/// <summary>
	/// Sets the rarity.
	/// </summary>
	/// <param name="rarity">Rarity.</param>
	public void SetRarity(int rarity) {
		// SetMode reads this value in Material mode for Evolve, so it must be set before that
		// call.
		m_rarity = rarity;
	}

	public void SetTitle(ComposeSelectType type) {
		m_title.text = type == ComposeSelectType.Evolve ? Localization.Get("EVOLUTION_SACRIFICE") : Localization.Get("COMPOSE_SACRIFICE");
		m_no_hero.text = type == ComposeSelectType.Evolve ? Localization.Get("EVOLUTION_NO_HERO_CONSUME") : Localization.Get("COMPOSE_NO_HERO_CONSUME");
	}

	/// <summary>
	/// Returns the slot root that the next added material will occupy, or null when all roots are
	/// filled.
	/// </summary>
	public Transform GetNextNode() {
		if (m_material_icon_list.Count < m_icon_roots.Length) {
			return m_icon_roots[m_material_icon_list.Count];
		}
		return null;
	}
}
