// =====================================================
// include
// =====================================================

using UnityEngine;


// =====================================================
// クラス
// =====================================================
/// <summary>
/// 勝利条件編集UI
/// </summary>
public class EditVictoryCondUI : MonoBehaviour
{
	#region private Variable

	// 内容 :親の船のルートオブジェクト(位置情報を設定し、これをアクティブにすると表示されるためのもの)
	[SerializeField]
	private GameObject		m_parent_root;


	// 以下、各ボタン
	[SerializeField]
	private UIEventListener	m_delete_button;
	[SerializeField]
	private UIEventListener m_info_button;
	[SerializeField]
	private UIEventListener m_set_cond_button;


	// 以下、各ラベル
	[SerializeField]
	private UILabel			m_level;
	[SerializeField]
	private UILabel			m_name;

	#endregion




	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init()
	{
		// ルートオブジェクトを非表示
		m_parent_root.SetActive( false );


		// 各ボタンにアクションを登録
		m_delete_button.onClick			= OnDlete;
		m_info_button.onClick			= OnInfo;
		m_set_cond_button.onClick		= OnSetCondition;

		// Show later sets this button from is_enable_info, so this disabled state lasts only until
		// the first Show.
		if ( EditMain.IsBootScene )
		{
			// エネミー船情報ボタン使えるのはエディターを表示しているところからだけ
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
	/// <param name="name">表示対象の名前</param>
	/// <param name="level">表示対象のレベル</param>
	/// <param name="pos">表示対象の表示位置情報</param>
	/// <param name="is_already_set">勝利条件が設定済みか</param>
	/// <param name="is_enable_info">情報ボタンを有効にするか</param>
	public void Show
	(
		string	name,
		int		level,
		Vector3	pos,
		bool	is_already_set,
		bool	is_enable_info
	)
	{
		// 指定情報の各名前のラベルを設定
		m_name.text		= name;
		m_level.text	= level.ToString();


		// 船配置情報からスクリーン座標を算出してオブジェクトの表示位置を動かす
		var	screen_pos	= Camera.main.WorldToScreenPoint( pos );
		var	panel		= GetComponent<UIPanel>();

		// Same centre-offset mapping as the ship panel; for example, a 1080-high screen and a
		// 540-high panel turn screen y 270 into (270 - 540) / 2 = -135.
		float	local_x	= (screen_pos.x - Screen.width * 0.5f ) / ( Screen.width / panel.width );
		float	local_y	= (screen_pos.y - Screen.height * 0.5f ) / ( Screen.height / panel.height );
		var local_temp	= new Vector3( local_x, local_y, 0.0f );

		m_parent_root.transform.localPosition = local_temp;


		// ボタンの状態を変更
		SetButtonState( m_delete_button, is_already_set );
		SetButtonState( m_info_button, is_enable_info );
		SetButtonState( m_set_cond_button, !is_already_set );


		// オブジェクトを表示
		m_parent_root.SetActive( true );
	}


	/// <summary>
	/// 非表示処理
	/// </summary>
	public void Hide()
	{
		// Hiding also clears the attack range circles and the arrow shared with the ship panel.
		m_parent_root.SetActive( false );

		AttackRangePool.HideAttackRangeCircleAll();
		EditMain.Instance.EditUI.Arrow.Hide();
	}


	/// <summary>
	/// ボタンの状態を設定
	/// </summary>
	/// <param name="button">変更対象のボタン</param>
	/// <param name="is_enable">有効 or 無効</param>
	private void SetButtonState( UIEventListener button, bool is_enable )
	{
		// The UIButton and its collider are switched together; the collider is what blocks clicks,
		// and passing true applies the new look at once.
		var	btn	= button.GetComponent<UIButton>();

		btn.enabled = is_enable;
		btn.collider.enabled = is_enable;

		// Enabling also restores the Normal look, undoing an earlier Disabled state.
		if ( is_enable )	{ btn.SetState( UIButtonColor.State.Normal, true ); }
		else				{ btn.SetState( UIButtonColor.State.Disabled, true ); }
	}
	
	
	#endregion





	// 以下、各ボタンのアクション
	private void OnDlete( GameObject obj )
	{
		// Each action hides the panel first, then calls the fleet manager.
		Hide();

		EditMain.Instance.FleetSetMng.DeleteVictoryCondition();
	}

	private void OnInfo( GameObject obj )
	{
		Hide();

		// Calls the same ShowShipInfo as the ship panel's info button.
		EditMain.Instance.FleetSetMng.ShowShipInfo();
	}

	private void OnSetCondition( GameObject obj )
	{
		Hide();

		// Called with no arguments, unlike the explicit overload used by the main UI.
		EditMain.Instance.FleetSetMng.SetVictoryCondition();
	}
}
