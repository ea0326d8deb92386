/*
 * Draws one slot cell for a ship's carried object. Setup shows either the object's icon and build
 * gauge or, for an empty slot, the ship level at which the slot opens; Exec refreshes the gauge.
 * When the remaining build time reaches zero, the cell finishes the upgrade itself: it raises the
 * object's level, copies attack and hp from level data and writes the object to UserDataManager.
 * Clicks go to the delegate passed to Setup, and only in the main sim.
 */
using System;
using UnityEngine;

public class SimShipInfoSubObjCell : MonoBehaviour
{
	[SerializeField] private GameObject m_icon_active;
	[SerializeField] private SimShipObjectIcon m_ship_obj_icon;
	[SerializeField] private GameObject m_gauge_root;
	[SerializeField] private UISprite m_build_gauge;
	[SerializeField] private UILabel m_build_time_label;

	[SerializeField] private GameObject m_icon_inactive;
	[SerializeField] private UILabel m_open_level;

	[SerializeField] private UIEventListener m_obj_button;

	public int		m_index;
	private Action<SimShipInfoSubObjCell> m_clickObjDelegate;
	public Action<SimShipInfoSubObjCell> ClickObjDelegate{ get{ return m_clickObjDelegate; } set{ m_clickObjDelegate = value; } }

	public bool m_upgrade_completed = false; // アップグレード完了後、データ更新が完了したかどうか
	
	#region MonoBehaviour methods
	private void Awake()
	{
		// Outside the main sim no click handler is added and the button is disabled.
		if( SimMain.GetSimMain() != null )
		{
			m_obj_button.onClick += OnClickObjButton;
		}
		else
		{
			// FriendSimMainWindowの場合はボタンを押せないようにする
			// ビュワーの挿入ボタンがそのまま使われます...?
			m_obj_button.GetComponent<UIButton>().isEnabled = false;
		}
	}
	#endregion

	#region Public methods

	public void Exec( SvShipObjectOne obj_data )
	{	
		if( obj_data != null )
		{
			SetBuildTimeGauge(obj_data);
		}
    }

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup(int slot, SvShipObjectOne obj_data, SvShipAllData ship_data, Action<SimShipInfoSubObjCell> clickObj = null)
    {
		m_index = slot;
		
		// A null callback keeps any delegate set earlier.
		if(clickObj != null)
		{
			ClickObjDelegate = clickObj;
		}
	
		bool is_active = obj_data != null;
		m_icon_active.SetActive( is_active );
		m_icon_inactive.SetActive( ! is_active );
		
		if( is_active )
		{
			SetTexture(obj_data.obj_id, obj_data.level);
			SetBuildTimeGauge(obj_data);
		}
		else
		{
			// ship_data is read only for empty slots.
			SetOpenLevel(slot, ship_data.ship_id, ship_data.level);
			SetBuildTimeGauge(null);
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// テクスチャを設定するメソッド
	/// </summary>
	private void SetTexture(int obj_id, int level)
	{
		if( m_ship_obj_icon != null )
		{
			m_ship_obj_icon.SetTexture(obj_id, level); // アイコンテクスチャ設定
		}
    }

	/// <summary>
	/// 建造時間ゲージを設定するメソッド
	/// </summary>
	private void SetBuildTimeGauge( SvShipObjectOne obj_data )
	{
		if( obj_data == null )
		{
			m_gauge_root.SetActive(false);
			m_build_time_label.gameObject.SetActive(false);
		}
		else
		{
			// Gauge and label show only while is_building is 1.
			m_gauge_root.SetActive(obj_data.is_building == 1);
			m_build_time_label.gameObject.SetActive(obj_data.is_building == 1);
			if( obj_data.is_building == 1 )
			{
				SetTime(obj_data);
			}
		}
    }

	/// <summary>
	/// 時間を設定するメソッド
	/// </summary>
	private void SetTime( SvShipObjectOne obj_data )
	{
		TimeSpan remain_time = TimeUtil.GetDateTime(obj_data.last_build_end_time) - TimeUtil.Now;

		// Truncated to whole seconds, so 0.7 s left becomes 0 and completes the upgrade here.
		Int32 remain_span = ((Int32)(remain_time.TotalSeconds));
		if( remain_span > 0 )
		{
			m_build_time_label.text = SimFunc.GetTimeString(remain_span);
			SetGauge(obj_data, remain_span);
		}
		else
		{
			CompleteUpgrade(obj_data);
		}
	}
	
	/// <summary>
	/// アップグレード完了時の処理を行うメソッド
	/// </summary>
	public void CompleteUpgrade( SvShipObjectOne obj_data )
	{
		// Set here and never cleared in this class.
		m_upgrade_completed = true;
		// obj_data is changed in place, so holders of the same object see the new level; clearing
		// is_building hides the gauge.
		obj_data.level++;
		obj_data.is_building = 0;

		// 把握してるユーザオブジェクトのデータを更新
		SvShipObjectLevelData sv_obj_data = BaseDataManager.GetSvShipObjectLevelData( obj_data.obj_id ,obj_data.level );
		obj_data.atk = sv_obj_data.atk;
		obj_data.hp  = sv_obj_data.hp;

		UserDataManager.UpdateShipobj(obj_data, obj_data.user_ship_id);
		SetTexture(obj_data.obj_id, obj_data.level);
		SetBuildTimeGauge(obj_data);
	}

	/// <summary>
	/// ゲージを設定するメソッド
	/// </summary>
	private void SetGauge( SvShipObjectOne obj_data, Int32 remain_time )
	{
		SvShipObjectLevelData next_data = BaseDataManager.GetSvShipObjectLevelData(obj_data.obj_id, obj_data.level + 1);
		float one = next_data.time;
		// Done ratio is 1 - remaining / the next level's full time; e.g. 150 s left of 600 fills
		// 0.75.
		m_build_gauge.fillAmount = 1f - ( remain_time / one );// 建造割合計算
	}

	/// <summary>
	/// 解放条件テキストをセットするメソッド
	/// </summary>
	private void SetOpenLevel( int slot, int ship_id, int level )
	{
		int open_level = GetOpenLevel(slot, ship_id, level);
		if(open_level > 0)
		{
			string text = Localization.Get("SHIP_OBJ_OPEN_LEVEL");
			m_open_level.text = string.Format(text, open_level);
		}
		else
		{
			m_icon_inactive.SetActive(false);
		}
	}

	/// <summary>
	/// 解放できるレベルを取得する
	/// </summary>
	private int GetOpenLevel(int slot, int ship_id, int level)
	{
		int open_level = 0;
		// Scans from the current level up to below SHIP_LEVEL_MAX for the first whose obj_list
		// entry at this slot is not LOCK; 0 means none was found, and the inactive icon is then
		// hidden.
		for(int i = level; i < SimDef.SHIP_LEVEL_MAX; ++i)
		{
			SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, i);
			if(ship_level_data != null && ship_level_data.obj_list.Length > slot &&	ship_level_data.obj_list[slot] != (int)SIM_SHIP_OBJECT_STATUS.LOCK)
			{
				open_level = i;
				break;
			}
		}

		return open_level;
	}

	/// <summary>
	/// 船の機能ボタンが押された時
	/// </summary>
	private void OnClickObjButton(GameObject go)
	{
		SeManager.PlaySelect();
		if(ClickObjDelegate != null)
		{
			ClickObjDelegate(this);
		}
	}

	#endregion
}
