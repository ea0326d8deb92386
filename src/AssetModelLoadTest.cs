/*
 * Checks master data for consistency and loads the assets it refers to, inside a Unity integration
 * test. Start queues one enumerator per data category. BaseDataRerationTest sets up a
 * TestNetWorkAccessor, waits until it reports ready, and then starts the queued tests one at a
 * time. Each test logs its problems, clears TestSuccess when a lookup fails, and calls
 * next_sequence, which clears test_wait and advances test_sequence so the dispatcher can move on.
 * Update watches test_sequence and, once it reaches the queue length, reports pass or fail from
 * TestSuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Drama;

public class AssetModelLoadTest : MonoBehaviour
{
	public Dictionary<string, object>	default_data;		//->初期化データ

	private BaseData			base_data;					//->サーバで使用している属性まで入ったBaseData
	private BaseDataConnectMain	baseDataConnectMain;    	//->グラフおよびTableアクセスシステムを統合したシステム。

	/// <summary>
	/// Test enumerators in run order. Creating them in Start runs none of their bodies; each body
	/// begins only when the dispatcher passes it to StartCoroutine.
	/// </summary>
	private List< System.Collections.IEnumerator >	TestList = new List< System.Collections.IEnumerator >();
	/// <summary>
	/// Index of the next test to start. It equals TestList.Count once every test has called
	/// next_sequence, which is the condition Update waits for.
	/// </summary>
	private int		test_sequence = 0;
	/// <summary>
	/// Set from the moment a test is started until that test calls next_sequence; while it is set,
	/// the dispatcher only waits.
	/// </summary>
	private bool	test_wait = false;
	private GameObject	go_test_network_accessor;

	/// <summary>
	/// Starts true and is only ever cleared, so one failed check anywhere makes the final report a
	/// failure.
	/// </summary>
	public bool TestSuccess = true;

	// Use this for initialization
	void Start () {
		// Deletes every stored PlayerPrefs entry so the run does not start from values saved by an
		// earlier session.
		PlayerPrefs.DeleteAll();
		Debug.LogWarning("Test Start : ");
		TestList.Add( AssetTestSvHeroData() );
		TestList.Add( AssetTestSvHeroPersonalData() );
		TestList.Add( AssetTestSvCrewData() );
		TestList.Add( AssetTestSvUnitTypeData() );
		TestList.Add( AssetTestSvHeroGrowthTypeData() );
		TestList.Add( AssetTestSvHeroRarityData() );
		TestList.Add( AssetTestSvCrewGrowthTypeData() );
		TestList.Add( AssetTestSvQuestData() );
		TestList.Add( AssetTestSvShipData() );
		TestList.Add( AssetTestSvLandmarkData() );
		TestList.Add( AssetTestSvMapHubData() );
		TestList.Add( AssetTestSvResCodeData() );
		TestList.Add( AssetTestSvResourceExchangeData() );
		TestList.Add( AssetTestSvResourceCpRateData() );
		TestList.Add( AssetTestSvShipObjectData() );
		TestList.Add( AssetTestSvShipCannonData() );
		TestList.Add( AssetTestSvDefine() );
		
		StartCoroutine( BaseDataRerationTest() );
	}

	void Update(){
		// Once reached, this condition stays true, so the report and the end log repeat on every
		// later frame.
		if(test_sequence == TestList.Count){
			if(TestSuccess){
				IntegrationTest.Pass(gameObject);
			} else {
				IntegrationTest.Fail(gameObject);
			}
			Debug.LogWarning("Test End : ");
		}
	}

	//==================================
	//-- Debug
	//==================================
	public System.Collections.IEnumerator BaseDataRerationTest(){
		var go = GameObject.Find("test_network_accessor");
		if (go != null)
		{
			GameObject.Destroy(go);
		}
		yield return new WaitForSeconds(2.0f);
		this.gameObject.AddComponent<TestNetWorkAccessor>();

		// ReadyToTest is static, so this polls once per frame until the accessor reports it is
		// ready; there is no timeout.
		while(!TestNetWorkAccessor.ReadyToTest)
		{
			yield return null;
		}
			
		yield return new WaitForSeconds(3.0f);
		Debug.Log("==-testStart-==");

		//***************test************//
		while(this.test_sequence < TestList.Count){
			if(this.test_wait == false){
				Debug.Log("--test_sequence is " + this.test_sequence + " -- ");
				this.test_wait = true;
				StartCoroutine(TestList[this.test_sequence]);
			} else {
				yield return null;
			}
		} 
	}

	public System.Collections.IEnumerator AssetTestSvHeroData(){
		Debug.Log("-- Testing for AssetTestSvHeroData");
		Dictionary<int, SvHeroData > heroList = BaseDataManager.GetBaseData().heroList;
		// A personal_id of -1 means the hero has no personal record, so it is not looked up; any
		// other id must be a key of heroPersonalList.
		foreach(SvHeroData svhero in heroList.Values){
			//キャラクター固有情報
			if(svhero.personal_id != -1 && BaseDataManager.GetBaseData().heroPersonalList.ContainsKey(svhero.personal_id) == false){
				Debug.LogError("Failed SvHeroPersonalData: '" + svhero.personal_id +"' is not Found. from SvHeroData id:" + svhero.id + "'s personal_id ");
				TestSuccess = false;
			}
			try{
				// Growth type 0 is skipped. A lookup that throws is caught below and logged as an
				// invalid growth type. A null list fails the integration test through
				// IntegrationTest.Fail instead of through TestSuccess.
				if(svhero.growth_type != 0){
					Dictionary<int, SvHeroLevelData> leveldata_list = BaseDataManager.GetHeroLevelDataList(svhero.growth_type);
					if( leveldata_list == null ){ 
						IntegrationTest.Fail(gameObject);
					}
				}
			}catch(Exception ex){
				Debug.LogError("Failed SvHeroGrowthTypeData: '" + svhero.growth_type +"' is Invalid. from SvHeroData id:" + svhero.id + "'s growth_type " + ex.ToString());
				TestSuccess = false;
			}
		}
		next_sequence();
		yield return null;
	}
	//-- 主人公
	public System.Collections.IEnumerator AssetTestSvHeroPersonalData(){
		Debug.Log("-- Testing for AssetTestSvHeroPersonalData");
		Dictionary<int, SvHeroPersonalData > heroPersonalList = BaseDataManager.GetBaseData().heroPersonalList;
		// The string NONE marks a drama field as unset; only other names are loaded and checked.
		foreach(SvHeroPersonalData svHeroPersonalData in heroPersonalList.Values){
			//エンカウントドラマ
			if(svHeroPersonalData.encount_drama != "NONE"){
				// Each drama check is awaited before the next one starts, so all finish before
				// next_sequence.
				yield return StartCoroutine( CheckDramaLoad(svHeroPersonalData.encount_drama, "encount_drama", "SvHeroPersonalData", svHeroPersonalData.id) );
			}
			//覚醒ドラマ
			if(svHeroPersonalData.awaken_drama != "NONE"){
				yield return StartCoroutine( CheckDramaLoad(svHeroPersonalData.awaken_drama, "awaken_drama", "SvHeroPersonalData", svHeroPersonalData.id) );
			}
			// Both -1 and 0 mean no awakening quest; any other id must be a key of questList.
			int quest_id = svHeroPersonalData.awaken_start_quest_id;
			if((quest_id != -1)&&
			   (quest_id != 0) && 
			   (BaseDataManager.GetBaseData().questList.ContainsKey(quest_id) == false)){
				Debug.LogError("Failed Quest: awaken_quest_ids '" + quest_id +"' is not Found. from SvHeroPersonalData id:" + svHeroPersonalData.id +".");
				TestSuccess = false;
			}
		}
		next_sequence();
		yield return null;
	}

	//-- Ship混成
	public System.Collections.IEnumerator AssetTestSvCrewData(){
		Debug.Log("-- Testing for AssetTestSvCrewData");
		Dictionary<int, SvCrewData > crewList = BaseDataManager.GetBaseData().crewList;
		foreach(SvCrewData crewData in crewList.Values){
			// Crews with growth type 0 are not checked. For the others, the whole
			// crewGrowthTypeList is scanned for matching entries, and each level listed in a match
			// is looked up again through GetCrewLevelData. A null result clears TestSuccess and
			// also fails the integration test at once.
			if(crewData.growth_type != 0){
				foreach( SvCrewGrowthTypeData grow_data in BaseDataManager.GetBaseData().crewGrowthTypeList){
					if(grow_data.growth_type == crewData.growth_type){
						foreach(SvCrewLevelData level in grow_data.level){
							SvCrewLevelData leveldata = BaseDataManager.GetCrewLevelData(crewData.growth_type, level.level_id);
							if( leveldata == null ) {
								TestSuccess = false;
								IntegrationTest.Fail(gameObject);
							}
						}
					}
				}
			}
		}
		next_sequence();
		yield return null;
	}

	//-- ユニットタイプ
	public System.Collections.IEnumerator AssetTestSvUnitTypeData(){
		Debug.Log("-- Testing for AssetTestSvUnitTypeData");
		// Only logs and advances, so the dispatcher moves on within the same frame.
		next_sequence();
		yield return null;
	}
	//-- 主人公の成長タイプ
	public System.Collections.IEnumerator AssetTestSvHeroGrowthTypeData(){
		Debug.Log("-- Testing for AssetTestSvHeroGrowthTypeData");
		next_sequence();
		yield return null;
	}
	//-- 主人公のレアリティマスタ
	public System.Collections.IEnumerator AssetTestSvHeroRarityData(){
		Debug.Log("-- Testing for AssetTestSvHeroRarityData");
		next_sequence();
		yield return null;
	}
	//-- 混成の成長タイプ
	public System.Collections.IEnumerator AssetTestSvCrewGrowthTypeData(){
		Debug.Log("-- Testing for AssetTestSvCrewGrowthTypeData");
		next_sequence();
		yield return null;
	}
	//-- クエストデータ
	public System.Collections.IEnumerator AssetTestSvQuestData(){
		Debug.Log("-- Testing for AssetTestSvQuestData");
		Dictionary<int, SvQuestData > questList = BaseDataManager.GetBaseData().questList;
		foreach(SvQuestData svQuestData in questList.Values){
			// Each quest must resolve to a CharacterData row, and its achive_condition key must
			// resolve to text; a null from either lookup counts as a failure.
			CharacterData characterData = DataTableManager.GetData<CharacterData>(svQuestData.character_id);
			if(characterData == null) {
				Debug.LogError("Failed CharacterData: character_id '" + svQuestData.character_id +"' is Invalid. from SvQuestData id:" + svQuestData.id +". ");
				TestSuccess = false;
			}
			//ステージクリア条件
			string achive_condition = DataTableManager.GetText(svQuestData.achive_condition);
			if(achive_condition == null) {
				Debug.LogError("Failed 勝利条件: '" + svQuestData.achive_condition +"' のテキストが取得できない. from SvQuestData id:" + svQuestData.id +". ");
				TestSuccess = false;
			}
			// Builds the ocean for the quest's bg_model so that model is loaded; the return value
			// is not checked.
			BtlFunc.CreateOcean( svQuestData.bg_model );
			//ドラマ
			if(!String.IsNullOrEmpty(svQuestData.start_drama_name) && svQuestData.start_drama_name != String.Empty){
				yield return StartCoroutine( CheckDramaLoad(svQuestData.start_drama_name, "start_drama_name", "SvQuestData", svQuestData.id) );
			}
			if(!String.IsNullOrEmpty(svQuestData.end_drama_name) && svQuestData.end_drama_name != String.Empty){
				yield return StartCoroutine( CheckDramaLoad(svQuestData.end_drama_name, "end_drama_name", "SvQuestData", svQuestData.id) );
			}
			// A cultivate_map_id of 0 means none; any other id must resolve to a MapArea row.
			if(svQuestData.cultivate_map_id != 0){
				MapArea g_enemy = DataTableManager.GetData<MapArea>(svQuestData.cultivate_map_id);
				if(g_enemy == null) {
					TestSuccess = false;
					Debug.LogError("Failed cultivate_map_id: '" + svQuestData.cultivate_map_id +"' is Invalid. from SvQuestData id:" + svQuestData.id +". ");
				}
			}
		}
		next_sequence();
		yield return null;
	}
	//-- 戦艦データ
	public System.Collections.IEnumerator AssetTestSvShipData(){
		Debug.Log("-- Testing for AssetTestSvShipData");
		Dictionary<int, SvShipData > shipList = BaseDataManager.GetBaseData().shipList;
		foreach(SvShipData shipdata in shipList.Values){
			//SvShipLevelData
			foreach(SvShipLevelData level in shipdata.level){
				// Each level entry in the ship's own level list is looked up again by ship id and
				// level_id. A null result means GetSvShipLevelData cannot find a level that the
				// ship record lists.
				SvShipLevelData level_data = BaseDataManager.GetSvShipLevelData(shipdata.id, level.level_id);
				if( level_data == null ) {
					Debug.LogError("Failed SvShipData level_id: '" + level.level_id +"' is Invalid. from SvShipData id:" + shipdata.id +". ");
					TestSuccess = false;
				}
			}
		}
		next_sequence();
		yield return null;
	}
	//-- SvLandmarkData
	public System.Collections.IEnumerator AssetTestSvLandmarkData(){
		Debug.Log("-- Testing for AssetTestSvLandmarkData");
		next_sequence();
		yield return null;
	}
	//-- MapHubData
	public System.Collections.IEnumerator AssetTestSvMapHubData(){
		Debug.Log("-- Testing for AssetTestSvMapHubData");
		next_sequence();
		yield return null;
	}
	//-- ResCode
	public System.Collections.IEnumerator AssetTestSvResCodeData(){
		Debug.Log("-- Testing for AssetTestSvResCodeData");
		next_sequence();
		yield return null;
	}
	//-- SvResourceExchangeData
	public System.Collections.IEnumerator AssetTestSvResourceExchangeData(){
		Debug.Log("-- Testing for AssetTestSvResourceExchangeData");
		next_sequence();
		yield return null;
	}
	//-- SvResourceCpRate
	public System.Collections.IEnumerator AssetTestSvResourceCpRateData(){
		Debug.Log("-- Testing for AssetTestSvResourceCpRateData");
		next_sequence();
		yield return null;
	}
	//-- SvShipObject
	public System.Collections.IEnumerator AssetTestSvShipObjectData(){
		Debug.Log("-- Testing for AssetTestSvShipObjectData");
		next_sequence();
		yield return null;
	}
	//-- SvShipCannon
	public System.Collections.IEnumerator AssetTestSvShipCannonData(){
		Debug.Log("-- Testing for AssetTestSvShipCannonData");
		next_sequence();
		yield return null;
	}
	//-- menu system file
	public System.Collections.IEnumerator AssetTestSvDefine(){
		Debug.Log("-- Testing for AssetTestSvDefine");
		next_sequence();
		yield return null;
	}
	//
	//------------------------
	// Other Method
	//------------------------
	private System.Collections.IEnumerator CheckDramaLoad(string drama_name, string drama_property_name, string dataClassName, int dataClassKey)
	{
		Debug.Log("drama file :" + drama_name + " => dataClassName:" + dataClassName);

		SingletonBase<DramaDataManager>.Instance.Load(drama_name, true);

		// Waits in steps of 0.2 s while a load is still running, until the load finishes.
		while (DramaDataManager.IsLoading){
			yield return new WaitForSeconds(0.2f);
		}

		// After loading, success is judged by reading the manager's m_parser member through
		// TestUtil.GetValue; a null parser is reported as a drama that cannot be loaded.
		CommandParser m_parser = (CommandParser)TestUtil.GetValue(SingletonBase<DramaDataManager>.Instance, "m_parser");
		if(m_parser == null){
			Debug.LogError("Failed Drama: " + drama_property_name + "'" + drama_name +"' is can't Load. from "+ dataClassName +" id:" + dataClassKey +". ");
			TestSuccess = false;
		}
		// Clears the UI group named drama after every check, whether it passed or failed.
		UIManager.ClearGroup("drama");
	}
	private System.Collections.IEnumerator WaitDramaLoad(){
		// Polls AssetBundleManager.IsDone once per frame. When run with StartCoroutine, Unity
		// treats the yielded bools as plain one-frame waits.
		while (!AssetBundleManager.IsDone)
		{
			yield return false;
		}
		yield return true;
	}
	/// <summary>
	/// Every test must call this exactly once before it ends. Without the call, the dispatcher
	/// waits on test_wait forever; a second call would skip the following test.
	/// </summary>
	private void next_sequence(){
		this.test_wait = false;
		this.test_sequence++;
	}
}
