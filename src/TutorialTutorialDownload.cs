/*
 * Phase 1 of the intro tutorial. It loads the tutorial download scene additively and, once the
 * download finishes, loads the common data. It then initializes sound and localization and ends
 * the phase. Begin sets WaitDownload as the download scene's completion delegate and leaves m_proc
 * empty. WaitDownload removes the scene and queues WaitLoad, which Update then polls through
 * m_proc each frame.
 */
using UnityEngine;

[AddComponentMenu("TUTORIAL/TutorialTutorialDownload")]
public class TutorialTutorialDownload : TutorialPhaseBase
{
	Procedure m_proc		= new Procedure();						//!< 実行アクション

	//--------------------------------------------------
	//!	タイプとフェイズ番号を渡す
	//--------------------------------------------------
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }
	public override int PhaseNumber { get { return 1; } }

	//--------------------------------------------------
	//!		実行されるアクション
	//--------------------------------------------------
	public override void Update()
	{
		base.Update();

		m_proc.Execute();
	}

	//--------------------------------------------------
	//!		開始関数
	//--------------------------------------------------
	public override void Begin(System.Action callbackDone)
	{
		SingletonBase<BootMain>.Instance.EnableFadeTween();					// フェード解除

		GameObject download = SceneManager.LoadAdditive("download_tutorial");		
		// The download scene calls this delegate. WaitDownload itself re-checks every condition
		// before doing anything.
		download.GetComponent<DownloadMain>().m_complete_delegate = WaitDownload;	// ダウンロードが完了した
		
		base.Begin(callbackDone);
		
		m_proc.Func = null;
	}
	
	//--------------------------------------------------
	//!		ダウンロードの待機
	//--------------------------------------------------
	void WaitDownload()
	{
		// All three must hold: no bundle download, no bundle load, and the download scene
		// reporting done. Otherwise the call does nothing.
		if (AssetBundleDownload.Instance.IsDownload == false
		    && AssetBundleLoad.Instance.IsLoad == false 
		    && SingletonBase<DownloadMain>.Instance.isDone == true)
		{
			SceneManager.RemoveScene("download_tutorial");						// ダウンロードのシーン削除

			AssetBundleManager.Load("common_load", null);						// 次のテーブル読み込み
			DataTableManager.LoadCommonLoad();									// 次のテーブル読み込み
			m_proc.Func = WaitLoad;
		}
	}

	//--------------------------------------------------
	//!		DLマネージャーの待機
	//--------------------------------------------------
	void WaitLoad()
	{
		// Runs its body only after bundle downloads, bundle loads and data table loading have all
		// stopped. Until then m_proc calls it again each frame.
		if (AssetBundleDownload.Instance.IsDownload == false
			&& AssetBundleLoad.Instance.IsLoad == false 
		    && DataTableManager.IsLoading() == false)
		{
			BootMain.OnlyDownload();											// 通常時のダウンロードを稼働状態へ
			CriAtomWrapper.InitializeACF();										// ADXの初期化
			LocalizationManager.LoadAssetBundle();								// ローカライズデータの上書き
			SeManager.Initialize();												// SEの初期化
			BgmManager.Initialize();											// BGMの初期化

			m_proc.Func = null;
			
			// m_proc is cleared before End, so WaitLoad cannot run a second time.
			End();																//　終了
		}
	}
}
