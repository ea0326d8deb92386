/*
 * Shows a selectable ocean backdrop and an optional loaded model under m_model_root, with an IMGUI
 * panel, a controllable camera and a Clear button. Start runs Init, CreateDispList, CreateOcean,
 * ChanageOcean and SetupCamera in that order, and only then sets m_started, so Update and OnGUI do
 * nothing until setup has finished. OnGUI writes the user's picks into m_select_ocean and
 * m_select_mdl_id. On the next Update these are compared with the m_prev_ values to switch the
 * ocean or rebuild the model. A StaticManager found on Awake is hidden, and a Back button shows it
 * again and destroys this viewer.
 */
using UnityEngine;


/// <summary>
/// モデルビューワーメインクラス
/// </summary>
public class ModelViewerMain : MonoBehaviour
{
	// 管理するモデルのルート
	public GameObject m_model_root;

	// カメラ
	public EditCamera m_camera;


	// 海の種別
	private enum OceanType
	{
		/// <summary>
		/// None has no prefab, so selecting it hides every ocean; the enum values double as indices
		/// into m_ocean and m_ocean_list.
		/// </summary>
		None,
		Day,
		Night,

		/// <summary>
		/// Max counts the real entries and sizes m_ocean and m_ocean_list, so it never appears as a
		/// choice.
		/// </summary>
		Max,
	};



	/// <summary>
	/// 開始
	/// </summary>
	private bool m_started = false;

	// モデルの選択インデックス
	private int m_select_mdl_id;
	/// <summary>
	/// Index acted on last; Update rebuilds the model whenever it differs from m_select_mdl_id.
	/// </summary>
	private int m_prev_mdl_id;

	// 海の選択インデックス
	private OceanType m_select_ocean;
	/// <summary>
	/// ChanageOcean sets this, so Update switches the ocean once per change and not every frame.
	/// </summary>
	private OceanType m_prev_ocean;
	/// <summary>
	/// One instantiated ocean per OceanType index, left null for None or for a prefab that failed
	/// to load.
	/// </summary>
	private GameObject[] m_ocean;

	/// <summary>
	/// 海の選択リスト
	/// </summary>
	private string[] m_ocean_list;

	/// <summary>
	/// モデルの選択リスト
	/// </summary>
	private string[] m_model_list;

	/// <summary>
	/// 海の選択リストのスクロール位置
	/// </summary>
	private Vector2 m_ocean_scroll_pos;

	/// <summary>
	/// モデルの選択リスト位置
	/// </summary>
	private Vector2 m_modle_scroll_pos;

	/// <summary>
	/// リストの任意表示
	/// </summary>
	private bool m_show_list = false;

    /// <summary>
    /// タイトルから遷移してきたかどうか
    /// </summary>
    private bool m_from_title = false;

	public int m_scroll_area_w = 100;
	public int m_scroll_area_h = 100;

    void Awake()
    {
        // A live StaticManager is hidden while the viewer runs, and the flag makes OnGUI offer a
        // Back button that shows it again.
        if (StaticManager.Instance != null)
        {
            StaticManager.Instance.gameObject.SetActive(false);
            m_from_title = true;
        }
    }

	// Use this for initialization
	void Start ()
	{
		// 初期化
		Init();

		// 選択リスト作成
		CreateDispList();

		// 海の作成
		CreateOcean();

		// 海の変更
		ChanageOcean();

		// カメラのセットアップ
		SetupCamera();

		// Set last, so Update and OnGUI never read the lists, oceans or camera before they exist.
		m_started = true;
	}

	// Update is called once per frame
	void Update ()
	{
		// 開始して初めて起動
		if( m_started == false )
		{
			return;
		}

		m_camera.Exec(false);

		// OnGUI can change m_select_ocean in any GUI event, and the switch is applied here on the
		// next frame.
		if( m_prev_ocean != m_select_ocean )
		{
			ChanageOcean();
		}

		// Old children are destroyed before the new model is built, so models replace each other
		// instead of stacking.
		if( m_prev_mdl_id != m_select_mdl_id )
		{
			Clear();
			CreateModel();
		}
	}

	/// <summary>
	/// GUI処理
	/// </summary>
	void OnGUI()
	{
		if( m_started == false )
		{
			return;
		}


		// Pixel layout: the ocean label sits at (10,10), its toggles start 70 px to the right at x
		// = 80, each toggle is 60 px wide, and the model list sits 30 px lower.
		const int BASE_X = 10;
		const int BASE_Y = 10;
		const int CELL_W = 60;
		const int CELL_H = 30;

		const int LIST_INTER_X = 00;
		const int LIST_INTER_Y = 30;
		const int LIST_ST_X = 70;
		const int LIST_ST_Y = 20;

		int addr_x = BASE_X;
		int addr_y = BASE_Y;

		GUI.color = Color.yellow;
		GUI.Label( new Rect( addr_x, addr_y, CELL_W, CELL_H ), "OCEAN : " );
		GUI.color = Color.white;

		// With three OceanType entries the area is 60 × 3 = 180 px wide and holds one row.
		GUILayout.BeginArea( new Rect( addr_x + LIST_ST_X, addr_y, CELL_W * m_ocean_list.Length, CELL_H ) );
		// The grid index is cast straight back to OceanType. This works because m_ocean_list was
		// built in enum order from 0.
		m_select_ocean = (OceanType)GUILayout.SelectionGrid( (int)m_select_ocean, m_ocean_list, m_ocean_list.Length, "Toggle");
		GUILayout.EndArea();

		addr_x += LIST_INTER_X;
		addr_y += LIST_INTER_Y;

		if( m_show_list == true )
		{
			const int LIST_W = 120;
			const int LIST_H = 60;

			GUI.color = Color.yellow;
			GUI.Label( new Rect( addr_x, addr_y, LIST_W, LIST_H ), "MDL_LIST" );
			GUI.color = Color.white;

			// The list is drawn 20 px below its label. The area grows 60 px per entry, while the
			// scroll view stays m_scroll_area_w by m_scroll_area_h.
			GUILayout.BeginArea( new Rect( addr_x, addr_y + LIST_ST_Y, m_scroll_area_w, LIST_H * m_model_list.Length ) );
			m_modle_scroll_pos = GUILayout.BeginScrollView( m_modle_scroll_pos, false, false,
				GUILayout.Width( m_scroll_area_w ), GUILayout.Height( m_scroll_area_h ) );

			m_select_mdl_id = GUILayout.SelectionGrid( m_select_mdl_id, m_model_list, 1, "Toggle" );
			GUILayout.EndScrollView();

			GUILayout.EndArea();
		}

		// Only destroys the loaded model and leaves both model indices unchanged, so the same pick
		// is not rebuilt until the index changes.
		if( GUI.Button( new Rect( Screen.width - 150, Screen.height - 100, CELL_W * 2, CELL_H * 2 ), "Clear" ) )
		{
			Clear();
		}

        if (m_from_title)
        {
            // Removing this component triggers OnDestroy, which tears down the model root and this
            // GameObject.
            if (GUI.Button(new Rect(Screen.width - 150, 50, CELL_W * 2, CELL_H * 2), "Back"))
            {
                StaticManager.Instance.gameObject.SetActive(true);
                Destroy(this);
            }
        }

		m_show_list = GUI.Toggle( new Rect( 10, Screen.height - 50, 200, 50 ), m_show_list, "SHOW_MDL_LIST" );

	}

    /// <summary>
    /// Runs however the component is removed, including through the Back button.
    /// </summary>
    void OnDestroy()
    {
        Destroy(m_model_root.gameObject);
        Destroy(gameObject);
    }

	/// <summary>
	/// 初期化
	/// </summary>
	void Init()
	{
		m_started = false;
		m_select_mdl_id = 0;	//（選択リストでは０番を作らないから、０の時入力は無し）
		m_select_ocean = OceanType.Day;
		// Starting prev equal to the selection means Update builds nothing until the user picks
		// another index.
		m_prev_mdl_id = m_select_mdl_id;
		// For the same reason no switch fires on the first Update, so Start calls ChanageOcean
		// directly.
		m_prev_ocean = m_select_ocean;
		m_show_list = false;
	}

	/// <summary>
	/// 生成したモデルをすべて消す
	/// </summary>
	void Clear()
	{
		// Destroy is deferred to the end of the frame, so destroying children while enumerating
		// them does not disturb the loop.
		foreach( Transform child in m_model_root.transform )
		{
			if( child == null )
			{
				continue;
			}

			Destroy( child.gameObject );
		}
	}

	/// <summary>
	/// モデルの作成
	/// </summary>
	void CreateModel()
	{
		// Noneが選択されてたら何もしない
		if( m_select_mdl_id == 0 )
		{
			return;
		}

		string url = string.Empty;

		// 表示モデルをロードして設置
		GameObject prefab = ResourceLoader.Load( url ) as GameObject;
		if( prefab != null )
		{
			GameObject clone = Instantiate( prefab ) as GameObject;
			if( clone != null )
			{
				clone.transform.parent = m_model_root.transform;
				clone.transform.position = Vector3.zero;
			}
		}

		// Recorded even when the load returns null, so a failed model is not retried every frame.
		m_prev_mdl_id = m_select_mdl_id;
	}

	/// <summary>
	/// ダミーのリスト作成
	/// </summary>
	private void CreateDispList()
	{
		//--- モデル表示用のリスト ---//
		m_model_list = new string[1];

		for( int i = 0; i < m_model_list.Length; i++ )
		{
			int id = i;
      m_model_list[i] = id.ToString();
		}

		//--- 海表示用のリスト ---//
		m_ocean_list = new string[(int)OceanType.Max];

		// Labels are the enum names in order, so grid index i is OceanType i.
		for( int i = 0; i < m_ocean_list.Length; i++ )
		{
			OceanType type = (OceanType)i;
			m_ocean_list[i] = type.ToString();
		}
	}

	/// <summary>
	/// 海の作成
	/// </summary>
	private void CreateOcean()
	{
		m_ocean = new GameObject[(int)OceanType.Max];

		for( int i = 0; i < m_ocean.Length; i++ )
		{
			OceanType type = (OceanType)i;

			string path = null;
			switch( type )
			{
			case OceanType.Day:
				path = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_01_.prefab";
				break;
			case OceanType.Night:
				path = BtlDef.OTHER_MDL_PATH + "_other_rtsarea_ocean_01_02_.prefab";
				break;
			default:
				break;
			}

			if( string.IsNullOrEmpty( path ) == false )
			{
				GameObject prefab = ResourceLoader.Load( path ) as GameObject;
				if( prefab != null )
				{
					GameObject clone = Instantiate( prefab ) as GameObject;
					// The oceans are parented to this object, so destroying this GameObject
					// removes them too.
					clone.transform.parent = this.transform;

          if (clone != null)
          {
            m_ocean[i] = clone;
          }
				}
				else
				{
					Debug.LogError("プレハブのロードに失敗しました. " + path);
					Debug.LogError("「AssetBundleを使用しない」で再度試してください.");
					Debug.Break();
				}
			}
		}
	}

	/// <summary>
	/// カメラのセットアップ
	/// </summary>
	void SetupCamera()
	{
		m_camera.Init();
	}

	/// <summary>
	/// 海の変更
	/// </summary>
	void ChanageOcean()
	{
		// Every ocean is hidden first, so at most one stays active.
		foreach( GameObject go in m_ocean )
		{
			if( go )
			{
				go.SetActive( false );
			}
		}

		// If None is selected or that slot failed to load, all oceans stay hidden; the bool test
		// treats a null or destroyed object as false.
		if( m_select_ocean != OceanType.None && m_ocean[(int)m_select_ocean] )
		{
			m_ocean[(int)m_select_ocean].SetActive( true );
		}

		m_prev_ocean = m_select_ocean;
	}
}
