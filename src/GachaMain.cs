/*
 * Runs the gacha scene. Start loads the background asset bundle, starts the scene BGM and waits
 * for the data tables. It then creates the GachaUI root, sets its background texture and, once the
 * intro tutorial is done, requests the list of gacha packs. OnGetGachaList hands the packs to
 * GachaUI and keeps the lineup text in the static s_lineup_message. OnSingletonDestroy undoes this
 * state: it aborts a request still in flight, unloads the background and clears that static text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * ガチャシーン用クラス.
 * 機能毎にサブクラスに処理を分けている.
 * 内部で管理しているサブクラスは以下.
 *   GachaUI                :UI系をまとめて管理.
 *   GachaExecutor          :ガチャ結果データを作成するもの(通信とか模擬演出とか).
 *   GachaDirectionPlayer   :ガチャ演出プレイヤー(派生プレイヤーがいろいろあります).
 */
public class GachaMain : SceneObject
{
    private const string BG_NAME = "bg_41.png";

    public bool develop;

    [HideInInspector] public GachaUI m_ui_main;

    private SvGachaPack[] m_gacha_list;
    private ConnectBase m_connect;

    private string bg_path = string.Empty;

    //ラインナップ画面に表示する文言
    public static string s_lineup_message = null;

    protected override void OnSingletonAwake()
    {
        
    }

    protected override void OnSingletonDestroy()
    {
        SeManager.StopSE();
        s_lineup_message = null;

        // m_connect stays null if Start never got as far as creating it, hence the null check.
        if (m_connect != null && m_connect.IsConnecting)
        {
            m_connect.Abort();
        }

        // bg_path is empty until Start assigns it, so a scene torn down before then unloads
        // nothing.
        if (!string.IsNullOrEmpty(bg_path))
        {
            AssetBundleManager.UnloadFile(bg_path);
        }

        if (!AssetBundleManager.EnableCache)
        {
            SimGround.EnableDestoryWhenChangeScene();
        }
        

        base.OnSingletonDestroy();
    }

    /** SceneObject用処理：旧バージョンのスタック情報が残ってガチャに跳ぶバグを回避 */
    public override void OnRebootTransition()
    {
        SimGround.EnableDestoryWhenChangeScene();
    }

    /** UI初期化処理. */
    IEnumerator Start()
    {
        // 背景素材
        bg_path = "Assets/Download/Textures/Drama/Bg/bg_41.png";
        IEnumerator itr = AssetBundleManager.WaitForLoad(bg_path, false);
        // Drives the loader by hand, one frame per step; whatever the inner enumerator yields is
        // discarded.
        while( itr.MoveNext() )
        {
            yield return null;
        }
        
        BgmManager.StartScene("gacha");

        //データが読み込まれるまで待つ.
        while (DataTableManager.IsLoading())
        {
            yield return null;
        }

        string prefab = "Assets/Resources/Prefabs/Interfaces/Gacha/GachaUIRoot.prefab";
        GameObject obj = UIManager.Create(prefab, null);
        m_ui_main = obj.GetComponent<GachaUI>();


		Texture2D tex2d = ResourceLoader.Load( bg_path ) as Texture2D;
		m_ui_main.m_gacha_bg.mainTexture = tex2d;
        //ガチャ可能リストを取得.
        m_connect = new ConnectBase();

        // Before the intro is done no list is requested, so the premium and free pages stay empty;
        // GachaUI shows its tutorial page when the tutorial is running.
        if (TutorialManager.IsIntroDone)
        {
            m_connect.Request(GameGachaRequest.Create(), OnGetGachaList, true);
        }
        //全てのガチャを表示するので、念のためタブタイプは指定しない.
    }

    /** ガチャリスト取得処理. */
    private void OnGetGachaList( bool success, ServerWebResponse resp )
    {
        // On failure nothing changes, so the spinner that GachaUI hides in SetGachaList stays
        // visible.
        if (success)
        {
            GameGachaResponse response = (GameGachaResponse)resp;
            m_gacha_list = response.packs;
            m_ui_main.SetGachaList( m_gacha_list );

            s_lineup_message = response.lineup_explanation;
        }
    }
}
