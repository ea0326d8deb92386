/*
 * Friend-code search panel. Awake clears the input, hides the not-found message, disables the
 * search button, attaches the button and input handlers and fills in the localized captions. Each
 * input edit re-checks whether the button is enabled, and a click raises eventSearch with the
 * entered number. The owner reports back through SetSearchResult and can parent result cells with
 * AddCell.
 */
using System;
using UnityEngine;

// フレンド検索画面
public class FriendSearch : MonoBehaviour
{
	private const int FRIEND_CODE_LENGTH = 9;

	public event Action<int> eventSearch;

	[SerializeField]private UILabel  m_title;
	[SerializeField]private UILabel  m_not_found;
	[SerializeField]private UILabel  m_input_caption;
	[SerializeField] private UIButton m_search_button;
	[SerializeField]private UIInput  m_input;
	[SerializeField]private UILabel  m_search_button_label;
	[SerializeField]private UILabel  m_my_id_caption;
	[SerializeField]private UILabel  m_my_id;
	[SerializeField]private Transform m_cell_root;

	private int my_friend_code;

	private void Awake()
	{
		m_input.label.text = string.Empty;
		m_not_found.gameObject.SetActive( false );
		m_search_button.isEnabled = false;
		eventSearch = null;

		// 検索ボタンにイベント登録
		EventDelegate.Add( m_search_button.onClick, OnClicked_Search );
		EventDelegate.Add( m_input.onChange, OnChanged_Input );

		// string setting
		m_title.text = Localization.Get("FRIEND_SEARCH_TITLE");
		m_not_found.text = Localization.Get("FRIEND_SEARCH_NOT_FOUND_MESSAGE");
		m_input_caption.text = Localization.Get("FRIEND_SEARCH_INPUT_CAPTION");
		m_search_button_label.text = Localization.Get("FRIEND_SEARCH_SEARCH_BTN");
		m_my_id_caption.text = Localization.Get("FRIEND_SEARCH_MY_ID_CAPTION");
	}

	public void SetMyFriendCode( int my_friend_code )
	{
		this.my_friend_code = my_friend_code;
		m_my_id.text = this.my_friend_code.ToString();
	}

	public void SetActive(bool is_active){ this.gameObject.SetActive( is_active );}

	public void AddCell( Transform cell )
	{
		cell.parent = m_cell_root;
		cell.localPosition = Vector3.zero;
		cell.localScale = Vector3.one;
		cell.localRotation = Quaternion.identity;
	}

	public void SetSearchResult( bool is_find ) { m_not_found.gameObject.SetActive( !is_find ); }

	private void OnClicked_Search()
	{
		if ( eventSearch != null ){
			eventSearch( m_input.value.ToInt() );
		}
	}

	private void OnChanged_Input()
	{
		bool valid = false;
		// The button is enabled only for exactly nine characters that differ from the code set by
		// SetMyFriendCode. For example, with 123456789 set, typing 123456789 keeps it disabled.
		// Nine digits stay below int.MaxValue, so such a value fits an int.
		if ( m_input.value.Length == FRIEND_CODE_LENGTH ) {
			int freig_code = int.Parse( m_input.value );
			valid = (freig_code != my_friend_code);
		}
		m_search_button.isEnabled = valid;
	}
}
