/*
 * When clicked, opens the hero picture-book web page for the hero and rarity last given to
 * SetData. The dialog is created inside a named UI group, and that group is cleared when the web
 * view reports it is closing.
 */
using UnityEngine;

public class HeroPictureBookButton : MonoBehaviour {
	#region Serialize ////////////////////
	[SerializeField] UIEventListener m_button;
	#endregion

	#region member ///////////////////////
	private int m_hero_id;
	private int m_rarity;
	#endregion

	#region 初期化 ///////////////////////
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		if (m_button != null) {
			// Replaces any handler already set on the listener.
			m_button.onClick = OnClick_PictureBook;
		}
	}
	#endregion

	#region public method ///////////////////////
	public void SetData(int hero_id, int rarity)
	{
		m_hero_id = hero_id;
		m_rarity = rarity;
	}
	#endregion

	#region call back ///////////////////////
	/// <summary>
	/// 図鑑ボタン押下
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClick_PictureBook(GameObject go)
	{
		SeManager.PlayOpenWindow();
		// The group name must match the one ClearGroup uses below, or the dialog created in this
		// group is not removed on close.
		UIManager.BeginGroup("hero_picture_book");
		GameObject obj = UIManager.Create(
			"Assets/Resources/Prefabs/Interfaces/Sim/hero_picturebook.prefab",
			PANEL_TYPE.UI_DIALOG);
		UIManager.EndGroup();
		HeroPictureBookWebview picBook = obj.GetComponent<HeroPictureBookWebview> ();
		// The URL is built from whatever SetData stored last. If SetData was never called, both
		// values are 0.
		picBook.Open(m_hero_id, m_rarity);
		picBook.eventClose = () => {
			UIManager.ClearGroup("hero_picture_book");
		};
	}
	#endregion
}
