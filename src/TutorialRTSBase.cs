/*
 * Drives the RTS tutorials. It starts a quest battle itself, answers the battle's requests from
 * bundled JSON, and steps through one command object at a time. Subclasses turn drama strings into
 * TutorialRTSCommandBase objects in m_current. Update ticks that object, and IsTutorialCommandDone
 * polls it, clearing m_current when it is done and calling End() when it reports m_end. The focus
 * circle and arrow live here, so commands can pass them to each other and this class can destroy
 * them at NEXT_SCENE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RTSチュートリアルのベース
/// </summary>
public abstract class TutorialRTSBase : TutorialPhaseSequenceBase
{
    // 使う部品の定義
    public FocusCircle m_focus;
    public PointingArrow m_arrow;
    public TutorialRTSCommandBase m_current;

    public int m_quest_id = 101;
    public string m_battle_start_json = string.Empty;
    public string m_battle_end_json = string.Empty;
    public string m_battle_result_json = string.Empty;    

    protected override void OnTutorialCommand( string param )
    {
    }

    /// <summary>
    /// NEXT_SCENE overrides everything: any leftover focus and arrow are destroyed, and the command
    /// counts as done even with no m_current.
    /// </summary>
    protected override bool IsTutorialCommandDone()
    {
        if (BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE)
        {
            if (m_focus != null)
                UnityEngine.Object.Destroy(m_focus.gameObject);

            if (m_arrow != null)
                UnityEngine.Object.Destroy(m_arrow.gameObject);

            return true;
        }


        if (m_current == null)
            return false;

        // end判定
        bool is_end = m_current.IsTutorialEnd();
        if (is_end)
        {
            m_current = null;

            End();

            return is_end;
        }

        bool is_done = m_current.IsTutorialCommandDone();
        if (is_done)
        {
            m_current = null;
        }

        return is_done;
    }

    /// <summary>
    /// update
    /// </summary>
    public override void Update()
    {
        if (m_current != null)
            m_current.Update();

        base.Update();
    }

	// 新規 シーケンスだと鯖が走るから、チュートリアルだけ生成する
	public override void Begin( Action callbackDone )
	{
		// After base.Begin, a fresh BtlStartData is made and the quest is recorded as the last one
		// before the battle starts.
		base.Begin(callbackDone);

		// 次のシーンのための存在
		GameWork.s_btl_start_data = new BtlStartData();

        QuestUtil.SetLastQuest(m_quest_id);

        List<SvShipAllData> list = new List<SvShipAllData>();
        foreach (SvShipAllData sa in UserDataManager.Ships.Values)
        {
            ClShipData sd = DataTableManager.GetData<ClShipData>(sa.ship_id);
            // Gold and food resource ships are left out before the list goes to RestrictOneHero
            // and SetSortiePlayerData.
            if (sd.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || sd.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
                continue;

            list.Add(sa);
        }

        SortieSelect.RestrictOneHero(list);

        SortieSelectWindow.SetSortiePlayerData(list, null);

		BtlStart.StartQuestBattle( m_quest_id );
	}

	//Process << SceneMain >>
	//Process Communication
	public override bool DummyCommunication( Type type, Action<bool, ServerWebResponse> callback )
	{
		// Each handled request type gets a response parsed from TutorialData plus the matching
		// json name, and the method returns true; any other type returns false.
		if (type == typeof(GameStartQuestBattleRequest))
		{
			GameStartQuestBattleResponse responce = new GameStartQuestBattleResponse();

			TextAsset text = Resources.Load("TutorialData/"+m_battle_start_json) as TextAsset;
			var N = new ServerSimpleJSON(text.text, true);
			// The parser is an enumerator and is drained in place, so the response is complete
			// before callback runs.
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse((Dictionary<string, object>)N.parse(), responce);

			while (e.MoveNext());

			callback(true, responce);
			
			return true;
		}

		if(type==typeof(GameEndQuestBattleRequest))
		{
			GameEndQuestBattleResponse responce = new GameEndQuestBattleResponse();
			
			TextAsset text = Resources.Load("TutorialData/"+m_battle_end_json) as TextAsset;
			var N = new ServerSimpleJSON(text.text, true);
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse((Dictionary<string, object>)N.parse(), responce);

			while (e.MoveNext());

			callback(true, responce);

			return true;
		}

		if(type==typeof(GameGetUserDataRequest))
		{
            // Sortie indices are saved before the callback and written back afterwards by position
            // in the Ships enumeration. Saved values [0, 2, 1] go to the first three ships
            // enumerated.
            List<int> sortie_index_list = new List<int>();
            foreach (SvShipAllData sa in UserDataManager.Ships.Values)
            {
                sortie_index_list.Add(sa.sortie_index);
            }

			GameGetUserDataResponse responce = new GameGetUserDataResponse();

			TextAsset text = Resources.Load("TutorialData/"+m_battle_result_json) as TextAsset;
			var N = new ServerSimpleJSON(text.text, true);
			IEnumerator e = ServerResponseParseHelper.ParseClass_GameGetUserDataResponse((Dictionary<string, object>)N.parse(), responce);

			while (e.MoveNext());

			callback(true, responce);
            int i = 0;
            foreach (SvShipAllData sa in UserDataManager.Ships.Values)
            {
                if (i >= sortie_index_list.Count)
                {
                    // i is not incremented here, so once the saved list runs out, every remaining
                    // ship keeps what the callback left.
                    continue;
                }
                sa.sortie_index = sortie_index_list[i];
                i++;
            }

			return true;
		}

		return	false;
	}

	//強引に関数でごまかしている
	//チュートリアルのための特殊処理
	//通常ならシーケンス経由でこのトレースがおこなわれます
	public static void SetupTutorialRTS()
	{
		// A static version of Begin with quest 102 fixed and no resource ship filtering.
		GameWork.s_btl_start_data = new BtlStartData();

        // 最後に出撃したクエスト(チュートリアル)
        int quest_id = 102;
        QuestUtil.SetLastQuest(quest_id);

        List<SvShipAllData> list = new List<SvShipAllData>();
        foreach (SvShipAllData sa in UserDataManager.Ships.Values)
        {
            list.Add(sa);
        }

        SortieSelect.RestrictOneHero(list);

        SortieSelectWindow.SetSortiePlayerData(list, null);

        

		BtlStart.StartQuestBattle( quest_id );
	}
}

/// <summary>
/// チュートリアルは始まりと終わりが分かれているので、Beginコマンドと分けた方がわかりやすい
/// </summary>
public abstract class TutorialRTSCommandBase
{
    /// <summary>
    /// m_end asks the owning tutorial to call End(); m_done alone only moves on to the next drama
    /// command.
    /// </summary>
    protected bool m_end;
    protected bool m_done;
	protected TutorialRTSBase m_tutorial;
	protected BtlMain m_btl_main;
    protected Procedure m_proc = new Procedure();

    protected TutorialRTSCommandBase(TutorialRTSBase tutorial)
    {
        m_tutorial = tutorial;
		m_btl_main = BtlMain.GetBtlMain();
    }

    public bool IsTutorialCommandDone()
    {
        return m_done;
    }

    public bool IsTutorialEnd()
    {
        return m_end;
    }

    /// <summary>
    /// NEXT_SCENE forces both flags on and clears the step, so Execute runs nothing and the owner
    /// ends the phase on its next poll.
    /// </summary>
    public void Update()
    {
        if (m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE)
        {
            m_proc.Func = null;
            m_done = true;
            m_end = true;
        }

        m_proc.Execute();
    }

    public virtual bool DummyCommunication( Type type, Action<bool, ServerWebResponse> callback )
    {
        return false;
    }
}
