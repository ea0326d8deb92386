/*
 * Sends the sim scene's ship, crew, resource-harvest and quest requests through one ConnectBase,
 * and keeps a local list of ship entries built from ship responses. Most request methods return
 * early when NetworkContext.commonURL is empty, clear m_Done, and leave it to the matching
 * callback to set m_Done back to true on success. The coroutines MoveAllUserShip and
 * CollectResourcesNow poll isDone once per frame until that happens. Successful upgrade and cancel
 * responses start MoveAllUserShip, so a move request follows each of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimCommunication : SingletonBase<SimCommunication>
{
    /// <summary>
    /// Completion flag shared by every request in this class. Request methods set it false; only a
    /// callback's success branch, or an empty harvest batch, sets it true, so requests that overlap
    /// share this one flag.
    /// </summary>
    private bool m_Done;
    private ConnectBase m_Connector = new ConnectBase();
    private Procedure m_Proc = new Procedure();
    public List<ShipAllDataList> ships;
    public int m_ship_index;

    /// <summary>
    /// Pending harvest entries kept as parallel lists, where index i of the product ids pairs with
    /// index i of the values. The only writer adds one pair and sends at once, and sending clears
    /// both lists, so they hold at most that one pair.
    /// </summary>
    private List<long> m_resource_product_ids = new List<long>();
    private List<int> m_resource_values = new List<int>();	

	public bool isDone
	{
        get { return m_Done; }
	}

    public int ShipCount
    {
        get { return this.ships.Count; }
    }

    /// <summary>
    /// Returns the object list of the entry chosen by SetShipIndex, so ships must contain an entry
    /// at m_ship_index.
    /// </summary>
    public List<SvShipObjectOne> GetShipObjects()
    {
        return this.ships[m_ship_index].objdata;
    }

    void Start()
    {

    }

    void Update()
    {
        m_Proc.Execute();
    }

    /// <summary>
    /// This is the only place the ship list is created or emptied, so entries from ship responses
    /// accumulate for the life of the singleton.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        this.ships = new List<ShipAllDataList>();

        m_Proc.FuncExec = null;
    }

    /// <summary>
    /// Aborts a request still in flight before releasing the connector reference.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        m_Proc = null;

        if (m_Connector != null && m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }
        m_Connector = null;
    }

    /// <summary>
    /// Both filters default to empty values and are passed unchanged to the request factory.
    /// CallbackGetUserShip then appends one entry per returned ship.
    /// </summary>
    public void GetUserShip(string user_id = "", long user_ship_id = 0)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Done = false;

        m_Connector.Request(
            GameGetUserShipRequest.Create(user_id, user_ship_id),
            CallbackGetUserShip, false, true);

        m_Proc.Func = null;
    }
    /// <summary>
    /// The request carries only the ship id. CallBackGetUserShipOne writes the result into the
    /// existing UserDataManager record rather than into ships.
    /// </summary>
    public void GetUserShipOne(long user_ship_id)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Done = false;

        m_Connector.Request(
            GameGetUserShipRequest.Create(string.Empty, user_ship_id),
            CallBackGetUserShipOne, false, false);

        m_Proc.Func = null;
    }

    // 既存のシップのデータを設定する
    public void SetShipIndex(int index)
    {
        // Resets to 0 first, so an index past the end or a missing list falls back to the first
        // entry. With three ships, index 5 leaves m_ship_index at 0, while index 2 selects the
        // third.
        this.m_ship_index = 0;
        if (this.ships != null && index < this.ships.Count)
        {
            this.m_ship_index = index;
        }
    }

    // 艦の建設を申請する
    // ship_id 艦ID
    // pos_x 建設場所X座標
    // pos_y 建設場所Y座標
    public void BuildUserShip(int ship_id, int pos_x, int pos_y)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Done = false;
        m_Connector.Request(
            GameBuildUserShipRequest.Create(ship_id, pos_x, pos_y),
            CallbackBuildUserShip, false, false);

        m_Proc.Func = null;
	}

    // 艦ゲーム時間のクイック建設/アップグレードを申請する
    // user_ship_id ユーザー艦ID
    public void UpgradeUserShip(long user_ship_id, int pos_x = 0, int pos_y = 0)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        // Position defaults to 0,0 when the caller gives none. On success the callback refreshes
        // the stored ship and then sends the moved-ship list.
        m_Done = false;
        m_Connector.Request(
            GameUpgradeUserShipRequest.Create(user_ship_id, pos_x, pos_y),
            CallBackUpgradeUserShip, false, true);

        m_Proc.Func = null;
    }

    // 艦の建設/アップグレードのキャンセルを申請する
    // user_ship_id ユーザー艦ID
    public void CancelUserShip(long user_ship_id)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Done = false;
        // Cancels with a fixed position of 0,0. Success starts MoveAllUserShip, as an upgrade
        // does.
        m_Connector.Request(
			GameCancelUserShipRequest.Create(user_ship_id, 0, 0),
            CallbackCancelUserShip, false, false);

        m_Proc.Func = null;
    }
    
    // 艦の移動を申請する
    public IEnumerator MoveAllUserShip()
    {
        // A null moved-ship list ends the coroutine at once. Otherwise the list needs at least
        // three strings, since its first three are sent as the request's three fields.
        string[] ship_id_list = SimMain.GetSimMain().GetFleetSetManager.GetMovedShipList();
        if( ship_id_list!= null){
		    if(NetworkContext.commonURL == string.Empty)
			{
			    yield break;
			}
            m_Done = false;
            m_Connector.Request(
                GameMoveUserShipRequest.Create(ship_id_list[0], ship_id_list[1], ship_id_list[2]),
                CallbackMoveUserShip, false, false);

            // Yields one frame at a time until CallbackMoveUserShip sets the flag. That happens
            // only on success, so the loop keeps waiting until a successful response arrives.
            while (!this.isDone)
            {
                yield return null;
            }
        }
        yield break;
    }

    // 資源収穫を申請する
    public void CollectResources()
    {
        // Sends all pending pairs in one request, together with the campaign id for the
        // resource-ship rate. The callback stores nothing from the response and sets m_Done only
        // on success.
        if (m_resource_product_ids.Count > 0)
        {
		    m_Connector.Request(
			    GameCollectResourcesRequest.Create(
                    m_Connector.GetUnderScoreString<long>(m_resource_product_ids.ToArray()),
                    m_Connector.GetUnderScoreString<int>(m_resource_values.ToArray()),
                    CampaignUtil.GetCampaignID(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE)
                ),
			    (single, response) =>
			    {
				    // 成功
				    if(single)
				    {
					    m_Done = true;
				    }
			    },
			    false, false);

            // The lists are cleared right after the request is issued, without waiting for the
            // response, so pairs added later start a fresh batch.
            m_resource_product_ids.Clear();
            m_resource_values.Clear();
        }
        else
        {
            // With nothing pending, no request is sent and the flag is set at once, which lets
            // CollectResourcesNow finish on its first check.
            m_Done = true;
        }
    }

    // 資源を収穫する
    public void CollectResource(long user_product_id, int value)
    {
        // Unlike CollectResourcesNow, this does not clear m_Done before sending.
        m_resource_product_ids.Add(user_product_id);
        m_resource_values.Add(value);

        this.CollectResources();
    }

	// 資源収穫をとりあえず送る
    public IEnumerator CollectResourcesNow()
	{
	    // Clearing the flag first matters: an empty batch sets it true inside CollectResources,
	    // and otherwise the loop below ends only after the harvest callback succeeds.
	    m_Done = false;
        this.CollectResources();

        while (!this.isDone)
        {
            yield return null;
        }

        yield break;
	}

    // 武将の配置を申請する
    public void PutUserCrew(long user_hero_id, long[] user_crew_ids)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        // Crew requests leave m_Done unchanged when sending, yet their callbacks still set it true
        // on success.
        m_Connector.Request(
            GamePutUserCrewsRequest.Create(user_hero_id, user_crew_ids),
            CallBackPutUserCrew, false, false);
    }

    // 乗員の強化を申請する
    public void UpgradeUserCrew(long user_crew_id)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Connector.Request(
            GameUpgradeUserCrewRequest.Create(user_crew_id),
            CallBackUpgradeUserCrew, false, false);
    }

    // 乗員の除籍申請
    public void FireUserCrew(long[] user_crew_id)
    {
	    if(NetworkContext.commonURL == string.Empty)
		{
		    return;
		}
        m_Connector.Request(
            GameFireUserCrewsRequest.Create(user_crew_id),
            CallBackFireUserCrew, false, false);
    }

	// ドラマ開催通知
	public void OpenDramaEncount(int hero_id)
	{
		// The empty callback ignores both the outcome and the response.
		m_Connector.Request(
			GameOpenDramaEncountRequest.Create (hero_id),
			(bool success, ServerWebResponse resp) => {},
			false, false);
	}

	// 覚醒クエスト通知
	public void OpenAwakeningQuest(int hero_id) {
		m_Connector.Request(
			GameOpenAwakeningQuestRequest.Create (hero_id),
			OnOpenAwakeningQuestOpened,
			false, true);
	}
	/// <summary>
	/// On success, looks up the quest by the returned id and then its map area, whose title fills
	/// the placeholder in either dialog's text. A failed request shows nothing.
	/// </summary>
	private void OnOpenAwakeningQuestOpened(bool success, ServerWebResponse response) {
		if (success) {
			GameOpenAwakeningQuestResponse resp = (GameOpenAwakeningQuestResponse)response;
			SvQuestData quest = BaseDataManager.GetBaseData().questList[resp.quest_id];
			MapArea area = DataTableManager.GetData<MapArea> (quest.area_id);

			// A playable quest gets a No/Yes dialog whose Yes reply jumps to the quest map.
			// Otherwise a confirm dialog built from the UNREACH texts is shown, with the same
			// label on both buttons.
			if (QuestUtil.CanPlayQuest (resp.quest_id)) {
				string msg = Localization.Get ("AWAKENING_QUEST_CONTEXT");
				UIDialogData data = new UIDialogData (Localization.Get ("AWAKENING_QUEST_TITLE"),
					                      string.Format (msg, area.GetTitle ()),
					                      DialogBase.Type.NoYes,
					                      Localization.Get ("AWAKENING_QUEST_OK"),
					                      Localization.Get ("AWAKENING_QUEST_NO"));

				DialogMessage.Open (
					data,
					null,
					(WindowResponse.Reply rep) => {
					if (rep == WindowResponse.Reply.Yes) {
						QuestUtil.JumpQuestMap (resp.quest_id, false);
					}
				});
			} else {
				string msg = Localization.Get ("AWAKENING_QUEST_UNREACH_CONTEXT");
				UIDialogData data = new UIDialogData (Localization.Get ("AWAKENING_QUEST_UNREACH_TITLE"),
					string.Format (msg, area.GetTitle ()),
					DialogBase.Type.Confirm,
					Localization.Get ("AWAKENING_QUEST_UNREACH_OK"),
					Localization.Get ("AWAKENING_QUEST_UNREACH_OK"));

				DialogMessage.Open (
					data, null, null);
			}
		}
	}

	// 乗員通信開始
	public void OpenUnitCommunication(long user_hero_id, int unit_commu_id) {
		// The request factory takes the communication id first and the hero id second. On success
		// the returned hero is written back under its own user_ship_id.
		m_Connector.Request(
			GameOpenUnitCommunicationRequest.Create(unit_commu_id, user_hero_id),
			(bool success, ServerWebResponse resp) => {
				if(success)
				{
					GameOpenUnitCommunicationResponse response = (GameOpenUnitCommunicationResponse)resp;
					UserDataManager.UpdateHero(response.hero, response.hero.user_ship_id);
				}
			},
			false,false );
	}

    // 拠点設置キャンセル
    public void CancelUserLandmark(long user_landmark_id)
    {
	    // Sent with no callback, so neither the outcome nor m_Done is handled here.
	    m_Connector.Request(
            GameCancelUserLandmarkRequest.Create(user_landmark_id),
            null, false, true);
	}

    /// <summary>
    /// Entry for a newly built ship: it has an empty object list and no ship_all_data, so readers
    /// of ship_all_data must allow for null.
    /// </summary>
    private ShipAllDataList AddUserShip(long ship_id)
    {
        ShipAllDataList ship_list = new ShipAllDataList();
        ship_list.key = ship_id;
        ship_list.objdata = new List<SvShipObjectOne>();
        ships.Add(ship_list);

        print("key=" + ship_list.key);
        return ship_list;
    }
    /// <summary>
    /// Keeps the server record by reference but starts with an empty object list, which the caller
    /// fills through AddUserShipObj.
    /// </summary>
    private ShipAllDataList AddUserShip(SvShipAllData ship_all_data)
    {
        ShipAllDataList ship_list = new ShipAllDataList();
        ship_list.key = ship_all_data.key;
        this.ships.Add(ship_list);

        ship_list.objdata = new List<SvShipObjectOne>();
        ship_list.ship_all_data = ship_all_data;

        print("key=" + ship_list.key);
        return ship_list;
    }
    /// <summary>
    /// The stored copy carries only the id, index, level and object id; every other field stays at
    /// its default.
    /// </summary>
    private void AddUserShipObj(ShipAllDataList ship_list, SvShipObjectOne one)
    {
        SvShipObjectOne obj = new SvShipObjectOne();
        obj.user_ship_obj_id = one.user_ship_obj_id;
        obj.index = one.index;
        obj.level = one.level;
        obj.obj_id = one.obj_id;
        ship_list.objdata.Add(obj);

        print("user_ship_obj_id=" + obj.user_ship_obj_id);
        print("index=" + obj.index);
        print("level=" + obj.level);
        print("obj_id=" + obj.obj_id);
    }
    private void CallbackGetUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            GameGetUserShipResponse res = response as GameGetUserShipResponse;
            if (res.ships.Length == 0)
            {
                // 持ってない
            }
            else
            {
                foreach (SvShipAllData ship in res.ships)
                {
                    ShipAllDataList ship_list = this.AddUserShip(ship);
                    foreach (SvShipObjectOne one in ship.objdata)
                    {
                        this.AddUserShipObj(ship_list, one);
                    }
                }
            }
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackGetUserShipOne(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            GameGetUserShipResponse res = (GameGetUserShipResponse)response;
            // Reads only the first ship, so the response must hold at least one. Only the level,
            // build times, building flag and object array are copied; position, ship id and
            // soldiers keep their stored values.
            SvShipAllData one = res.ships[0];
            if(one!=null){
                SvShipAllData all = UserDataManager.Ships[one.key];
                all.level = one.level;
                all.last_build_start_time = one.last_build_start_time;
                all.last_build_end_time = one.last_build_end_time;
                all.is_building = one.is_building;
                all.objdata = one.objdata;
            }
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallbackBuildUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            GameBuildUserShipResponse res = response as GameBuildUserShipResponse;
            AddUserShip(res.user_ship_id);
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackImmediateBuildUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackUpgradeUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            GameUpgradeUserShipResponse res = response as GameUpgradeUserShipResponse;
            // After the stored ship is replaced through UpdateShip, m_Done is set before
            // MoveAllUserShip starts. That coroutine may clear the flag again while its move
            // request is pending.
            SvShipAllData one = res.ships[0];
            if (one != null)
            {
                UserDataManager.UpdateShip(one);
            }

            m_Done = true;
            m_Proc.Func = null;
            StartCoroutine(this.MoveAllUserShip());
        }
    }
    private void CallbackCancelUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
            StartCoroutine(this.MoveAllUserShip());
        }
    }
    private void CallbackMoveUserShip(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackCollectResource(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackUpgradeUserShipObj(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackPutUserHero(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackPutUserCrew(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackUpgradeUserCrew(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }
    private void CallBackFireUserCrew(bool success, ServerWebResponse response)
    {
        // 成功
        if (success)
        {
            m_Done = true;
            m_Proc.Func = null;
        }
    }

    /// <summary>
    /// Local ship entry keyed by user ship id. ship_all_data is null for entries created from a
    /// build response, and objdata holds the copies made by AddUserShipObj.
    /// </summary>
    public class ShipAllDataList
    {
        public long key;
        public SvShipAllData ship_all_data;
        public List<SvShipObjectOne> objdata;
    }
}
