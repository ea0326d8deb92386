/*
 * Fills the profile tab of the option window from user data once, in Awake: name, rank,
 * experience, CP, transfer ID and the leader hero's icon. It also wires the picture book,
 * download, user-name and Google Play buttons. The achievements button is shown only while Google
 * Play sign-in holds: OnEnable and the sign-in callback show it, and Update hides it. Download
 * hides this panel, opens the download UI group and loads the download scene additively.
 * DownloadEnd tears all of that down on completion, disable or destroy. A finished name change
 * sets IsChanagedUserName, which OptionWindow reads when it closes.
 */
using System;
using UnityEngine;

public class OptionContents01 : MonoBehaviour
{
	[SerializeField]UILabel m_player_name;
	[SerializeField]UILabel m_player_rank;
	[SerializeField]UILabel m_next_rank;
	[SerializeField]UILabel m_hero_name;
	[SerializeField]UILabel m_cp_charge;
	[SerializeField]UILabel m_cp_free;
	[SerializeField]GameObject m_hero_icon_grid;
	[SerializeField]UILabel m_transfer_id;
	[SerializeField]UIEventListener m_picturebook_button;
	[SerializeField]UIEventListener m_download_button;
	[SerializeField]UIEventListener m_username_button;

	[SerializeField]UIEventListener m_google_plus_button;
	[SerializeField]UIEventListener m_google_achievement;
	
	/// <summary>
	/// Only the user-name window's finish callback sets this to true; OptionWindow checks it on
	/// close to restart chat.
	/// </summary>
	public bool IsChanagedUserName { get; private set; }
	
	public void Awake()
	{
		SetText();
		m_picturebook_button.onClick = OnClickPicutreBook;
		m_download_button.onClick = OnClickDownload;
		m_username_button.onClick = OnClickUserName;
		IsChanagedUserName = false;
	}

	public void OnDestroy()
	{
		// Aborts any running download and removes its UI group and scene, even when none was
		// started.
		DownloadEnd();
	}

	public  void OnDisable()
	{
		// OnClickDownload deactivates this panel before it builds the download UI, so this call
		// clears any leftover group and scene before new ones exist.
		DownloadEnd();
	}
	
	public void OnEnable()
	{
		m_google_plus_button.onClick = OnClickGooglePlus;
		
		if(GooglePlayGameServiceUtil.IsSignIn() == true) {
			m_google_achievement.gameObject.SetActive(true);
			m_google_achievement.onClick = OnClickGoogleAchievement;
		}
		else {
			m_google_achievement.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		// This only hides the button; showing it again is left to OnEnable or the sign-in
		// callback.
		if(GooglePlayGameServiceUtil.IsSignIn() == false) {
			m_google_achievement.gameObject.SetActive(false);
		}
	}

	public void SetPanelDepth(int depth)
	{
		UIPanel scroll_panel = m_hero_icon_grid.GetComponent<UIPanel>();
		if(scroll_panel)
		{
			scroll_panel.depth = depth;
		}
	}

	/**
	* テキストをセット
	*/
	void SetText()
	{
		// メッセージ取得
		m_player_name.text = UserDataManager.Param.name;
		m_player_rank.text = UserDataManager.Param.level.ToString();

		// 次のランク
		m_next_rank.text = Localization.Get("OPTION_NEXT_RANK");
		// The localized template holds {0} and {1}: with exp 120 and a next-level requirement of
		// 300, they become "120" and "300".
		m_next_rank.text = m_next_rank.text.Replace("{0}" , UserDataManager.Param.exp.ToString());
		m_next_rank.text = m_next_rank.text.Replace("{1}" , GetNextLevelExp().ToString());

		// CP
		m_cp_charge.text = SimFunc.GetResourcesStr(UserDataManager.Cp.cp_buy);
		m_cp_free.text = SimFunc.GetResourcesStr(UserDataManager.Cp.cp_free);

		// 引継ぎID
		m_transfer_id.text = string.Format(Localization.Get("OPTION_TRANSFER_ID") , PlayerPrefs.GetString("account_id"));

		// 勇者取得
		SetHeroIcon();
	}

	/// <summary>
	/// Returns req_exp of the next level. When no row exists for that level, it falls back to the
	/// current level's req_exp, and it returns 0 if neither exists. For example, at level 10 with
	/// no level-11 data, it returns level 10's req_exp.
	/// </summary>
	int GetNextLevelExp()
	{
		int next_level = UserDataManager.Param.level + 1;
		SvUserLevelData next_level_data = BaseDataManager.GetSvUserLevelData(next_level);
		SvUserLevelData current_level_data = BaseDataManager.GetSvUserLevelData(UserDataManager.Param.level);
		if(next_level_data != null) return next_level_data.req_exp;
		if(current_level_data != null) return current_level_data.req_exp;
		return 0;
	}

	/// <summary>
	/// Walks the user's ships, skips any with no table entry or no soldiers list, and returns the
	/// hero of soldier 0 on the first ship whose table type is MOTHER. It returns null if no ship
	/// matches.
	/// </summary>
	SvUserHeroData GetMotherShipUserHeroData()
	{
		foreach(SvShipAllData data in UserDataManager.Ships.Values)
		{
			ClShipData ship_data = DataTableManager.GetData<ClShipData>(data.ship_id);
			if(ship_data == null) continue;
			if(ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				if(data.soldiers == null) continue;
				return data.soldiers[0].hero;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first hero with is_leader == 1 in the collection's enumeration order, or null
	/// when none is found.
	/// </summary>
	SvUserHeroData GetLeaderHeroData()
	{
		foreach(SvUserHeroData data in UserDataManager.Heroes.Values)
		{
			if(data.is_leader == 1) return data;
		}
		return null;
	}

	void SetHeroIcon()
	{
		SvUserHeroData data = GetLeaderHeroData();
		// With no leader, no icon is built and the hero name label keeps its prefab text.
		if(data == null) return;
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.SetHero(data, HeroUtil.IsAwoken(data.hero_id), false);
		// The icon is reparented under the grid, and its scale and position are reset, so it sits
		// at the grid origin at unit scale.
		hero_icon.gameObject.transform.parent = m_hero_icon_grid.gameObject.transform;
		hero_icon.gameObject.transform.localScale = Vector3.one;
		hero_icon.gameObject.transform.localPosition = Vector3.zero;
		m_hero_name.text = HeroUtil.GetName(data.hero_id);
	}
	
	/**
	* ボタン：艦船絵巻
	*/
	void OnClickPicutreBook( GameObject go )
	{
		// BeginGroup and EndGroup bracket the Create call, so the window belongs to the
		// "picture_book" group that the close callback clears.
		UIManager.BeginGroup("picture_book");

		UIAnchor.Side side = UIAnchor.Side.Center;
		string uc = "Assets/Resources/Prefabs/Interfaces/Common/picture_book.prefab";
		GameObject window = UIManager.Create(uc, PANEL_TYPE.UI_DIALOG, side, null);

		UIManager.EndGroup();
		PictureBookWebView webview = window.GetComponent<PictureBookWebView>();
		webview.eventClose = () => {
			UIManager.ClearGroup("picture_book");
		};
	}
	
	void OnClickDownload( GameObject go )
	{
		// Deactivating triggers OnDisable and DownloadEnd before the new download UI and scene are
		// created.
		gameObject.SetActive(false);
		
		UIManager.BeginGroup("download_ui");
		UIManager.Create("Assets/Resources/Prefabs/Interfaces/Option/option_download.prefab", transform.parent);
		UIManager.EndGroup();
		
		GameObject scene = SceneManager.LoadAdditive("download");
		DownloadMain downloader = scene.GetComponent<DownloadMain>();
		downloader.m_call_from_option = true;
		// On completion the download scene and UI are removed first, and then the profile panel is
		// shown again.
		downloader.m_complete_delegate = () => {
			DownloadEnd();
			gameObject.SetActive(true);
		};
	}
	
	void DownloadEnd()
	{
		AssetBundleDownload.Instance.Abort();
		UIManager.ClearGroup("download_ui");
		SceneManager.RemoveScene("download");
	}
	
	void OnClickGooglePlus( GameObject go )
	{
		if(GooglePlayGameServiceUtil.IsSignIn() == false) {
			// The callback runs only after sign-in and then shows and wires the achievements
			// button.
			GooglePlayGameServiceUtil.SignIn(()=>{
				m_google_achievement.gameObject.SetActive(true);
				m_google_achievement.onClick = OnClickGoogleAchievement;
			});
		}
		else {
			GooglePlayGameServiceUtil.SignOut();
			m_google_achievement.gameObject.SetActive(false);
		}
	}
	
	void OnClickGoogleAchievement( GameObject go )
	{
		GooglePlayGameServiceUtil.ShowAchievements();
	}
	
	/**
	* ボタン：ユーザー名
	*/
	void OnClickUserName( GameObject go )
	{
		UserNameInputWindow window = UserNameInputWindow.CreateAndOpen();
		// Refreshes the local label and the shared player parameter UI, and marks the name as
		// changed for OptionWindow.
		window.eventFinished += () => {
			m_player_name.text = UserDataManager.Param.name;
			SingletonBase<UIPlayerParameter>.Instance.SetName();
			IsChanagedUserName = true;
		};
	}
}
