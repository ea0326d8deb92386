/*
 * Scene controller for the scout shop. Once the data tables finish loading, it creates the shop UI
 * prefab and a top bar inside the "scout" UI group, then registers itself with StaticManager,
 * which it leaves again on destruction. The shared prefab carries both a ScoutUI and a
 * DecoPointShopUI, and the static s_shoptype decides which one stays enabled.
 */
using UnityEngine;
using System.Collections;

public class ScoutMain : SceneObject
{
	/// <summary>
	/// Static, so a caller can set it before the scene loads. OnSingletonDestroy resets it to
	/// Scout, so the next visit defaults to the scout shop.
	/// </summary>
	public static ShopType s_shoptype = ShopType.Scout;
	public bool develop;

	private FullWindow m_bar_top;

	public enum ShopType
	{
		Scout,
		DecoPointShop,
	}

	//---------------------------------------------------------------------------------
	//! @brief 初期化
	//---------------------------------------------------------------------------------
	IEnumerator Start()
	{
		while ( DataTableManager.IsLoading() )
		{
			yield return null;
		}

		// メインメニューのグループ
		UIManager.BeginGroup( "scout" );
			// 抽選所
			string path = "Assets/Resources/Prefabs/Interfaces/Scout/ScoutUIRoot.prefab";
			GameObject go = UIManager.Create( path, null, null );
			if ( s_shoptype == ShopType.Scout ) {
				if ( develop ) {
					ScoutUI scout = go.GetComponent<ScoutUI>();
					scout.develop = true;
				}
				var com = go.GetComponent<DecoPointShopUI>();
				com.enabled = false;
			}
			else if ( s_shoptype == ShopType.DecoPointShop ) {
				var com = go.GetComponent<ScoutUI>();
				com.enabled = false;
			}

			GameObject bar = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top" );
			m_bar_top = bar.GetComponent<FullWindow>();
			m_bar_top.BgVisible = false;
			m_bar_top.CloseButtonDelegate = OnClicked_BackScene;
		UIManager.EndGroup();


		StaticManager.Push( this.gameObject );
	}


	//! 破棄
	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();

		s_shoptype = ShopType.Scout;

		StaticManager.Pop( this.gameObject );
	}
	//---------------------------------------------------------------------------------


	//! 世界遷移に関する割り込み処理
	public override void OnRebootTransition()
	{
		// 世界遷移が行われる場合はマネージャーが生存しているとバグることがある
		// 万が一世界遷移が行われても対応できるように世界遷移前の終了処理を入れる
		SimGround.EnableDestoryWhenChangeScene();

		base.OnRebootTransition();
	}


	//! 画面遷移
	void OnClicked_BackScene( GameObject btn )
	{
		SceneManager.BackScene();
	}

	void SendMessageBack()
	{
		// During the tutorial the back action opens the quit-app confirmation instead of leaving
		// the scene.
		if (TutorialManager.IsTutorial)
		{
			ApplicationQuitConfirmDialog.Open();
		}
		else
		{
			OnClicked_BackScene(this.gameObject);
		}
	}
}
