/*
 * Builds the gacha lineup preview once the textures load. SetItems starts a texture bundle load
 * and arms a Procedure that Update runs every frame. When the load enumerator ends, pickup heroes
 * become cells and semi-pickup heroes become icons, and then the table is shown. It also fills the
 * explanation and rate labels, sends back button clicks to onClose, and unloads the textures on
 * destroy.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaItemPreviewList : MonoBehaviour
{
	[SerializeField]
	private GameObject pickup_hero_cell_prefab;
	[SerializeField]
	private GachaItemPreviewIconTable icon_table;
	[SerializeField]
	private UITable table;
	[SerializeField]
	private UIGrid cell_grid;
	[SerializeField]
	private UIEventListener[] back_btn;
	[SerializeField]
	private UILabel explanation;
	[SerializeField]
	private UILabel star_5;
	[SerializeField]
	private UILabel star_4;
	[SerializeField]
	private UILabel star_3;

	public Action onClose;

	IEnumerator wait_for_load;

	string[] m_tex_pathes;

	private SvGachaLineup[] m_lineup;

	private Procedure m_proc = new Procedure();

	private void Awake()
	{
		// The table stays disabled until its cells exist, and WaitForLoad enables it.
		table.enabled = false;

		foreach (var item in back_btn)
		{
			item.onClick = OnClick_Close;
		}
	}

	public void SetItems(SvGachaLineup[] lineup)
	{
		m_lineup = lineup;
		// Entries without hero_data leave a null path at that index.
		m_tex_pathes = new string[m_lineup.Length];

		for (int i = 0; i < m_tex_pathes.Length; i++)
		{
			if (m_lineup[i].hero_data == null)
				continue;

			m_tex_pathes[i] = HeroUtil.GetTexturePath(m_lineup[i].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.M_SIZE);
		}

		// Stepped one MoveNext per frame by WaitForLoad.
		wait_for_load = AssetBundleManager.WaitForLoad(m_tex_pathes);

		m_proc.Func = WaitForLoad;

		table.gameObject.SetActive(false);
	}

	public void SetExplanation(string explanation)
	{
		this.explanation.text = explanation;
	}

	public void SetRate(float star_5, float star_4, float star_3)
	{
		// Two decimals with a percent sign; for example 3 gives "3.00%".
		this.star_5.text = string.Format("{0:f2}%", star_5);
		this.star_4.text = string.Format("{0:f2}%", star_4);
		this.star_3.text = string.Format("{0:f2}%", star_3);
	}

	private void WaitForLoad()
	{
		// MoveNext returning true means the load is still running.
		if (wait_for_load.MoveNext())
			return;

		foreach (var item in m_lineup)
		{
			if (item.hero_data == null)
				continue;

			// Pickup is tested before semi-pickup, so a hero marked as both becomes a cell.
			if (item.is_pickup == (int)GachaUtil.HeroPickup.Pickup)
			{
				var go = GameObject.Instantiate(pickup_hero_cell_prefab) as GameObject;
				var cell = go.GetComponent<GachaItemPreviewCell>();
				cell.SetItem(item.hero_data);
				cell_grid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
			}
			else if (item.is_semi_pickup == (int)GachaUtil.HeroPickup.Pickup)
			{
				icon_table.AddItem(item);
			}
		}

        icon_table.AdjustBgSize();
		table.gameObject.SetActive(true);
		table.enabled = true;

		// Clearing Func makes the build happen once.
		m_proc.Func = null;
	}

	private void OnClick_Close(GameObject go)
	{
		if (onClose != null) onClose();
	}

	private void Update()
	{
		m_proc.Execute();
	}

	private void OnDestroy()
	{
		AssetBundleManager.UnloadFile(m_tex_pathes);
	}

}
