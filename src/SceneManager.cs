/*
 * Runs scene transitions as a chain of phases on a static Procedure that Update executes once per
 * frame. A request starts the fade-out and the next scene's table and asset bundle loads; then the
 * old scene is destroyed, unused assets may be freed, the new scene is created, its loads and user
 * data are awaited, and the fade-in ends the chain. Scenes are prefabs under
 * Resources/Prefabs/Scenes placed below the manager, or levels loaded asynchronously and adopted
 * by their "scene" tag. All state is static, and m_NextScene stays set from the request until the
 * new scene is in place; requests made in that window are dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

// シーンマネージャー
public class SceneManager : SingletonBase<SceneManager> {
	public	const	float	CHANGE_SCENE_FADE_DEFAULT_TIME		= 0.5f;

	private	const		string		PATH	= "Prefabs/Scenes/";

	/// <summary>
	/// StackScene keeps at most this many entries and discards the bottom (last) one before
	/// inserting past the limit.
	/// </summary>
	private	const	int		SCENE_STACK_NUM		= 1024;

	private	static	Procedure	m_Proc	= new Procedure();

	/// <summary>
	/// Back stack with its top at index 0: StackScene inserts there, and PeekScene and PopScene
	/// read there.
	/// </summary>
	private	static	List<Scene>	m_SceneStack	= new List<Scene>();


	/// <summary>
	/// Set at the start of each ChangeScene and BackScene; WaitFadeIn turns the elapsed time into
	/// m_ChangeSceneTimeText.
	/// </summary>
	private	static	double		m_ChangeSceneStartTime;
	public	static	string		m_ChangeSceneTimeText;

	[SerializeField]
	private	Scene				m_BootScene;

	[SerializeField]
	private GameObject			m_AdditiveSceneObject;

	private	static	float		m_FadeTime		= CHANGE_SCENE_FADE_DEFAULT_TIME;

	private	static	GameObject	m_SceneObject;
	private	static	AsyncOperation	m_AsyncOperationScene;
	private	static	AsyncOperation	m_AsyncOperationResource;

	/// <summary>
	/// Chooses how Update adopts the object tagged "scene" once a level load finishes: under the
	/// additive root, or as the new m_SceneObject under the manager.
	/// </summary>
	private	static	bool	m_Additive			= false;

	/// <summary>
	/// Carries only the user data request made by ChangeScene; while it is busy, Wait holds the
	/// transition, and its state is what IsConnecting reports.
	/// </summary>
	private	static	ConnectBase	m_Connector		= new ConnectBase();

	/// <summary>
	/// Non-null from the moment a transition is accepted until WaitChangeScene has placed the
	/// scene; ChangeScene and BackScene return without effect while it is set.
	/// </summary>
	private	static	Scene	m_NextScene;
	private	static	Scene	m_CurrentScene;
	/// <summary>
	/// The scene being left during a transition: RemoveScene unloads its bundles, and
	/// WaitChangeScene may push it on the stack before replacing it with the new scene.
	/// </summary>
	private	static	Scene	m_LastScene;
	private	static	Scene	m_PrevScene;

	private	static	bool	m_Fadein;
	/// <summary>
	/// Set by every accepted long-form ChangeScene and by ReDownload, and cleared by
	/// UnloadResource. While it is set, RemovedScene frees unused assets and collects garbage
	/// before continuing. BackScene leaves it unchanged.
	/// </summary>
	private	static  bool    m_Release;
	/// <summary>
	/// Set only by ReDownload. It makes RemoveScene destroy all additive scenes and WaitChangeScene
	/// empty the back stack, and is then cleared.
	/// </summary>
	private	static	bool	m_Initialize;

	private	static	bool	m_UseLoading;

	/// <summary>
	/// One-shot flags: each is cleared once its SendComplete message has gone to the scene object,
	/// so each message is sent at most once per transition.
	/// </summary>
	private	static	bool	m_NotifyFadein;
	private	static	bool	m_NotifyConnect;
	private	static	bool	m_NotifyTblLoad;
	private	static	bool	m_NotifyAssetBundle;
	private static  Action  m_RemovedSceneDelegate;
	private static  Action  m_LoadedSceneDelegate;

	/// <summary>
	/// Cleared only by ChangeScene(ChangeSceneParam) and set again once the new scene has loaded
	/// (WaitSceneLoad); the fade-in that follows keeps IsDone false through Fade or Loading.
	/// </summary>
	private static  bool    is_done = true;

	/// <summary>
	/// Set when WaitChangeScene shows the loading spinner, so that the first Wait frame hides it
	/// once.
	/// </summary>
	private	static	bool	m_ConnectWaitIndicator;

	/// <summary>
	/// Cached in Wait. WaitSceneLoad polls it, and a scene without one counts as loaded at once.
	/// </summary>
	private	static	SceneObject	m_SceneObjScript;

	//==================================================
	private	static	GameObject	AdditiveSceneObject
	{
		get
		{
			// The additive root is an inspector-set field of the singleton, so it can be reached
			// only once the instance exists.
			if( SceneManager.Instance != null )
			{
				return( SceneManager.Instance.m_AdditiveSceneObject );
			}
			else
			{
				return null;
			}
		}
	}

	//==================================================
	// 準備ができたかどうかを取得
	public static bool IsDone
	{
		get
		{
			// True only when the loading overlay, the fade, asset bundle loading and the
			// transition itself have all finished.
			return( Loading.IsDone && Fade.IsDone && AssetBundleManager.IsDone && is_done );
		}
	}

	public static bool IsConnecting
	{
		get
		{
			return( m_Connector.IsConnecting );
		}
	}

	// 準備ができているシーン
	public	static	Scene	NextScene
	{
		get{ return( m_NextScene ); }
	}

	// 直前のシーン
	public	static	Scene	PrevScene
	{
		get{ return( m_PrevScene ); }
	}

	// 現在のシーン
	public	static	Scene	CurrentScene
	{
		get{ return( m_CurrentScene ); }
	}

	// 戻れるシーンがあるか
	public	static	bool	IsBackScene
	{
		get{ return( m_SceneStack.Count > 0 ); }
	}

	// ここからドロップ系
	// シーンが積まれていればそれを取り出す
	private	static	Scene	PopScene
	{
		get
		{
			if( m_SceneStack.Count <= 0 )
			{
				return( null );
			}
			Scene	scene	= m_SceneStack[ 0 ];
			m_SceneStack.RemoveAt( 0 );
			return( scene );
		}
	}

	// シーンが積まれていればそれを見る
	private	static	Scene	PeekScene
	{
		get
		{
			if( m_SceneStack.Count <= 0 )
			{
				return( null );
			}
			return( m_SceneStack[ 0 ] );
		}
	}

	//==================================================
	void Start()
	{
		// m_CurrentScene must be set before ChangeScene, which reads its name to unload the
		// current scene's tables.
		m_LastScene		= m_BootScene;
		m_CurrentScene	= m_LastScene;

		// Uses the remaining defaults: fade in and out with the black fade, load asset bundles,
		// request no user data and do not stack.
		ChangeScene( m_BootScene.name, Type.Object, false, false, false );
	}

	//==================================================
	void Update()
	{
		// Level loads finish asynchronously, so the loaded root is found here by its tag;
		// WaitChangeScene keeps waiting until m_AsyncOperationScene is cleared below.
		if( m_AsyncOperationScene != null && m_AsyncOperationScene.isDone )
		{
			if( m_Additive )
			{
				GameObject	scene	= GameObject.FindGameObjectWithTag( "scene" );
				if( scene != null )
				{
					scene.transform.parent	= m_AdditiveSceneObject.transform;
					m_Additive				= false;
				}
			}
			else
			{
				GameObject[]	scene	= GameObject.FindGameObjectsWithTag( "scene" );
				foreach( GameObject _scene in scene )
				{
					// Objects that already have a parent, such as additive scenes, are skipped.
					// Only new root objects are adopted, and if there are several, the last one
					// found becomes m_SceneObject.
					if( _scene.transform.parent != null )
					{
						continue;
					}
					m_SceneObject	= _scene;
					m_SceneObject.transform.parent	= transform;
				}
			}
			m_AsyncOperationScene	= null;
		}
		// Runs after the adoption above, so a phase waiting on the level sees the result in the
		// same frame the load completes.
		m_Proc.Execute();
	}

	//==================================================
	private	static	void	Initialize()
	{
	}

	//==================================================
	// シーンを読み出す
	public	static	GameObject	Load( string scene )
	{
		// Destroy takes effect at the end of the frame, so the old and new scene objects exist
		// together until then.
		Remove();

		// Instantiate is this class's overload. Remove has just cleared m_SceneObject, so the copy
		// is left unparented and the next lines name and parent it.
		m_SceneObject					= Instantiate( UnityEngine.Resources.Load( PATH + scene ) ) as GameObject;
		m_SceneObject.name				= scene;
		m_SceneObject.transform.parent	= Instance.transform;

		return( m_SceneObject );
	}

	// 上に重ねていくタイプのシーンを読み出す
	public static GameObject LoadAdditive(string scene)
	{
		// Instantiate first parents the copy under the current scene object, and the line below
		// moves it to the additive root. Its name is what RemoveScene, IsExistScene and
		// GetSceneObject match against.
		GameObject go	= Instantiate( UnityEngine.Resources.Load( PATH + scene ) ) as GameObject;
		go.name							= scene;
		go.transform.parent				= AdditiveSceneObject.transform;
		return( go );
	}

	// シーンを読み出す
	public	static	void	LoadLevel( string level )
	{
		Remove();

		m_Additive				= false;
		m_AsyncOperationScene	= Application.LoadLevelAsync( level );
	}

	// 上に重ねていくタイプのシーンを読み出す
	public	static	void	LoadLevelAdditive( string level )
	{
		Remove();

		// Also destroys the current scene object, as LoadLevel does; only the place where Update
		// puts the loaded root differs.
		m_Additive				= true;
		m_AsyncOperationScene	= Application.LoadLevelAdditiveAsync( level );
	}

	// シーンを読み出す
	public	static	void	LoadLevel( int level )
	{
		Remove();

		m_Additive				= false;
		m_AsyncOperationScene	= Application.LoadLevelAsync( level );
	}

	// 上に重ねていくタイプのシーンを読み出す
	public	static	void	LoadLevelAdditive( int level )
	{
		Remove();

		m_Additive				= true;
		m_AsyncOperationScene	= Application.LoadLevelAdditiveAsync( level );
	}

	// シーンを破棄する
	public	static	void	Remove()
	{
		if( m_SceneObject != null )
		{
			UnityEngine.Object.Destroy( m_SceneObject );
			m_SceneObject	= null;
		}
	}

	// 指定したシーンを削除
	public	static	void	RemoveScene( string scene )
	{
		// 先にレベルでチェック
		if( m_SceneObject != null && string.Compare( m_SceneObject.name, scene ) == 0 )
		{
			UnityEngine.Object.Destroy( m_SceneObject );
			m_SceneObject	= null;
		}
		// そして加算シーン
		GameObject	additive_scene	= Utility.FindGameObject( AdditiveSceneObject, scene );
		if( additive_scene != null )
		{
			UnityEngine.Object.Destroy( additive_scene );
			additive_scene	= null;
		}
	}

	// 加算シーンを全削除
	public	static	void	RemoveAllAdditiveScene()
	{
		// Destroy is deferred, so the children being iterated stay in place during the loop.
		foreach( Transform child in AdditiveSceneObject.transform ) {
			UnityEngine.Object.Destroy( child.gameObject );
		}
	}

	// 指定したシーンが現れているかチェック
	public	static	bool	IsExistScene( string scene )
	{
		// 先にレベルでチェック
		if( m_SceneObject != null && String.Compare( m_SceneObject.name, scene ) == 0 )
		{
			return( true );
		}
		// そして加算シーン
		GameObject	additive_scene	= Utility.FindGameObject( AdditiveSceneObject, scene );
		if( additive_scene != null )
		{
			return( true );
		}
		return( false );
	}

	// シーンオブジェクトを返す
	public	static	GameObject	GetSceneObject( string scene )
	{
		// 先に下のレイヤーでチェック
		if( m_SceneObject != null && String.Compare( m_SceneObject.name, scene ) == 0 )
		{
			return( m_SceneObject );
		}
		// そして上のレイヤー
		GameObject	additive_scene	= Utility.FindGameObject( AdditiveSceneObject, scene );
		return( additive_scene );
	}

	//==================================================
	public	static	void	ChangeScene( ChangeSceneParam param )
	{
		is_done = false;
		// While the current scene is named "sim", the request goes to SimMain.ChangeSceneFromSim
		// with the same arguments instead of starting the transition here.
		if( m_CurrentScene.name == "sim" )
		{
			SimMain.ChangeSceneFromSim(
					param.scene,
					param.type,
					param.user_data,
					param.stack,
					param.use_loading,
					param.fadein,
					param.fadeout,
					param.assetbundle,
					param.args
					);
		}
		else
		{
			ChangeScene(
					param.scene,
					param.type,
					param.user_data,
					param.stack,
					param.use_loading,
					param.fadein,
					param.fadeout,
					param.assetbundle,
					param.args
					);
		}
	}

	/// <summary>
	/// Starts a transition unless one is already under way. For object types, the name must match a
	/// prefab under Prefabs/Scenes, otherwise nothing happens. The method then unloads the current
	/// scene's tables, starts the next scene's table and bundle loads, may request user data, and
	/// either starts the fade-out or goes straight to removal.
	/// </summary>
	public	static	void	ChangeScene( string scene, Type type = Type.Object, bool user_data = false, bool stack = false, bool use_loading = false, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string, System.Object>[] args )
	{
		if( m_NextScene != null )
		{
			return;
		}

		m_ChangeSceneStartTime = Time.realtimeSinceStartup;

		if( type == Type.Object || type == Type.AdditiveObject )
		{
			// Keeps only letters, digits and underscores before the prefab lookup, so "gacha/top"
			// becomes "gachatop".
			scene = new Regex( @"[^0-9A-Za-z_]" ).Replace( scene , String.Empty);
			// 存在をチェック
			if( UnityEngine.Resources.Load( PATH + scene ) == null)
			{
				// 存在しない場合は、読み不可
				return;
			}
		}

		DataTableManager.Unload(m_CurrentScene.name);

		m_NextScene				= new Scene( scene, type, stack, args );
		// Each transition resets the fade time to the default of 0.5 s.
		m_FadeTime				= CHANGE_SCENE_FADE_DEFAULT_TIME;

		m_Fadein				= fadein;
		m_NotifyFadein			= fadein;

		m_NotifyTblLoad			= DataTableManager.Load( m_NextScene.name );
		// With assetbundle false, no bundle load starts and no SendCompleteAssetBundle is sent.
		m_NotifyAssetBundle		= assetbundle ? AssetBundleManager.Load( m_NextScene.name, m_NextScene.args ) : false;

		m_Release				= true;
		StaticManager.LowMemoryWarning = false;

		// Cleared here; ReDownload sets it again after calling this method.
		m_Initialize			= false;

		// ユーザーデータが欲しい場合は接続リクエストを投げる
		if( user_data && !TutorialManager.IsTutorial )
		{
			m_Connector.Request( GameGetUserDataRequest.Create(), CallbackUserData );
		}

		// 消す前提があるならフェードアウトさせる
		if( fadeout )
		{
			m_UseLoading	= use_loading;
			if( use_loading )
			{
				Loading.Start( Color.white, m_FadeTime, 0.0f );
			}
			else
			{
				Fade.Start( Color.black, m_FadeTime, 0.0f );
			}
			m_Proc.Func = WaitFadeout;
		}
		else
		{
			m_Proc.Func = RemoveScene;
		}
	}

	// ユーザーデータのコールバック
	private	static	void	CallbackUserData( bool success, ServerWebResponse response )
	{
		// A failed request stores nothing here.
		if( success )
		{
			GameGetUserDataResponse	r	= response as GameGetUserDataResponse;

			UserDataManager.SetUserData( r.user_data, true );

			// ゲーム機能
			GameFunction.SetGameFunctionData( r.functions );

			// 時間設定
			TimeManager.ServerTime	= r.server_time;
		}
	}

	//==================================================
	// 戻る
	public	static	void	BackScene()
	{
		// Fades in with the black fade rather than the loading overlay.
		BackScene( true, false );
	}

	/// <summary>
	/// Returns to the top stacked scene. Entries equal to the current scene by name, type and args
	/// are discarded first: in map with the stack [map, map, gacha], both map entries go and gacha
	/// is popped. If the stack runs empty, nothing happens. Unlike ChangeScene, it always fades out
	/// and loads bundles.
	/// </summary>
	public	static	void	BackScene( bool fadein, bool use_loading )
	{
		if( !IsBackScene )
		{
			return;
		}
		if( m_NextScene != null )
		{
			return;
		}

		m_ChangeSceneStartTime = Time.realtimeSinceStartup;

		Scene	scene	= PeekScene;
		// 同じシーンに戻せと言われたときは、さらに次のシーンを持ってきて、再度見る
		if( CheckScene( scene, m_CurrentScene ) )
		{
			m_SceneStack.RemoveAt( 0 );
			BackScene( fadein, use_loading );
			return;
		}
		// The leaving scene's stack flag is cleared so that WaitChangeScene does not push it back
		// on, which would undo the pop.
		m_LastScene.stack	= false;
		m_NextScene			= PopScene;
		m_FadeTime			= CHANGE_SCENE_FADE_DEFAULT_TIME;

		m_Fadein			= fadein;
		m_UseLoading		= use_loading;

		if( m_UseLoading )
		{
			Loading.Start( Color.white, m_FadeTime, 0.0f );
		}
		else
		{
			Fade.Start( Color.black, m_FadeTime, 0.0f );
		}

		m_NotifyFadein = fadein;

		DataTableManager.Unload( m_CurrentScene.name );

		m_NotifyTblLoad			= DataTableManager.Load( m_NextScene.name );
		m_NotifyAssetBundle		= AssetBundleManager.Load( m_NextScene.name, m_NextScene.args );

		m_Proc.Func = WaitFadeout;
	}
	//==================================================
	public	static	void	ReDownload()
	{
		// Tells the current scene about the reboot, stops bundle loading, reruns the boot code and
		// then starts a stacked change to "boot". m_Initialize is set after ChangeScene because
		// ChangeScene clears it.
		if( m_SceneObject != null  )
		{
			m_SceneObject.SendMessage( "OnRebootTransition", SendMessageOptions.DontRequireReceiver );
		}

		// BGM
		BgmManager.StartScene( "boot" );

		AssetBundleManager.Abort();

		// ブートシステム(再読み込みを想定)
		BootMain.NormalBoot();

		// シーン移行時に使用する特殊処理系の初期化
		GameWork.Instance.Clear();

		TutorialManager.OnReboot();

		ChangeScene( "boot", Type.Object, false, true, false );
		m_Initialize		= true;
		m_Release			= true;
	}

	//=========================================================
	//シーン削除後のDelegateを絶対に呼ぶdelegateを登録できるように
	public static void SetRemovedSceneDelegate(Action dlgt){
		// Multicast: the removed actions run in RemovedScene after the UI is cleared, and the
		// loaded actions run in WaitChangeScene after the new scene object is pushed to
		// StaticManager.
		m_RemovedSceneDelegate += dlgt;
	}
	public static void RemoveRemovedSceneDelegate(Action dlgt){
		m_RemovedSceneDelegate -= dlgt;
	}
	public static void SetLoadedSceneDelegate(Action dlgt){
		m_LoadedSceneDelegate += dlgt;
	}
	public static void RemoveLoadedSceneDelegate(Action dlgt){
		m_LoadedSceneDelegate -= dlgt;
	}
	//==================================================
	// スタックを削除
	public	static	void	ClearStackScene()
	{
		m_SceneStack.Clear();
	}

	//==================================================
	// 今のシーンか調べる
	public	static	bool	IsCurrentScene( string scene )
	{
		if( m_CurrentScene == null )
		{
			return( false );
		}
		if( string.Compare( m_CurrentScene.name, scene ) != 0 )
		{
			return( false );
		}
		return( true );
	}

	// 次のシーンか調べる
	public	static	bool	IsNextScene( string scene )
	{
		if( m_NextScene == null )
		{
			return( false );
		}
		if( string.Compare( m_NextScene.name, scene ) != 0 )
		{
			return( false );
		}
		return( true );
	}

	// 前のシーンか調べる
	public	static	bool	IsPrevScene( string scene )
	{
		if( m_PrevScene == null )
		{
			return( false );
		}
		if( string.Compare( m_PrevScene.name, scene ) != 0 )
		{
			return( false );
		}
		return( true );
	}

	// 初期化
	protected override void OnSingletonAwake()
	{
	}

	// 終了
	protected override	void	OnSingletonDestroy()
	{
	}

	//==================================================
	private	static	void	ChangeSceneType(
		string	name,
		Type	type
		)
	{
		// Object types are built at once; level types start an async load that Update completes.
		// Only Object, and Level through Update, set m_SceneObject; after an additive scene it
		// stays null, so the SendComplete messages are skipped.
		switch( type )
		{
		case Type.Object:
			Load( name );
			break;

		case Type.AdditiveObject:
			LoadAdditive( name );
			break;

		case Type.Level:
			LoadLevel( name );
			break;

		case Type.AdditiveLevel:
			LoadLevelAdditive( name );
			break;
		}
	}

	// シーンを積む
	private	static	void	StackScene(
		Scene		scene
		)
	{
		// 積みたいシーンと同じものがすでに上にあったら
		if( PeekScene != null && CheckScene( PeekScene, scene ) )
		{
			// 積まない
			return;
		}

		// スタックに積めるシーンの上限
		if( m_SceneStack.Count >= SCENE_STACK_NUM )
		{
			// 最後のやつを削る
			m_SceneStack.RemoveAt( m_SceneStack.Count - 1 );
		}
		// 先頭に挿入する
		m_SceneStack.Insert( 0, scene );
	}

	/// <summary>
	/// Two scenes are equal when name, type and args match; the stack flag is not compared.
	/// </summary>
	private	static	bool	CheckScene(
		Scene	a,
		Scene	b
		)
	{
		if( string.Compare( a.name, b.name ) != 0 )
		{
			return( false );
		}
		if( a.type != b.type )
		{
			return( false );
		}
		if( !ObjectUtils.IsEqualDictionary<string, System.Object>( a.args, b.args ) )
		{
			return( false );
		}
		return( true );
	}

	private	static	void	WaitFadeout()
	{
		// Polls whichever overlay the request started, as chosen by m_UseLoading.
		bool	flg	= false;
		if( m_UseLoading )
		{
			flg	= Loading.IsDone;
		}
		else
		{
			flg	= Fade.IsDone;
		}
		if( flg )
		{
			// 前のシーンを削除
			m_Proc.Func = RemoveScene;

			// The phase is switched before this, but RemoveScene only runs at the next Update,
			// after the scene object has handled SendCompleteFadeout synchronously.
			if( m_SceneObject != null )
			{
				m_SceneObject.SendMessage( "SendCompleteFadeout", SendMessageOptions.DontRequireReceiver );
			}

			// チュートリアルの場面毎処理をチェック
			TutorialManager.SceneChangeFadeOutDone();
		}
	}

	// 前のシーンを削除
	private	static	void	RemoveScene()
	{
		// Pairs with the Push in WaitChangeScene for the same scene object.
		StaticManager.Pop( m_SceneObject );

		Remove();

		// 削除したシーンが使っていたアセットバンドルも削除する
		if( m_LastScene != null )
		{
			// m_LastScene is still the scene being left; it becomes the new one only in
			// WaitChangeScene.
			AssetBundleManager.Unload( m_LastScene.name, m_LastScene.args );
		}

		// 上にあるシーンをすべて削除(ゲームから出たとき、再度草しているときだけ来る)
		if( m_Initialize )
		{
			RemoveAllAdditiveScene();
		}

		m_Proc.Func = RemovedScene;
	}

	// 前のシーンの削除終了
	private	static	void	RemovedScene()
	{
		UIManager.Instance.Clear();

		if ( m_RemovedSceneDelegate != null ){
			m_RemovedSceneDelegate();
		}

		// m_Release sends the flow through the unload phases; otherwise it waits only for asset
		// bundles.
		if( m_Release )
		{
			// 解放
			m_Proc.Func = UnloadResource;
		}
		else if( AssetBundleManager.IsDone )
		{
			m_Proc.Func = ChangeScene;
		}
		else
		{
			m_Proc.Func = WaitAssetBundle;
		}
	}

	// 未使用のアセットを削除
	private	static	void	UnloadResource()
	{
		// 未使用アセットを解放
		m_AsyncOperationResource	= UnityEngine.Resources.UnloadUnusedAssets();
		// Cleared here so that a later pass skips the unload unless a new ChangeScene sets it
		// again.
		m_Release					= false;

		m_Proc.Func = WaitUnloadResource;
	}

	// 削除終了
	private	static	void	WaitUnloadResource()
	{
		if( m_AsyncOperationResource.isDone == false )
		{
			return;
		}
		// メモリ解放(気を付けてつかうのじゃ)
		GC.Collect();

		if( AssetBundleManager.IsDone )
		{
			m_Proc.Func = ChangeScene;
		}
		else
		{
			m_Proc.Func = WaitAssetBundle;
		}
	}

	// アセットバンドルの削除終了を待つ
	private	static	void	WaitAssetBundle()
	{
		if( !AssetBundleManager.IsDone )
		{
			return;
		}
		m_Proc.Func = ChangeScene;
	}

	// 新しいシーンに変更
	private	static	void	ChangeScene()
	{
		// m_NextScene stays set past this point, so new requests are still ignored until
		// WaitChangeScene finishes.
		UIManager.ForceUnlockTouch();

		UIManager.Instance.Clear();

		m_PrevScene		= m_LastScene;
		m_CurrentScene	= m_NextScene;
		ChangeSceneType( m_NextScene.name, m_NextScene.type );

		UIPlayerParameter.SetActivePlayerParameter( m_NextScene.name );

		TutorialManager.SceneChanged( m_NextScene.name );

		// FuncExec runs WaitChangeScene in this same frame, so an object scene finishes at once;
		// for a level, it keeps polling until Update clears m_AsyncOperationScene.
		m_Proc.FuncExec = WaitChangeScene;
	}

	// レベルを変えるときは一フレームだけ余計にかかるのでその調整
	private	static	void	WaitChangeScene()
	{
		if( m_AsyncOperationScene == null )
		{
			// Pushes the leaving scene only if it asked to be stacked and differs from the new
			// one. StackScene also skips a scene equal to the top, so pushing map onto [map] adds
			// nothing, but pushing map onto [gacha, map] gives [map, gacha, map].
			if( m_LastScene != null && m_LastScene.stack && !CheckScene( m_NextScene, m_LastScene ) )
			{
				StackScene( m_LastScene );
			}
			StaticManager.Push( m_SceneObject );

			if ( m_LoadedSceneDelegate != null ){
				m_LoadedSceneDelegate();
			}

			// Clearing m_NextScene here lets ChangeScene and BackScene act again, even though the
			// fade-in has not run yet.
			m_LastScene		= m_NextScene;
			m_NextScene		= null;

			m_Proc.Func = Wait;
			m_NotifyConnect = true;

			if( !m_ConnectWaitIndicator )
			{
				SystemFunction.ShowIndicator( true, Spinner.Msg.Loading );
				m_ConnectWaitIndicator = true;
			}

			if( m_Initialize )
			{
				// Runs after the push above, so after a reboot nothing left from before it stays
				// on the stack.
				ClearStackScene();
				m_Initialize = false;
			}
		}
	}

	/// <summary>
	/// Each notice is sent once, on the first frame its condition holds. The phase advances only
	/// when the connector is idle and both load notices are done; a load flag that began false
	/// counts as done.
	/// </summary>
	private	static	void	Wait()
	{
		// これからシーンが始まるよの時
		if( m_NotifyConnect )
		{
			m_NotifyConnect = false;

			if( m_SceneObject != null )
			{
				m_SceneObject.SendMessage( "SendCompleteConnect", SendMessageOptions.DontRequireReceiver );
			}
		}
		// Hides the spinner on the first Wait frame, whether or not the connector is still busy.
		if( m_ConnectWaitIndicator )
		{
			SystemFunction.ShowIndicator( false, Spinner.Msg.Loading );
			m_ConnectWaitIndicator = false;
		}
		// テーブルのロード終了の場合
		if( !DataTableManager.IsLoading() )
		{
			if( m_NotifyTblLoad )
			{
				m_NotifyTblLoad = false;

				if( m_SceneObject != null )
				{
					m_SceneObject.SendMessage( "SendCompleteTblLoad", SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		// アセットバンドルの読み込みが終了した場合
		if( AssetBundleManager.IsDone )
		{
			if( m_NotifyAssetBundle )
			{
				m_NotifyAssetBundle = false;

				if( m_SceneObject != null )
				{
					m_SceneObject.SendMessage( "SendCompleteAssetBundle", SendMessageOptions.DontRequireReceiver );
				}
			}
		}

		// 通信も止まっていて、非同期ロードも止まっていたら
		if( !m_Connector.IsConnecting && !m_NotifyTblLoad && !m_NotifyAssetBundle ) {
			m_Proc.Func = WaitSceneLoad;

			if( m_SceneObject != null )
			{
				m_SceneObjScript	= m_SceneObject.GetComponent<SceneObject>();
				m_SceneObject.SendMessage( "SendCompleteWait", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	private	static	void	WaitSceneLoad()
	{
		bool	flg	= false;

		// シーン毎の特殊なことをしたい場合は再度呼ばれる関数をChangeSceneに指定してやる
		if( m_SceneObjScript != null )
		{
			if( m_SceneObjScript.IsSceneLoadCompleted() )
			{
				flg	= true;
			}
		}
		else
		{
			flg	= true;
		}
		if( flg )
		{
			is_done = true;

			// With fadein false, the overlay is not cleared and m_NotifyFadein is false as well,
			// so WaitFadeIn remains the phase and SendCompleteFadein is not sent.
			if( m_Fadein )
			{
				if( m_UseLoading )
				{
					Loading.Start( Color.clear, m_FadeTime, 0.0f );
				}
				else
				{
					Fade.Start( Color.clear, m_FadeTime, 0.0f );
				}
			}
			m_Proc.Func	= WaitFadeIn;
		}
	}

	private	static	void	WaitFadeIn()
	{
		bool	flg	= false;
		if( m_UseLoading )
		{
			flg	= Loading.IsDone;
		}
		else
		{
			flg	= Fade.IsDone;
		}
		if( flg )
		{
			if( m_NotifyFadein )
			{
				m_NotifyFadein = false;

				if( m_SceneObject != null )
				{
					m_SceneObject.SendMessage( "SendCompleteFadein", SendMessageOptions.DontRequireReceiver );
				}
				// Ends the chain; Update's Execute does nothing until the next transition sets a
				// phase.
				m_Proc.Func = null;

				TutorialManager.SceneChangeFadeInDone();

				// Elapsed seconds are rounded to milliseconds: 1.23456 s becomes 1234.56, rounds
				// to 1235, and reads "ChangeScene Time = 1.235s".
				float cst = (float)(Time.realtimeSinceStartup - m_ChangeSceneStartTime) * 1000.0f;
				cst = Mathf.Round( cst ) / 1000.0f;
				m_ChangeSceneTimeText = "ChangeScene Time = " + cst.ToString() + "s";
			}
		}
	}

	// カレントシーンに突っ込む
	public	static	UnityEngine.Object	Instantiate( UnityEngine.Object o )
	{
		// The copy is placed under the current scene object when one exists, so it is destroyed
		// along with that scene.
		if( o == null )
		{
			return( null );
		}
		GameObject	go	= UnityEngine.Object.Instantiate( o ) as GameObject;
		if( m_SceneObject != null )
		{
			go.transform.parent	= m_SceneObject.transform;
		}
		return( go );
	}

	// カレントシーンに突っ込む
	public	static	void	AddChild( GameObject go )
	{
		if( m_SceneObject != null )
		{
			Transform	trans	= go.transform;
			trans.parent		= m_SceneObject.transform;
			// Resets the local transform so the child sits at the scene root's origin with unit
			// scale.
			trans.localPosition	= Vector3.zero;
			trans.localRotation	= Quaternion.identity;
			trans.localScale	= Vector3.one;
		}
	}

	//==================================================
	[Serializable]
	public class	Scene
	{
		public string 				name;
		public Type					type;
		public bool					stack;
		public Dictionary<string, System.Object>	args;

		public Scene(
			string			scene,
			Type			type,
			bool			stack,
			params KeyValuePair<string, System.Object>[]	args
			)
		{
			name	= scene;
			this	.type	= type;
			this	.stack	= stack;
			// args stays null when none are given, and a repeated key keeps its first value, so
			// (a,1),(a,2) gives {a:1}.
			if( args != null && args.Length > 0 )
			{
				this	.args	= new Dictionary<string, System.Object>();
				foreach( KeyValuePair<string, System.Object> pair in args )
				{
					if(! this	.args.ContainsKey( pair.Key ) )
					{
						this	.args.Add( pair.Key, pair.Value );
					}
				}
			}
		}
	}

	//==================================================
	public	enum	Type
	{
		Object				// シーン毎にロード、前のシーンを削除
		,AdditiveObject		// 常にあるものに乗っける
		,Level				// シーン毎にロード、前のシーンを削除
		,AdditiveLevel		// 常にあるものに乗っける
	};
}
