/*
 * Shows a details window for one ship, with a ship panel, a hero panel, a caption marquee, a type
 * label, a level display and an upgrade button, while the sim camera zooms onto the ship and
 * shifts it left of screen centre. One instance is kept through the static Instance. Create builds
 * it from a prefab, hidden, and OpenWindow or OpenWindowFriend shows it, runs Setup and plays the
 * open animation. Closing plays the same clip backwards, then OnClosed closes both panels' menus,
 * calls the stored callback with the selected ship id and re-enables the resource buttons. The
 * arrow buttons step through FleetSetManager.SimShipList and call Resetup.
 */
using UnityEngine;

public class ShipInfoWindow : WindowSystem
{

  [SerializeField]
    ShipInfoWindowShipPart m_ship_part = null;

    [SerializeField]
    ShipInfoWindowHeroPart m_hero_part = null;

    /// <summary>
    /// Index 0 shows the ship panel and index 1 the hero panel; Awake wires each toggle to move its
    /// panel on or off screen.
    /// </summary>
    [SerializeField]
    UIToggle[] m_toggle = null;

    [SerializeField]
    UIButton m_hero_button = null;

    [SerializeField]
    UILabel m_ship_label = null;

    [SerializeField]
    UILabel m_hero_label = null;

    // タイトル下流れるやつ
    [SerializeField]
    UIMarqee m_marqee = null;

    // 右上の名前とデッキ
    [SerializeField]
    SetUIParam m_set_ui = null;

    // 改修ボタン
    [SerializeField]
    ShipUpgradeButton m_ship_upgrade_button = null;

    // 船の名前の下の船種
    [SerializeField]
    GameObject m_ship_info_root = null;

    // 船の名前の下の船種のやつ
    [SerializeField]
    UICustomLabel m_ship_info_label = null;

    // 切替ボタン
    [SerializeField]
    UIEventListener m_right_button = null;
    [SerializeField]
    UIEventListener m_left_button = null;

    // 戦艦空母表記用の背景色変更
    [SerializeField]
    UISprite m_right_button_bg = null;

    [SerializeField]
    UISprite m_left_button_bg = null;

    // シムのカメラ
    SimCamera m_sim_camera = null;

    // カメラを寄らせる前のサイズ
    float m_pre_size = 0f;

    // 閉じたら呼ばれる
    System.Action<long> m_ClosedWindow = null;

    // シングルトンのパターン
    private static ShipInfoWindow instance;


    /// <summary>
    /// Null until the first window runs Awake, and again after that window is destroyed.
    /// </summary>
    public static ShipInfoWindow Instance
    {
        get
        {
            return instance;
        }
    }


    protected override void Awake()
    {
        // A second copy destroys its own game object, leaving the first as Instance.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        //表示切替
        EventDelegate.Add(m_toggle[0].onChange, () => {
            MoveInScreen(m_ship_part.gameObject, m_toggle[0].value);
        });

        //表示切替
        EventDelegate.Add(m_toggle[1].onChange, () => {
            MoveInScreen(m_hero_part.gameObject, m_toggle[1].value);
        });


        m_right_button.onClick = OnRightButton;
        m_left_button.onClick = OnLeftButton;


        m_ship_label.text = Localization.Get("SHIP_INFO_SHIP_TITLE");
        m_hero_label.text = Localization.Get("SHIP_INFO_HERO_TITLE");

        base.Awake();
    }

    // 移動用
    void MoveInScreen(GameObject obj,bool active)
    {
        // Hidden panels are moved 1000 units up rather than deactivated; their active state is not
        // touched.
        if (active)
        {
            obj.transform.localPosition = Vector3.zero;
        }
        else
        {
            obj.transform.localPosition = Vector3.up * 1000f;
        }
    }


    protected override void OnDestroy()
    {
        // Only the registered instance clears the static reference, so destroying a duplicate does
        // not unset it.
        if (instance == this)
        {
            instance = null;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static ShipInfoWindow Create()
    {

		// The window is parented to the centre anchor of the dialog panel, registered with
		// UIManager and left inactive until opened.
		GameObject obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_ship_info_new.prefab") as GameObject;
        GameObject go = Instantiate(obj) as GameObject;

        // 親を取得
        Transform parent_transform = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        go.transform.parent = parent_transform;

        go.transform.localScale = Vector3.one;

        ShipInfoWindow res = go.GetComponent<ShipInfoWindow>();

        UIManager.Manage(res.gameObject, true);

        // 閉じておく
        go.SetActive(false);

        return res;
    }


    //内部シムの艦隊から開かれる
    public void OpenWindow(long user_ship_id, System.Action<long> closed = null)
    {
        // Marks the window as fading so SendMessageBack ignores the back key until WaitOpenAnimEnd
        // clears the flag.
        m_is_window_fading = true;

        // 味方艦
        m_is_friend = false;

        // 開いておく
        base.gameObject.SetActive(true);

        // アニメーション開始
        PlayAnim(true);

        // Hides the main sim UI tweens; CloseWindow plays them forward again.
        SimMain.GetSimMain().GetSimUI.m_sim_main_ui.PlayAllTween(false, 0f);

        SimMain.GetSimMain().GetSimUI.m_fleet_set_ui.CancellSelectShip();

        // リソース表示を消す
        SingletonBase<UIPlayerParameter>.Instance.SetButtonEnabled(false);

        // ウィンドウが閉じ終わった時に呼ばれる
        if (closed != null)
        {
            // A null callback keeps whatever callback an earlier open stored.
            m_ClosedWindow = closed;
        }

        // カメラをストップさせる
        if (m_sim_camera == null)
        {
            // Camera and its orthographic size are captured on the first open only, so the size
            // CameraReposit restores is the one from before any zoom by this window.
            m_sim_camera = SimMain.GetSimMain().GetCamera;

            // カメラのサイズを取っておく
            m_pre_size = m_sim_camera.m_camera.orthographicSize;
        }


        // セットアップする
        Setup(user_ship_id);


        // OnOpened runs once Open completes and starts polling for the end of the open animation.
        OpenedDelegate = OnOpened;

        Open();

    }




    // 外部シムの艦隊から開かれる
    bool m_is_friend = false;


    /// <summary>
    /// Variant for a friend's sim: it uses the FriendSimMain camera, leaves the main sim UI and the
    /// fading flag untouched, and calls Setup with buttons off; m_is_friend makes later Resetup
    /// calls keep them off.
    /// </summary>
    public void OpenWindowFriend(long friend_ship_id, System.Action<long> closed = null)
    {
        m_is_friend = true;

        // 開いておく
        base.gameObject.SetActive(true);

        // アニメーション開始
        PlayAnim(true);
        
        // ウィンドウが閉じ終わった時に呼ばれる
        if (closed != null)
        {
            m_ClosedWindow = closed;
        }

        // カメラをストップさせる
        if (m_sim_camera == null)
        {
            m_sim_camera = FriendSimMain.GetFriendSimMain.GetCamera;

            // カメラのサイズを取っておく
            m_pre_size = m_sim_camera.m_camera.orthographicSize;
        }


        // セットアップする
        Setup(friend_ship_id, false);


        OpenedDelegate = OnOpened;

        Open();

    }



    void OnOpened()
    {
        // WaitOpenAnimEnd returns early while the clip plays, so it stays in m_Proc.Func until the
        // animation stops.
        m_Proc.Func = WaitOpenAnimEnd;
    }



    void CloseWindow()
    {
        // The reversed animation starts first, and WaitCloseAnimEnd calls Close only once it has
        // stopped.
        m_is_window_fading = true;

        PlayAnim(false);
        m_Proc.Func = WaitCloseAnimEnd;

		// シムのUIを動かす
        PlayMainUITween(true);
    }


	// ウィンドウ再生
    void PlayMainUITween(bool forward)
    {
        if (SimMain.GetSimMain() != null)
        {
            SimMain.GetSimMain().GetSimUI.m_sim_main_ui.PlayAllTween(forward, 0f);
        }
    }

    /// <summary>
    /// Plays the component's default clip; backward play starts at the clip's end with speed -1,
    /// which lets the open animation double as the close animation.
    /// </summary>
    void PlayAnim(bool forward)
    {
        string key = animation.clip.name;
        if (forward)
        {
            //アニメーションの開始位置
            animation[key].time = 0f;
			//アニメーションの速度
            animation[key].speed = 1f;
        }
        else
        {
            //逆再生する為終了位置
            animation[key].time = animation[key].length;
			//アニメーションの速度
            animation[key].speed = -1f;
        }

        animation.Play(key);
    }

    void WaitOpenAnimEnd()
    {
        if (animation.isPlaying)
        {
            // アニメーションが終わるまで待つ
            return;
        }

        m_Proc.Func = null;
        m_is_window_fading = false;

        // The ship-object tutorial is requested only when SimMain exists, so a friend's sim does
        // not trigger it.
        if (SimMain.GetSimMain() != null)
        {
            TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_ShipObj);
        }
    }

    void WaitCloseAnimEnd()
    {
        if (animation.isPlaying)
        {
            // アニメーションが終わるまで待つ
            return;
        }

        m_Proc.Func = null;

        // OnClosed runs after Close completes.
        ClosedDelegate = OnClosed;

        Close();


    }

    // ウィンドウを閉じた
    void OnClosed()
    {
        // 左右のSelectTabMenuがあれば消す
        m_hero_part.OnClosed();
        m_ship_part.OnClosed();

        // 艦隊セットへ戻る
        if (m_ClosedWindow != null)
        {
            // The callback receives the ship shown last, which differs from the one opened if the
            // arrow buttons were used.
            m_ClosedWindow(SelectedShipID);
        }

        // 閉じておく
        gameObject.SetActive(false);

        // リソース表示を戻す
        SingletonBase<UIPlayerParameter>.Instance.SetButtonEnabled(true);

        m_is_window_fading = false;
    }


	// カメラ移動
    void CameraMove(long user_ship_id)
    {
        if (m_sim_camera == null)
        {
            // カメラが無い場合は何もしない
            return;
        }

        // user_ship_id に対応するシムの船を取得
        SimShip iSimShip = GetSimShip(user_ship_id);
        SvShipAllData shipwork = UserDataManager.Ships[user_ship_id];

        // カメラサイズを取得
        ClShipLevelData shipLvData = DataTableManager.GetLevelData<ClShipLevelData>(shipwork.ship_id, shipwork.level);

        // The orthographic size comes from the level table row for this ship id and level, and the
        // same size is passed to MoveHorizontal.
        m_sim_camera.m_camera.orthographicSize = shipLvData.camera_size;

        // 画面左寄りに船が来るようにオフセットを取得
        Vector3 offset = GetOffset( iSimShip.m_ship_id, iSimShip.m_ship_level );

        // カメラ移動
        m_sim_camera.MoveHorizontal(iSimShip.m_deck_center.position + offset, m_sim_camera.transform.rotation, shipLvData.camera_size, 0f, UITweener.Method.EaseInOut);
    }


    // Userのkeyを持っている船を取得
    SimShip GetSimShip(long user_ship_id)
    {
        // Linear search over the fleet's sim ships; returns null when no ship has this user ship
        // id.
        SimShip[] sim_ships = FleetSetManager.SimShipList.ToArray();
        if (sim_ships != null)
        {
            foreach (SimShip sim_ship in sim_ships)
            {
                if (sim_ship.m_user_ship_id == user_ship_id)
                {
                    return sim_ship;
                }
            }
        }
        return null;
    }

    // UIオフセット取得
	// 画面中央から左半分へズラすという処理
    Vector3 GetOffset(int ship_id, int ship_level)
    {
        // Returns the ground vector from the ocean point under the quarter-width screen position,
        // moved by the level data offsets, to the ocean point under the screen centre. Example: on
        // a 1920x1080 view with zero offsets, the points under (480,540) and (960,540) are found
        // and centre minus target is returned. If either ray misses, a zero offset is returned.
        ClShipLevelData level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, ship_level);

        int center_x = (int)m_sim_camera.camera.pixelWidth;
        int center_y = (int)m_sim_camera.camera.pixelHeight;

        // UI表示を考慮した画面の座標で計算する
        Vector2 center_pos = new Vector2((center_x / 4) + level_data.offset_x, (center_y / 2) + level_data.offset_y);
        Vector3 center_point = Vector3.zero;
        if (TryGetScreenToOceanPoint(center_pos, out center_point) == false)
        {
            // 取得できない場合はズレなしで進行させる
            return Vector3.zero;
        }

        // オフセット座標
        Vector2 calce_pos = new Vector2(center_x / 2, center_y / 2);
        Vector3 calce_point = Vector3.zero;
        if (TryGetScreenToOceanPoint(calce_pos, out calce_point) == false)
        {
            // 取得できない場合はズレなしで進行させる
            return Vector3.zero;
        }

        // 画面中央との差分
        Vector3 pos = calce_point - center_point;

        return pos;
    }


    bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point)
    {
        // カメラレイを取得する
        Ray ray = m_sim_camera.camera.ScreenPointToRay(pos);

        // Oceanに当たったら座標を返す
        RaycastHit hit_info;
        // Only colliders on layer 12 are tested, with no distance limit; a miss yields false and a
        // zero point.
        LayerMask ocean_layer = 1 << 12;
        //CB-901 『層』に幅が有った時に当たり判定が取れない問題
        if (Physics.Raycast(ray, out hit_info, Mathf.Infinity, ocean_layer))
        {
            ocean_point = hit_info.point;
            return true;
        }

        ocean_point = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Keeps the camera where it is and only returns its orthographic size to the value cached on
    /// first open.
    /// </summary>
    void CameraReposit () 
	{
        m_sim_camera.MoveHorizontal (
			m_sim_camera.transform.position
			, m_sim_camera.transform.rotation
			, m_pre_size
			, 0f
			, UITweener.Method.EaseInOut);
    }



	// セットアップ
	public void Setup(long user_ship_id, bool is_button = true)
    {
		// Stored before anything else, since the hero panel, the upgrade callback and ChangeShip
		// read SelectedShipID.
		m_selected_ship_id = user_ship_id;

		// セットアップすべき物
		SvShipAllData shipWork = UserDataManager.Ships[user_ship_id];
		// GetHeroId returns -1 when nobody is aboard, which the hero panel treats as an unknown
		// id.
		long heroId = GetHeroId (shipWork);

		// 画面左下の任意の船のセットアップ
		m_ship_part.Setup(user_ship_id, OnCloseButton, this, is_button);

		// 画面右下の任意の人のセットアップ
		m_hero_part.Setup(heroId, OnCloseButton, this, is_button);

		// マルキー 画面下に流れるテキスト
		SetMarqee(shipWork.ship_id);

		// 船種テキスト
		SetTypeText(shipWork.ship_id);

		// カメラの位置を設定
		CameraMove(user_ship_id);

		// 船の名前とLv.99等のUIを登録
		m_set_ui.SetShip(shipWork.ship_id, shipWork.level);


        Transform left_tf = m_left_button.transform;
        Transform right_tf = m_right_button.transform;

        // 船の名前の下の船種のやつ
        Vector3 wit_pos = (left_tf.position + right_tf.position) / 2;
        // Only x changes: the ship type label is centred horizontally between the left and right
        // arrow buttons, keeping its own height and depth.
        m_ship_info_root.transform.position = new Vector3(wit_pos.x, m_ship_info_root.transform.position.y, m_ship_info_root.transform.position.z);
        

		// 改修ボタン
		m_ship_upgrade_button.gameObject.SetActive (is_button);
		// The upgrade button is set up only when buttons are enabled, which OpenWindowFriend never
		// passes.
		if (is_button) {
			m_ship_upgrade_button.Setup (shipWork.ship_id, shipWork.level, OnShipUpgrade);
		}

		CheckCanSetHero(user_ship_id);

    }

    // 人が乗せられるかどうかを判定
    private void CheckCanSetHero(long user_ship_id)
    {
        // is_same_id stays true unless the ship's type is found in SimFunc.CantSetShipList; in
        // that case the ship panel toggle is forced on and the hero button is disabled along with
        // its collider so it cannot be clicked.
        bool is_same_id = true;

        ClShipData shipdata = DataTableManager.GetData<ClShipData>(UserDataManager.Ships[user_ship_id].ship_id);
        BTL_SHIP_TYPE[] cant_set_list = SimFunc.CantSetShipList();
        foreach (BTL_SHIP_TYPE cant_set in cant_set_list)
        {
            if (shipdata.ship_type == cant_set)
            {
                is_same_id = false;
                break;
            }
        }

        if (!is_same_id)
        {
            m_toggle[0].value = true;

            m_hero_button.SetState(UIButtonColor.State.Disabled, true);

            m_hero_button.collider.enabled = false;
        }
        else
        {
            m_hero_button.SetState(UIButtonColor.State.Normal, true);

            m_hero_button.collider.enabled = true;
        }
    }




	// 乗り込んだ兵を取得　見つからなかったら-1
	private long GetHeroId(SvShipAllData user_ship_data){

		// Scans every hero; if several point at this ship, the last one enumerated wins.
		long user_hero_id = -1;

		foreach (SvUserHeroData heroData in UserDataManager.Heroes.Values) {
			if( heroData.user_ship_id == user_ship_data.key ){
				user_hero_id = heroData.user_hero_id;
			}
		}
		return user_hero_id;
	}

public void Resetup( long user_ship_id ){

		CheckCanSetHero(user_ship_id);

		// Buttons stay disabled for a friend's fleet because is_button is the negation of
		// m_is_friend.
		Setup (user_ship_id , !m_is_friend);
	}



    // マルキー
    private void SetMarqee(int ship_id)
    {
        m_marqee.gameObject.SetActive(true);

        ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship_id);

        string str = DataTableManager.GetText(ship_data.ship_caption_uid);

        m_marqee.SetText(str);
    }



    private void SetTypeText(int ship_id)
    {
        ClShipData ship_data = DataTableManager.GetData<ClShipData>(ship_id);

        m_ship_info_label.SetTagText( DataTableManager.GetText(ship_data.ship_type_text_uid) );
    }



   

    //-----------------
    //　ここからコールバック
    //-----------------


	//閉じるボタン
    private void OnCloseButton(GameObject go)
    {
        // Starts the reverse animation and restores the camera zoom in the same frame.
        CloseWindow();

        CameraReposit();
    }

    /// <summary>
    /// 改修ボタン
    /// </summary>
    void OnShipUpgrade()
    {
            // ウィンドウのクローズ
            System.Action comp = () =>
            {
                // comp is handed to the upgrade start and closes the window and restores the zoom
                // the same way the close button does.
                CloseWindow();
                CameraReposit();
            };

		// 改修情報開き用
		ShipUpgradeInfoWindow.Open(SelectedShipID, () => 
		{ 
			// The upgrade starts only when SimMain exists; otherwise the callback does nothing.
			if( SimMain.GetSimMain() != null ) {
				SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShip(GetSimShip(SelectedShipID), comp);
			}

		} 
		, null
		);
	}

    private void OnRightButton(GameObject go)
    {
        ChangeShip(1);
    }
    private void OnLeftButton(GameObject go)
    {
        ChangeShip(-1);
    }

    void ChangeShip(int value)
    {
        SeManager.PlaySelect();

        SimShip[] sim_ships = FleetSetManager.SimShipList.ToArray();

        // Finds the selected ship's index, which ends equal to the array length when the ship is
        // absent, then steps by value and wraps. With 4 ships, right from index 3 gives 4, which
        // wraps to 0, and left from 0 gives -1, which wraps to 3. An absent ship stepped left
        // lands on the last ship, stepped right on the first.
        int index = 0;
        foreach (SimShip sim_ship in sim_ships)
        {
            if (sim_ship.m_user_ship_id == SelectedShipID)
            {
                break;
            }
            index++;
        }

        int max = (sim_ships.Length - 1);

        index += value;

        if (index < 0)
        {
            index = max;
        }

        else if (index > max)
        {
            index = 0;
        }

        long ship_user_id = sim_ships[index].m_user_ship_id;

        Resetup(ship_user_id);
    }

    // OSのBack時に呼ばれる
    private void SendMessageBack()
    {
        // Back presses during either animation are dropped; otherwise the key behaves like the
        // close button.
        if( m_is_window_fading ){

			// ウィンドウが閉まり切っていないなら、押したことを無いことにする
            return;
        }

        OnCloseButton(null);
    }

	/// <summary>
	/// 戦艦空母表記対応 選んでいる船のIDを使いたいので、ここに書いた
	/// </summary>
	public long SelectedShipID {
		get { return m_selected_ship_id;}
	}
	/// <summary>
	/// -1 until Setup runs for the first time.
	/// </summary>
	long m_selected_ship_id = -1;

    /// <summary>
    /// True from the start of OpenWindow until the open animation ends, and from CloseWindow until
    /// OnClosed.
    /// </summary>
    bool m_is_window_fading = false;
}
