/*
 * Builds and shows a dialog listing license text. OpenDialog creates the window from a prefab,
 * then runs Setup, then opens it. Setup fills the title, wires the close button and fills the
 * label from two text assets. Pressing close plays a sound and starts the window's close. When the
 * close finishes, OnClosed destroys the window, so each OpenDialog call makes a new instance.
 */
using UnityEngine;

//==============================================================
/**
コピーライト表記作成ダイアログのクラス
*/
//==============================================================
public class CopyRightDialog : WindowContentBase {
	//==============================================================
	#region -Fields
	
	/**
	ライセンス表記のテキスト
	@var		m_license_text */
	[SerializeField]
	private TextAsset m_license_text = null;

	/**
	ライセンス表記のテキスト
	@var		m_license_text_font */
	[SerializeField]
	private TextAsset m_license_text_font = null;

	/**
	  テキスト部分のラベル
	@var		m_text */
	[SerializeField]
	private UILabel m_text = null;

	/**
	閉じるボタン
	@var		m_close_button */
	[SerializeField]
	private UIEventListener m_close_button = null;
	
	/**
	スクロールバー
	@var		m_scroll_view */
	[SerializeField]
	private UIScrollView m_scroll_view = null;

	#endregion Fields
	//==============================================================
	#region -Methods
	//--------------------------------------------------------------
	/**
	セットアップ
	*/
	//--------------------------------------------------------------
	public void Setup()
	{
		//タイトルを入れる
		this.SetTitle(Localization.Get("OPTION_COPYRIGHT"));
		
		// Assignment replaces any handler already on the listener, so only OnClose runs for a tap.
		this.m_close_button.onClick = this.OnClose;

		// Both assets must be assigned, because their text is read without a null check; the
		// second text follows the first after one newline.
		string str = m_license_text.text;
		str += "\n" + m_license_text_font.text;
		
		//色
		ColorCode.ApplyColor_String( ref str, ColorType.JackBlack );
		
		// The whole color-tagged string goes into one label, so the scroll view scrolls a single
		// tall widget.
		this.m_text.text = str;
		//スクロールビューの上にスクロールを持っていく
		this.m_scroll_view.contentPivot = UIWidget.Pivot.Top;
		// ResetPosition must follow setting the pivot so the scroll starts at the top of the
		// freshly filled text.
		this.m_scroll_view.ResetPosition();
	}
	//--------------------------------------------------------------
    /**
    ウィンドウのオープンが終わった時に呼ばれるコールバック
    */
	//--------------------------------------------------------------
	protected override void OnOpend() {
		//--オープン終了--
		base.OnOpend();
	}

	//--------------------------------------------------------------
    /**
    ウィンドウのクローズ終了時に呼ばれるコールバック
    */
	//--------------------------------------------------------------
	protected override void OnClosed() {
		//--クローズ---
		base.OnClosed();
		
		//破棄する
		this.DestroyWindow();
	}
	//--------------------------------------------------------------
	/**
	閉じるボタンをタッチした時のイベント
	@param	me			このイベントを発生させるオブジェクト
	*/
	//--------------------------------------------------------------
	private void OnClose( GameObject me )
	{
		//効果音
		SeManager.PlaySelect();
		// This only starts closing; OnClosed runs after the close ends and destroys the window.
		base.Close();
	}
	#endregion Methods
	//==============================================================
	#region Functions
	//--------------------------------------------------------------
	/**
	コピーライト作成ダイアログを開く
	@return		ダイアログのインスタンス
	*/
	//--------------------------------------------------------------
	public static CopyRightDialog OpenDialog()
	{
		//ウィンドウの土台の生成
		CopyRightDialog ret = WindowBase.Create<CopyRightDialog>(
			"Assets/Resources/Prefabs/Interfaces/Option/copyright_dialog.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center,
			"dialog_copyright"
		);
		// Setup runs before Open so the text and handlers are in place when the window appears.
		ret.Setup();
		ret.Open();

		// The instance is returned still open; closing and destroying are handled by the dialog
		// itself.
		return ret;
	}
	#endregion Functions
}
