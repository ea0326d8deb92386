/*
 * Drives the information panel that lists a tapped object's stats. Callers build the list in
 * order: BeginInfo releases pooled parts of the list's type, AddInfoHeader and AddInfoBody append
 * rows taken from EditPartsPool, and EndInfo shows the list and lays it out. SetShipInfo fills the
 * fixed ship labels from an EditShipWrapper. Closing hides the list together with every attack
 * range circle, then notifies the fleet set manager.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 戦艦情報リスト.
/// </summary>
public class EditInfoUI : MonoBehaviour
{
	//-------------------------------------------------------------------------
	// 変数宣言.
	//-------------------------------------------------------------------------
	[SerializeField]
	private UIEventListener m_close_butotn = null;
	[SerializeField]
	private EditList		m_info_list = null;
	[SerializeField]
	private UILabel			m_placement_name_label = null;
	[SerializeField]
	private UILabel			m_ship_name_label = null;
	[SerializeField]
	private UILabel			m_ship_lv_label = null;
	[SerializeField]
	private UILabel			m_ship_id_label = null;
	[SerializeField]
	private UILabel			m_ship_type_label = null;
	[SerializeField]
	private UILabel			m_slot_num_label = null;
	[SerializeField]
	private UILabel			m_hp_label = null;

	//-------------------------------------------------------------------------
	// メソッド.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// Init must run before the close button works; the assignment replaces any handler already
		// on onClick instead of adding to it.
		m_close_butotn.onClick = OnClose;
	}

	//-------------------------------------------------------------------------
	// UIイベント.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 閉じるタップ.
	/// </summary>
	private void OnClose(GameObject obj)
	{
		// Hiding goes through EditList.Hide, which saves the scroll bar value so the next EndInfo
		// reopens the list at the same scroll position.
		HideInfoList();

		// FleetSetManager通知.
		EditMain.Instance.FleetSetMng.OnClick_INFO_CLOSE();
	}
	/// <summary>
	/// 戦艦情報.
	/// </summary>
	public void SetShipInfo(EditShipWrapper wrapper)
	{
		// Nothing is null-checked here, so the wrapper, its Ship and its server ship data must all
		// exist.
		m_placement_name_label.text		= wrapper.PLACEMENT_NAME;
		m_ship_name_label.text			= wrapper.Ship.m_sv_ship_data.ship_name;
		m_ship_lv_label.text			= wrapper.Level.ToString();

		EditShip ship = wrapper.Ship;
		// Type, slot count and max HP are requested from the EditShip on each call, not cached, so
		// a second call shows current values.
		m_ship_id_label.text			= ship.m_ship_id.ToString();
		m_ship_type_label.text			= ship.GetShipType().ToString();
		m_slot_num_label.text			= ship.GetShipObjectSlotCount().ToString();
		m_hp_label.text					= ship.CalcMaxHP().ToString();
	}

	//-------------------------------------------------------------------------
	// 情報リスト.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 情報リストを隠す.
	/// </summary>
	public void HideInfoList()
	{
		m_info_list.Hide();
		AttackRangePool.HideAttackRangeCircleAll();
	}
	/// <summary>
	/// 情報リスト開始.
	/// </summary>
	public void BeginInfo()
	{
		m_info_list.Relase();
	}
	/// <summary>
	/// 情報リスト終了.
	/// </summary>
	public void EndInfo()
	{
		m_info_list.Show();
		// Repostion also applies the scroll bar value saved by the last Hide.
		m_info_list.Repostion();
	}
	/// <summary>
	/// 情報の見出し.
	/// </summary>
	public void AddInfoHeader(string name)
	{
		// 戦艦名.
		GameObject		 header_obj = EditPartsPool.GetParts(EditPartsType.INFO_HEADER_PARTS);
		m_info_list.AddChild(header_obj);

		// The pooled header prefab must carry EditInfoListHeaderPart; if it did not, head would be
		// null and Init would throw.
		EditInfoListHeaderPart head = header_obj.GetComponent<EditInfoListHeaderPart>();
		head.Init();
		head.SetName(name);
	}
	/// <summary>
	/// 情報の本体.
	/// </summary>
	public void AddInfoBody(Dictionary<string,string> dict)
	{
		// One body row per key, added in the dictionary's enumeration order, which .NET does not
		// promise to match insertion order; an empty dictionary adds no rows.
		foreach(string key in dict.Keys)
		{
			GameObject	body_obj  = EditPartsPool.GetParts(EditPartsType.INFO_BODY_PARTS);
			m_info_list.AddChild(body_obj);

			EditInfoListBodyPart body = body_obj.GetComponent<EditInfoListBodyPart>();
			body.Init();
			body.SetName(key);
			body.SetValue(dict[key]);
		}
	}
}
