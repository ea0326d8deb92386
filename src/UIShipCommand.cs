/*
 * Drives the battle UI for the player's mother-ship cannon through a single cannon button. Init
 * binds the button to the first cannon in the ship's cannon manager and prepares the pickup effect
 * and slide-in tweens. Exec runs every frame: it slides the UI in, disables the button once the
 * ship is dead, refreshes the reload gauge, and auto-selects the button when nothing is aimed and
 * no reload is running. AddBullet flies a pickup effect from a destroyed enemy to the button and
 * adds the shots when the flight ends.
 */
using UnityEngine;

/// <summary>
/// 母艦コマンド
/// </summary>
public class UIShipCommand : BtlUIComponent
{
	#region DEFINE

	// ボタングループ
	private const int BUTTON_GROUP = 0;
	// ボタン数
	private const int BUTTON_COUNT = 1;
	// 各ボタン番号
	private const int BUTTON_IDX = 0;

	#endregion

	#region PROPARTY

	/// <summary>
	/// Holds the player's mother ship captured in Init; IsSelected checks it is still alive before
	/// reporting the button as aiming.
	/// </summary>
	public GameObject buttonPrefab;

	public GameObject movingBulletPrefab;
	public Transform movingBulletDest;
	public UILabel labelBulletGet;

	public Transform hideRoot;

	public UICannonButton cannon_btn;

	/// <summary>
	/// いずれかのボタンで砲撃の狙いを定めているか
	/// </summary>
	public bool IsSelected
	{
		get
		{
			if (mother_ship != null && mother_ship.IsLive() && cannon_btn.IsSelected)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// 指定した砲弾(ガトリング砲)の残弾なしか
	/// </summary>
	public bool IsBulletZero
	{
		get
		{
			return cannon_btn.BulletNum <= 0;
		}
	}

	/// <summary>
	/// 指定した砲弾(ガトリング砲)がリロード中か
	/// </summary>
	public bool IsBulletReloading
	{
		get
		{
			return cannon_btn.IsReloading;
		}
	}

	/// <summary>
	/// 選択中のボタンのインデックス（未選択でー１）
	/// </summary>
	public int SelectedIndex { get { return IsSelected ? BUTTON_IDX : -1; } }

	#endregion

	#region メンバ
	
	/// <summary>
	/// 出撃中の母艦
	/// </summary>
	public Ship mother_ship;

	/// <summary>
	/// 砲弾取得数メッセージ引数前テキスト
	/// </summary>
	private string defBulletGetTxt;

	/// <summary>
	/// 砲弾取得演出用オブジェクト
	/// </summary>
	private GameObject movingBullet;

	/// <summary>
	/// Shots picked up while the pickup effect is still flying. They are added to the button
	/// together when the flight ends, then the count is reset to 0.
	/// </summary>
	private int m_add_remain_shot_req;
	
	#endregion
	
	#region member & method

	/// <summary>
	/// Awake clamps this value to zero or more.
	/// </summary>
	public int shipMoveModeReloadSec = 2;

	#endregion
	
	#region MonoBehaviour function
	
	private void Awake()
	{
		if (0 > shipMoveModeReloadSec)
		{
			shipMoveModeReloadSec = 0;
		}
	}

	/// <summary>
	/// 初期処理
	/// </summary>
	public override void Init()
	{
		// 母艦情報を保持。
		mother_ship = BtlMain.GetBtlMain().GetMotherShip( PLAYER_TYPE.PLAYER );

		// Only the first cannon in the operator list is bound, matching the single button defined
		// by BUTTON_COUNT.
		var manager = mother_ship.GetShipCannonManager();
		var cannons = manager.Operator;
		int db_cannon_id = cannons[0].CannonID;

		var db_cannon = DataTableManager.GetData<ClShipCannonData>( db_cannon_id );

		// ボタンを生成。初期化。
		cannon_btn.Load( db_cannon_id, "UI/Battle/Cannons/" + db_cannon.ui_icon );
		cannon_btn.group = BUTTON_GROUP;
		cannon_btn.SetReloadSecRatio( mother_ship.GetShipCannonManager().GetCannonTimerRatio(0) );
		// The button starts inactive, and SetCannonButtonSelected does nothing while it stays that
		// way.
		cannon_btn.IsActive = false;
		// 残弾数と状態を初期化
		cannon_btn.Init(0, cannons[0].ShotRemain);

		// 移動弾演出用オブジェクト
		if (movingBulletPrefab != null)
		{
			movingBullet = GameObject.Instantiate(movingBulletPrefab) as GameObject;
			// The effect is parented to the battle UI root so it can move across the screen, not
			// inside this panel.
			movingBullet.transform.parent = BtlUI.Instance.transform;
            movingBullet.transform.localPosition = Vector3.zero;
            movingBullet.transform.localScale    = Vector3.one;
			movingBullet.SetActive(false);
		}

		// 砲弾取得数メッセージ
		if (labelBulletGet != null)
		{
			defBulletGetTxt = Localization.Get("BTL_MSG_BULLET_GET");
			labelBulletGet.gameObject.SetActive(false);
		}

		// Tween系コンポーネントを初期状態に戻す
		if (null != hideRoot)
		{
			// Rewinds the slide-in tweens to their start so SlideInUI can later play them forward.
			var tweens = hideRoot.GetComponents<UITweener>();
			foreach (var tween in tweens)
			{
				tween.ResetToBeginning();
			}
		}

		// OnDestroy removes this handler, because the selection event is static and would
		// otherwise keep this object referenced.
		UISelectButton.eventSelectionChanged += OnSelectionChanged;

		m_add_remain_shot_req = 0;
	}

	private void OnDestroy()
	{
		UISelectButton.eventSelectionChanged -= OnSelectionChanged;
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	public override void Exec()
	{
		var manager = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER);
		// Takes ship 0 of the player's battle entry, the same ship that Init captured as the
		// mother ship.
		var mother = BtlMain.GetBtlMain().GetShip(manager.m_index, 0);
		
		SlideInUI();

		// 初期化完了（生成済み）か。
		if (mother.IsSpawned() == false)
		{
			return;
			
		}
		
		// Once the ship is dead, any reload is stopped and the button is disabled every frame, and
		// the rest of Exec is skipped.
		if ( mother.IsLive() == false )
		{
			// 母艦が生存であること前提。
			if ( cannon_btn.IsReloading )
			{
				cannon_btn.ReloadOff();
			}
			cannon_btn.SetDisable();
			return;
		}

		cannon_btn.SetReloadSecRatio( mother.GetShipCannonManager().GetCannonTimerRatio(0) );

		// ------------
		if (SelectedIndex == -1)
		{
			// Re-selects the button automatically after each reload completes, so the player does
			// not have to tap it again.
			if ( cannon_btn.IsReloading == false )
			{
				// 未選択状態なら最初のボタン選択
				{
					SetCannonButtonSelected();
				}
			}
		}
	}

	#endregion

	#region function

	/// <summary>
	/// ガトリング使用
	/// </summary>
	/// <returns></returns>
	public bool UseSelected()
	{
		// ------------
		if ( !cannon_btn.IsSelected ) return false;
	
		// ------------
		cannon_btn.Use();
		return true;
	}

	/// <summary>
	/// 砲弾を追加
	/// </summary>
	/// <param name="num"></param>
	/// <param name="brokenShipObjPos">敵オブジェクトの壊れた位置</param>
	public void AddBullet(int num, Vector3 brokenShipObjPos)
	{
		// With no destination transform, the pickup is dropped and no shots are added.
		if (movingBulletDest == null)
		{
			return;
		}

		// 演出用オブジェクトが無い場合は即時に加算
		if (movingBullet == null)
		{
			AddBullet( num );
			AddBulletLabel( num );
			return;
		}

		// A pickup that arrives mid-flight is merged into the pending count. NGUI's SetOnFinished
		// replaces the earlier callback, so the restarted flight adds the total once, e.g. 3 then
		// 2 adds 5.
		num += m_add_remain_shot_req;
		m_add_remain_shot_req = num;

		Camera camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;

		// アニメーションの始点をモンスターの位置に
		Vector3 pos = camera.WorldToScreenPoint( brokenShipObjPos );
		pos = UICamera.currentCamera.ScreenToWorldPoint( pos );
		pos.z = 0f;

		// アニメーションの終点を決めとく
		Vector3 destPos = Vector3.zero;
		if (movingBulletDest != null)
		{
			destPos = movingBulletDest.position;
		}

		movingBullet.transform.position = pos;
		movingBullet.SetActive( true );
		movingBullet.animation.Play();
		var particles = movingBullet.GetComponentsInChildren<ParticleSystem>();
		foreach (var particle in particles)
		{
			particle.Play();
		}

		var tweenPos = movingBullet.GetComponentInChildren<TweenPosition>();
		if (tweenPos != null)
		{
			tweenPos.worldSpace = true;
			tweenPos.value = pos;
			var curve = tweenPos.animationCurve; // ここで設定したカーブが消されちゃう仕様なので、保護しておく
			// The tween lasts as long as the effect's animation clip, so the flight and the
			// animation end together.
			TweenPosition.Begin( movingBullet, movingBullet.animation.clip.length, destPos );
			tweenPos.animationCurve = curve;
			tweenPos.SetOnFinished( new EventDelegate( () =>
			{
				AddBullet( num );
				AddBulletLabel( num );

				m_add_remain_shot_req = 0;
			} ) );
		}
	}

	/// <summary>
	/// 砲弾取得数ラベルを再生
	/// </summary>
	/// <param name="num"></param>
	public void AddBulletLabel(int num)
	{
		if (labelBulletGet != null)
		{
			// defBulletGetTxt is a format string filled with the count, e.g. the number of shots
			// just gained.
			labelBulletGet.text = string.Format(defBulletGetTxt, num);
			labelBulletGet.gameObject.SetActive(true);
			BtlUI.PlayMsgTween(labelBulletGet.gameObject);
		}
	}

	/// <summary>
	/// 砲弾を追加する
	/// </summary>
	/// <param name="num"></param>
	public void AddBullet( int num )
	{
		cannon_btn.AddBulletNum( num );
	}

	/// <summary>
	/// ガトリングボタン選択。
	/// </summary>
	public void SetCannonButtonSelected()
	{
		if ( !cannon_btn.IsActive ) return;
		
		cannon_btn.IsSelected = true;
	}

	/// <summary>
	/// Subscribed in Init, but it performs no action when the selection changes.
	/// </summary>
	private void OnSelectionChanged(UISelectButton obj)
	{
	}
	
	private void SlideInUI()
	{
		// UIを横からスライド
		if (null != hideRoot && BtlMain.GetBtlMain().m_mode == BATTLE_MODE.QUEST_BATTLE_WAIT)
		{
			var tweens = hideRoot.GetComponents<UITweener>();
			foreach (var tween in tweens)
			{
				tween.enabled = true;
				tween.PlayForward();
			}
		}
	}

	#endregion
}
