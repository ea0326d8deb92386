// =====================================================
// include
// =====================================================

using UnityEngine;


// =====================================================
// クラス
// =====================================================
/// <summary>
/// 船配置情報編集UI
/// </summary>
public class EditShipUI : MonoBehaviour
{
	#region private Variable

	// 内容 :親の船のルートオブジェクト(位置情報を設定し、これをアクティブにすると表示されるためのもの)
	[SerializeField]
	private GameObject			m_parent_root;


	// 以下、各ボタン
	[SerializeField]
	private UIEventListener		m_delete_button;
	[SerializeField]
	private UIEventListener		m_info_button;
	[SerializeField]
	private UIEventListener		m_change_button;


	// 以下、各ラベル
	[SerializeField]
	private	UILabel				m_placement_name;
	[SerializeField]
	private UILabel				m_ship_name;
	[SerializeField]
	private	UILabel				m_level;

	#endregion



	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init()
	{
		// ルートオブジェクトを非表示
		m_parent_root.SetActive( false );


		// 各ボタンにアクションを登録
		m_delete_button.onClick		= OnDelete;
		// Each button's onClick is assigned, replacing any earlier handler.
		m_info_button.onClick		= OnInfo;
		m_change_button.onClick		= OnChange;

		// With the collider off, clicks no longer reach the info button's listener.
		if ( EditMain.IsBootScene )
		{
			// 船情報ボタン使えるのはエディターを表示しているところからだけ
			UIButton	btn = m_info_button.GetComponent<UIButton>();
			btn.enabled = false;
			btn.collider.enabled = false;
			btn.SetState( UIButtonColor.State.Disabled, true );
		}
	}





	#region public method

	/// <summary>
	/// 表示処理
	/// </summary>
	/// <param name="wrapper">表示対象情報</param>
	public void Show( EditShipWrapper wrapper )
	{
		// 指定情報の各名前のラベルを設定
		m_level.text				= wrapper.Level.ToString();
		m_placement_name.text		= wrapper.PLACEMENT_NAME;
		// The ship name comes from the wrapped ship's server data, not from the wrapper itself.
		m_ship_name.text			= wrapper.Ship.m_sv_ship_data.ship_name;


		// 船配置情報からスクリーン座標を算出してオブジェクトの表示位置を動かす
		var	screen_pos	= Camera.main.WorldToScreenPoint( wrapper.Position );
		var	panel		= GetComponent<UIPanel>();

		// Turns the pixel offset from the screen centre into panel units; for example, a 1920-wide
		// screen and a 960-wide panel turn screen x 1440 into (1440 - 960) / 2 = 240.
		float	local_x	= (screen_pos.x - Screen.width * 0.5f ) / ( Screen.width / panel.width );
		float	local_y	= (screen_pos.y - Screen.height * 0.5f ) / ( Screen.height / panel.height );
		var local_temp	= new Vector3( local_x, local_y, 0.0f );

		// The position is set before the root is activated, so the panel first appears at the new
		// spot.
		m_parent_root.transform.localPosition = local_temp;


		// オブジェクトを表示
		m_parent_root.SetActive( true );
	}


	/// <summary>
	/// 非表示処理
	/// </summary>
	public void Hide()
	{
		// Also hides every attack range circle and the arrow, so each button action below clears
		// them as well.
		m_parent_root.SetActive( false );

		AttackRangePool.HideAttackRangeCircleAll();
		EditMain.Instance.EditUI.Arrow.Hide();
	}
	
	
	#endregion





	// 以下、各ボタンのアクション
	private void OnDelete( GameObject obj )
	{
		// Hide runs before the fleet manager call, so the panel is closed whatever the manager
		// does next.
		Hide();

		EditMain.Instance.FleetSetMng.DeleteShip();
	}

	private void OnInfo( GameObject obj )
	{
		Hide();

		EditMain.Instance.FleetSetMng.ShowShipInfo();
	}

	private void OnChange( GameObject obj )
	{
		Hide();

		EditMain.Instance.FleetSetMng.ChanageShip();
	}
}
