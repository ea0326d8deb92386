/*
 * Runs the opening scene. Start makes sure a download scene exists, unless the intro is already
 * done, and waits for it to start before loading the opening bundle. CallbackLoad then spawns the
 * opening player and the text and skip UI. Update shows the skip button once downloading is
 * finished. Once the intro is done, the scene is left as soon as playback stops or skip is
 * pressed.
 */
using UnityEngine;

public class OpeningMain : SceneObject {
	bool	m_force_quit;
	OpeningPlayer	m_player;
	OpeningText		m_text;
	GameObject		m_skip_button;
	bool		m_can_skip;

	public bool IsPlaying {
		get {
			if (m_force_quit) {
				return false;
			}

			// Reported as playing until the player is loaded, so Update does not leave the scene
			// before the content exists.
			if (m_player == null) {
				return true;
			}

			return m_player.IsPlaying;
		}
	}

	// シーンが破棄されたら、クラス自身を格納している参照をデリートする
	protected override void OnSingletonDestroy ()
	{
		// 強制でダウンロードのデリゲートを止める
		GameObject down_obj = SceneManager.GetSceneObject("download");

		if (down_obj != null) {
			// Cleared so the download scene cannot call back into this destroyed object.
			down_obj.GetComponent<DownloadMain>().m_start_delegate = null;
		}
		base.OnSingletonDestroy();
	}

	void Start(){
		// 初期化
		m_force_quit = false;
		m_can_skip = false;

		// ダウンロードを読み込んであげる
		if (SceneManager.IsExistScene( "download" ) == false && TutorialManager.IsIntroDone == false) {
			GameObject load_obj = SceneManager.LoadAdditive( "download" );
			load_obj.GetComponent<DownloadMain>().m_start_delegate = WaitDownloadStart;
		} else {
			WaitDownloadStart();
		}
	}
	
	void SetSkipButton() {
		if (m_can_skip == false && m_skip_button != null && m_text != null) {
			// Skip becomes available when there is no DownloadMain or its download is done;
			// m_can_skip makes this happen once.
			if (SingletonBase<DownloadMain>.Instance == null || SingletonBase<DownloadMain>.Instance.isDone) {
				m_skip_button.SetActive (true);
				m_text.m_downloading.SetActive(false);
				m_can_skip = true;
			}
		}
	}

	void Update () {

		SetSkipButton();

		// 元パソのnullチェックで抜け失敗したので こっち使う
		if( TutorialManager.IsIntroDone == false ) return;
		
		if (IsPlaying) {
		} else {
			// シーン（ここではこのスクリプト）の終了
			SceneManager.BackScene();
		}
	}


	// ダウンロードが開始したら呼ばれる
	// ここから opening のダウンロードを行う
	void WaitDownloadStart(){
		// 読み込み形式(Storage or Download)の決定
		AssetBundleManager.LoadStorageOrDownloadCategory( "opening", false );
		// 読み込み形式に基づいてロードを開始
		if( ! AssetBundleManager.LoadStorageOrDownloadStart( null, CallbackLoad, false ) ){
			// 他に読み込むものが無いなら直接コールして読み込みは終了
			CallbackLoad(true);
		}
	}


	// リソースの読み込みが終了したときに呼ばれる
	void CallbackLoad(bool b){
		// 念のためキャッシュ読み込みしておく
		AssetBundleManager.Complete ();

		Object obj = ResourceLoader.Load( "Assets/Download/Prefabs/Models/Opening/_op_data_.prefab" );
		GameObject game = SceneManager.Instantiate(obj) as GameObject;
		
		// 必要なものを取得
		m_player = game.GetComponent<OpeningPlayer>();
		
		// UI
		UIManager.BeginGroup("opening");
		
		m_text = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Tutorial/op_text.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Bottom ).GetComponent<OpeningText>();
		m_skip_button = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Tutorial/op_skip.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.TopRight );
		
		UIManager.EndGroup();

		m_skip_button.GetComponentInChildren<UIEventListener>().onClick = 
		delegate( GameObject g ){
			// Forces IsPlaying to false, so Update leaves the scene once the intro is done.
			m_force_quit = true;
		};
		m_skip_button.SetActive( false );
		m_text.m_downloading.SetActive( true );

		// Checked here as well in case the download had already finished before the UI existed.
		SetSkipButton();

		// BGM
		BgmManager.StartBGM( "DRM_03" );
	}
	
	// UniWebViewで戻るボタンが押されたときに呼ばれる
	// disable にするか判定するボタンのイベントを、
	// Sceneか適当なゲームオブジェクトにアタッチいておく必要がある
	void SendMessageBack()
	{
		// The quit dialog is offered only after skipping is allowed.
		if( ! m_can_skip ) return;

		ApplicationQuitConfirmDialog.Open();
	}
}
