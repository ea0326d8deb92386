/*
 * Full-screen crew setting window that owns the hero part, the crew part and the confirm dialog,
 * which reach each other through the static Instance. OpenWindow stores the selected hero, opens
 * the window, sets up each part and fades every other FullWindow in the scene to zero alpha. The
 * close button sets that alpha back to 1. ResetCrews and ResetWindow are the refresh paths after
 * crew edits and hero switches.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

//-------------------------------------------------------------------------------
//---
//--- 乗員セットのウィンドウ.
//---
//-------------------------------------------------------------------------------
public class CrewSettingWindow : FullWindowBase
{
	//-------------------------------------------------------------------------------
	//---
	//--- メンバ変数宣言
	//---
	//-------------------------------------------------------------------------------
	private static CrewSettingWindow instance;				//!< シングルトンのインスタンス変数
	[SerializeField] private CrewSettingConfirmDialog m_confirm_dialog;		//!< 確認ウィンドウ
	[SerializeField] private CrewSettingHeroPart m_hero_part;				//!< 英雄関係
	[SerializeField] private CrewSettingCrewPart m_crew_part;				//!< 乗員関係
	/// <summary>
	/// FullWindows found when the window opens, excluding this window's own; their panels stay
	/// hidden while it is open.
	/// </summary>
	private List<FullWindow> m_other_full_window;			//!< ほかのフルウィンドウ
	/// <summary>
	/// Read by the close callback given to OpenWindow, so that callback reports the hero in view at
	/// close time.
	/// </summary>
	private long m_selected_user_hero_id;					// 選択している英雄のuser_hero_id

	//-------------------------------------------------------------------------------
	//---
	//--- プロパティ
	//---
	//-------------------------------------------------------------------------------
	public static CrewSettingWindow Instance { get { return instance; } }									//!< インスタンス変数取得用
	public CrewSettingConfirmDialog Dialog { get { return this.m_confirm_dialog; } }						//!< 確認ウィンドウ取得用
	public CrewSettingHeroPart HeroPart { get { return this.m_hero_part; } }								//!< 英雄パーツ取得用
	public CrewSettingCrewPart CrewPart { get { return this.m_crew_part; } }								//!< 乗員パーツ取得用
	public long SelectedUserHeroID { get { return this.m_selected_user_hero_id; } set { this.m_selected_user_hero_id = value; } }		//!< 選択している英雄のuser_hero_id

	//-------------------------------------------------------------------------------
	//---
	//--- プロテクト: オーバーライド
	//---
	//-------------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		// The first window becomes the singleton; any later one destroys its own game object.
		if (instance == null) {
			instance = this;
		}
		else {
			GameObject.Destroy(this.gameObject);
		}
	}

	protected override void OnDestroy()
	{
		// Only the registered instance clears the static field, so a destroyed duplicate leaves it
		// set.
		if (instance == this) {
			instance = null;
		}
		base.OnDestroy();
	}

	protected override void OnFullWindowCloseButton(GameObject go)
	{
		// 光っているところの明るさを戻す
		foreach(FullWindow fw in m_other_full_window) {
			// UIPanel
			UIPanel panel = fw.GetComponent<UIPanel>();
			// Alpha 1 reverses the 0 that OpenWindow set on these panels.
			if(panel != null) {
				panel.alpha = 1f;
			}
		}

		base.OnFullWindowCloseButton(go);
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.m_hero_part.OnClosed();
		this.DestroyFullWindow();
	}

	//-------------------------------------------------------------------------------
	//---
	//--- パブリック: 静的メソッド
	//---
	//-------------------------------------------------------------------------------
	public static CrewSettingWindow Create()
	{
		// ウィンドウ作成
		CrewSettingWindow window = (CrewSettingWindow)CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/crew_setting.prefab", PANEL_TYPE.UI_DIALOG);

		// Android Back key delegate
		window.AndroidBackKeyDelegate = delegate() {
			// During a tutorial the back key asks whether to quit the app; otherwise it calls the
			// close button's handler, the same path as tapping close.
			if(TutorialManager.IsTutorial) {
				ApplicationQuitConfirmDialog.Open();
			}
			else {
				window.m_full_window.m_close_button.onClick( window.m_full_window.m_close_button.gameObject );
			}
		};

		return window;
	}

	//-------------------------------------------------------------------------------
	//---
	//--- パブリック: メンバメソッド
	//---
	//-------------------------------------------------------------------------------
	public void OpenWindow(long user_hero_id, Action<long> closed = null)
	{
		this.SelectedUserHeroID = user_hero_id;
		this.SetActiveFullWindow(true);
		this.SetDelegate();
		this.Open();
		// The callback reads SelectedUserHeroID when the window closes, and ResetWindow may have
		// changed it since opening.
		if (closed != null) {
			// closed事後処理したい時にはメソッドに処理内容をパラメタで渡す
			Action delegates = delegate() {
				closed(this.SelectedUserHeroID);
			};
			this.ClosedDelegate += delegates;
		}
		// The parts are set up after the hero id is stored and the window is opened; the dialog is
		// initialized after them.
		this.m_hero_part.Setup(user_hero_id);
		this.m_crew_part.Setup();
		this.m_confirm_dialog.Initialize();
		this.SearchOtherFullWindow();

		// 邪魔になるので不透明度をなくす
		foreach(FullWindow fw in m_other_full_window) {
			// UIPanel
			UIPanel panel = fw.GetComponent<UIPanel>();
			if(panel != null) {
				panel.alpha = 0f;
			}
		}
	}

	public void ResetCrews()
	{
		// The dialog closes first; then the hero part refreshes for the current hero and the crew
		// part resets.
		this.Dialog.Close();
		this.m_hero_part.Reset(SelectedUserHeroID);
		this.m_crew_part.Reset();
	}

	public void ResetWindow(long user_hero_id)
	{
		// Switching hero runs the hero part's full Setup, which closes the info panel; the crew
		// part is not reset here.
		this.SelectedUserHeroID = user_hero_id;
		this.m_hero_part.Setup(user_hero_id);
		this.Dialog.Close();
	}

	//-------------------------------------------------------------------------------
	//---
	//--- プライベート: メンバメソッド
	//---
	//-------------------------------------------------------------------------------
	// 自分以外のフルウィンドウを集める
	private void SearchOtherFullWindow()
	{
		m_other_full_window = new List<FullWindow>();

		FullWindow[] fw_list = FindObjectsOfType<FullWindow>();
		foreach(FullWindow fw in fw_list) {
			// Compared against this window's own m_full_window, so this window never dims itself.
			if(fw != m_full_window) {
				m_other_full_window.Add(fw);
			}
		}
	}

	//-------------------------------------------------------------------------------
	//---
	//--- パブリック: チュートリアルメソッド
	//---
	//-------------------------------------------------------------------------------
	public void TutorialSealedButtons()
	{
		// Tutorial sealing also blocks the close button, on top of the parts' own buttons.
		this.m_full_window.m_close_button.gameObject.collider.enabled = false;
		this.m_hero_part.TutorialSealedButtons();
		this.m_crew_part.TutorialSealedButtons();
	}

	public void TutorialReleaseButtons()
	{
		this.m_full_window.m_close_button.gameObject.collider.enabled = true;	
		this.m_hero_part.TutorialReleaseButtons();
		this.m_crew_part.TutorialReleaseButtons();
	}
}
