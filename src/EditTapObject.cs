/// <summary>
/// エディットシーンタップオブジェクトクラス.
/// </summary>
using UnityEngine;

/// <summary>
/// Base for edit-scene tappables: it adds a name, level and ship index to SimTapObject and uses
/// them for the victory condition UI. Each subclass supplies its victory target type, and
/// ShowVictoryUI asks the fleet set manager whether this object is already a chosen condition,
/// keyed by that type, ship_index and m_index.
/// </summary>
public abstract class EditTapObject : SimTapObject
{
	public string obj_name; // 名前　
	public int level;       // レベル
	public int ship_index;

	/// <summary>
	/// 読み込み.
	/// </summary>
	public void Load( string name, int level, int ship_index, int index, TAP_OBJ_TYPE obj_type)
	{
		obj_name	= name;
		this.level = level;
		// These three fields are set before the base load and are what ShowVictoryUI displays and
		// looks up.
		this.ship_index =ship_index;

		base.Load( obj_type, index );
	}
	/// <summary>
	/// 勝利条件UI表示.
	/// </summary>
	protected void ShowVictoryUI()
	{
		if(EditMain.Instance.m_victory_mode_on)
		{
			bool select_on = EditMain.Instance.FleetSetMng.HasVictoryCondition(GetVitoryCondTgtType(), ship_index, m_index);
			// Only objects loaded with TAP_OBJ_TYPE.SHIP are flagged as ships.
			bool is_ship = (m_obj_type == TAP_OBJ_TYPE.SHIP);
			EditMain.Instance.EditUI.VictoryCond.Show(obj_name, level, this.transform.position, select_on, is_ship);
		}
	}
	/// <summary>
	/// 勝利条件UI非表示.
	/// </summary>
	protected void HideVictoryUI()
	{
		// Unlike ShowVictoryUI, hiding does not check victory mode.
		EditMain.Instance.EditUI.VictoryCond.Hide();
	}

	protected abstract VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType();
}
