/*
 * Runs the gacha screen UI. Awake creates the GachaExecutor with the premium and free direction
 * players and hides all pages; while the intro tutorial is running it shows the tutorial page
 * instead. SetGachaList sorts the server list and registers each pack on the premium or free page.
 * After a draw the executor calls OnGachaConnection, which splits the updated list by tab and has
 * each page rebuild. Start loads the character texture, builds the top bar and buttons, and
 * outside the tutorial plays one of three greetings. StaticManager push and pop pair Awake with
 * OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GachaUI : MonoBehaviour 
{
    public bool develop;

    [SerializeField] private Transform m_gacha_top;
    public UITexture m_gacha_bg;
    [SerializeField] private GachaPage_Premium m_gacha_premium;
    [SerializeField] private GachaPage_Free m_gacha_free;
    public GachaPage_Tutorial m_gacha_tutorial;

    [SerializeField] GachaDirectionPlayer_Premium m_gacha_dir_premium;
    [SerializeField] GachaDirectionPlayer_Free m_gacha_dir_free;
    
    [HideInInspector] public FullWindow bar_top;
    public UIEventListener m_btn_scout;
    [SerializeField] private UIEventListener m_btn_shop;

	[SerializeField] private UITexture m_character;
	[SerializeField] private Transform m_buttons;
	[SerializeField] private Transform m_tab;
    [SerializeField] private UIToggle m_premium_tab;
    [SerializeField] private UIToggle m_free_tab;
	

    private GachaExecutor m_exec;
    
    public int id_bartender_chara = 11;
    
    private string m_bartender_path;
    
    [SerializeField]
    private Transform m_spinner;


	
	/**
	 * エディタ限定.
	 */
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public void DevelopMode()
    {
        // The Conditional attribute compiles calls to this method out of builds without
        // UNITY_EDITOR. It needs m_exec, so it only works after Awake.
        m_exec.is_debug = true;
    }
    
    private void Awake()
    {
        // The executor is built here, before any Start, so SetGachaList and DevelopMode can use
        // it; its connection-end callback feeds OnGachaConnection.
        m_exec = new GachaExecutor(m_gacha_dir_premium, m_gacha_dir_free);
        m_exec.SetConnectionEndEvent( OnGachaConnection );
        
        m_gacha_premium.gameObject.SetActive(false);
        m_gacha_tutorial.gameObject.SetActive(false);
        m_gacha_free.gameObject.SetActive(false);
        // Both tabs start inactive; SetGachaList switches the premium tab on once the list has
        // arrived.
        m_premium_tab.startsActive = false;
        m_free_tab.startsActive = false;

        if( TutorialManager.IsTutorial )
        {
        	m_spinner.gameObject.SetActive( false );
        
            // Before the intro, the tabs and buttons are hidden and the tutorial page takes the
            // premium direction player; after it, only the character image is hidden.
            if( !TutorialManager.IsIntroDone )
            {
                m_buttons.gameObject.SetActive( false );
                m_tab.gameObject.SetActive( false );
                m_gacha_tutorial.gameObject.SetActive( true );
                m_gacha_tutorial.SetDirection(m_gacha_dir_premium);
            }
            else
            {
                m_character.gameObject.SetActive( false );
            }
        }

        StaticManager.Push(gameObject);
    }

    IEnumerator Start()
    {
        m_bartender_path = HeroUtil.GetTexturePath(id_bartender_chara, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal);
        if( !TestDefine.TEST_MODE )
        {
	        StartCoroutine(LoadAndSetTexture(m_character, m_bartender_path));
		}
        
        //最上部.
       GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", m_gacha_top, "bar_top");
        bar_top = go.GetComponent<FullWindow>();
        bar_top.BgVisible = false;
        bar_top.CloseButtonDelegate = OnClicked_BackScene;
        
        //スカウトボタン.
        m_btn_scout.onClick = OnClicked_GoScout;
        
        //ショップボタン.
        m_btn_shop.onClick = OnClicked_Shop;


        if( !TutorialManager.IsTutorial )
        {
        	//挨拶３パターンからランダムに再生
        	yield return(new WaitForSeconds( 0.4f ))  ;
        	
        	// Random.Range with int arguments excludes the upper bound, so rand is 0, 1 or 2 and
        	// each voice has an equal chance.
        	int rand = UnityEngine.Random.Range( 0,3 );
        	switch( rand ){
        		case 0:
        			SeManager.PlaySE( "VO_011_S01" );
        			break;
        		case 1:
        			SeManager.PlaySE( "VO_011_S02" );
        			break;
        		case 2:
        			SeManager.PlaySE( "VO_011_S03" );
        			break;       		
        	}
        }
    }

    /** ガチャリスト取得時に呼ばれる処理. */
    public void SetGachaList(SvGachaPack [] gacha_list)
    {
        // Sorting first makes each page register packs, and so create entries, in priority order.
        SortListByPriorityAndId(ref gacha_list);
        
        foreach( SvGachaPack pack in gacha_list )
        {
            switch( (GachaTabDef)pack.tab_type )
            {
            //有料枠.
            case GachaTabDef.Premium:
                m_gacha_premium.RegistGachaPack( pack, m_exec );
                break;
            //無料枠.
            case GachaTabDef.Free:
                m_gacha_free.RegistGachaPack( pack, m_exec );
                break;
            //チュートリアル枠.
            case GachaTabDef.Tutorial:
                //ここでは何もしない.
                break;
            // Tutorial packs and unknown tab types are not registered on any page.
            default:
                break;
            }
        }

        // The badge is computed only after all free packs are registered, since it reads the free
        // page's entries.
        m_gacha_free.CalcBadgeNum();

        m_spinner.gameObject.SetActive(false);

        m_premium_tab.value = true;
    }

    /** ガチャの実行終了したときに呼ばれる処理. */
    private void OnGachaConnection(SvGachaPack[] gacha_list)
    {
        if (gacha_list == null)
        {
            return;
        }
        // Packs from other tabs are dropped, and each page gets only its own packs, sorted the
        // same way as at first load.
        SvGachaPack[] premium_array = Array.FindAll<SvGachaPack>(gacha_list, (SvGachaPack i) => { return i.tab_type == (int)GachaTabDef.Premium; });
        SvGachaPack[] free_array = Array.FindAll<SvGachaPack>(gacha_list, (SvGachaPack i) => { return i.tab_type == (int)GachaTabDef.Free; });
        SortListByPriorityAndId(ref premium_array);
        SortListByPriorityAndId(ref free_array);

        m_gacha_premium.RebuildGacha(premium_array, m_exec);
        m_gacha_free.RebuildGacha(free_array, m_exec);

        // Runs after the rebuild, because it reads the free page's packs as this draw left them.
        m_gacha_free.CalcBadgeNum();
    }
    
    /** ガチャリストを取得した際の、プライオリティとIDによるソート用関数. */
    private void SortListByPriorityAndId(ref SvGachaPack[] gacha_list)
    {
        // Orders by priority ascending, then id ascending: (priority 1, id 5), (1, 2), (0, 9)
        // sorts to (0, 9), (1, 2), (1, 5). Array.Sort reorders the array in place.
        Array.Sort(gacha_list,
            delegate(SvGachaPack a, SvGachaPack b)
            {
                if (a.priority < b.priority)
                {
                    return -1;
                }
                if (a.priority > b.priority)
                {
                    return 1;
                }
                return a.id - b.id;
            }
        );
    }

    /** ロードしたアセットをUITextureにセットする */
    IEnumerator LoadAndSetTexture(UIWidget widet, string asset_path)
    {
        // Advances the loader one frame per step. The texture is assigned only if the final result
        // is not null, so a failed load leaves the widget unchanged.
        IEnumerator<Texture2D> itr = AssetBundleManager.LoadAsset<Texture2D>(asset_path, true);
        while (itr.MoveNext())
        {
            yield return null;
        }
        if (itr.Current != null)
        {
            widet.mainTexture = itr.Current;
        }
    }
    

    void OnDestroy()
    {
        StaticManager.Pop(gameObject);

        // Releases the character texture that Start requested.
        AssetBundleData.Unload(m_bartender_path, true);
    }
    
    
    void OnClicked_BackScene(GameObject btn)
    {
        SceneManager.BackScene(true, false);
    }
    
    void OnClicked_GoScout(GameObject btn)
    {
		//画面遷移する
    	SceneManager.ChangeScene ( SceneUtil.GetSceneChangeParam( Scene.scout ) );
    }
    
    void OnClicked_Shop(GameObject btn)
    {
        // The reply handler is empty, so nothing here reacts when the shop closes.
        ShopWindow.Open(null,
            delegate(ShopWindow.Reply rep) { });
    }

    //チュートリアルはアプリケーションページを開く（バックボタンのわかりにくさ対策）
    private void SendMessageBack()
    {
        //一旦終了ダイアログに遷移
        if(TutorialManager.IsTutorial == true)
        {
            ApplicationQuitConfirmDialog.Open();
        }
        else
        {
            OnClicked_BackScene(gameObject);
        }
    }
}
