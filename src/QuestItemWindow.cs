/*
 * Shows a scrolling list of quest items. Open creates the window, runs SetupInfo to add one cell
 * per visible item, stores the optional close callback and opens it. When closing ends, OnClosed
 * destroys the window, and DestroyWindow clears the callback.
 */
using System;
using UnityEngine;


/// <summary>
/// 委託アイテム詳細画面
/// </summary>
public class QuestItemWindow : WindowContentBase
{
	#region serialize members

	/// <summary>リストのルート</summary>
	[SerializeField]
	protected Transform m_list_root;
	/// <summary>リストセルのScrollView</summary>
	[SerializeField]
	protected UIScrollView m_scroll_view;

	#endregion serialize members

	
	#region public fields

	/// <summary>
	/// ウインドウのレスポンスイベント
	/// </summary>
	public event Action eventWindowResponce;
	
	#endregion public fields

	
	#region Unity methods

	protected override void Awake() {
		base.Awake();
	}
	
	// ウィンドウが開いたときに呼ばれる
	protected override void OnOpend() {
		base.OnOpend();
	}

	// ウィンドウが閉じ終わったタイミングで呼ばれる
	protected override void OnClosed() {
		base.OnClosed();
		DestroyWindow();
	}
	
	#endregion Unity methods


	#region public methods

	/// <summary>
	/// ウィンドウを破棄する
	/// </summary>
	public override void DestroyWindow ()
	{
		base.DestroyWindow();
		// The callback reference is dropped as part of destroying the window.
		eventWindowResponce = null;
	}

	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	public static QuestItemWindow Open(SvItemData[] items, Action closed)
	{
		// ウインドウの土台の生成
		QuestItemWindow window = WindowBase.Create<QuestItemWindow>("Assets/Resources/Prefabs/Interfaces/Map/quest_item_window.prefab");

		// Cells are built before the window opens.
		window.SetupInfo(items);

		// Without a callback, eventWindowResponce stays null.
		if( closed != null ){
			window.eventWindowResponce = closed;
		}

		// 開く
		window.Open();

		return window;
	}

	public override void Close()
	{
		// With a callback registered, it runs first and then the underlying window is closed; both
		// steps sit inside this check.
		if( eventWindowResponce != null )
		{
			// コールバック呼ぶ
			eventWindowResponce();

			m_window.Close();
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="items"> アイテムのリスト</param>
	public void SetupInfo( SvItemData[] items )
	{
		// タイトルをセット
		m_window.TitleText = Localization.Get( "QUEST_ITEM_DETAIL_TITLE" );

		// セルのプレハブ
		GameObject cell_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Map/quest_item_cell.prefab" ) as GameObject;
		// アイテムリストのグリッド
		UIGrid grid = m_list_root.GetComponent<UIGrid>();

		// 渡されたアイテムリストを回して，セルを生成する
		foreach( SvItemData item in items )
		{
			// UNKNOWN_MAILが条件を満たすまで回収できないようにするため条件を満たしてないならcontinue
			if( item.category == 7 ){
				// Category 7 items are listed only when quest 108 exists and is cleared; otherwise
				// they are skipped.
				if( UserDataManager.Quests.ContainsKey(108) ){
					if( UserDataManager.Quests[108].is_cleared == 0 )		continue;
				}else{
					continue;
				}
			}

			// セル生成
			GameObject cell_object = SceneManager.Instantiate( (UnityEngine.Object)cell_prefab ) as GameObject;
			QuestItemCell cell = cell_object.GetComponent<QuestItemCell>();
			// 情報セット
			cell.SetData(item);
			// グリッドの下に追加して調整
			Transform cell_trans = cell_object.transform;
			// The transform is reset after AddChild so each cell starts at the grid's origin
			// before it is repositioned.
			grid.AddChild( cell_trans );
			cell_trans.localPosition = Vector3.zero;
			cell_trans.localRotation = Quaternion.identity;
			cell_trans.localScale = Vector3.one;
		}

		// スクロールビューの座標をリセット（しないと画面外に出る）
		m_scroll_view.ResetPosition();
		// The grid is repositioned after all cells are added.
		grid.repositionNow = true;
	}

	#endregion public methods

}
