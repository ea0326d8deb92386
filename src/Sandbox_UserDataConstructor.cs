/*
 * Sets up a sandbox scene: Awake sets the banner asset location and loads localization, then Start
 * starts audio, waits for the common data tables, loads base and user data from JSON test files
 * and finally activates after_json.
 */
using UnityEngine;
using System.Collections;

/*
 * UserData コンストラクタ
 */
public class Sandbox_UserDataConstructor : MonoBehaviour {
	public GameObject after_json;
	public string userDataJsonName = "UserData_compose_dev.json";
	void Awake () {
		NetworkContext.bannerAssetURL = "http://10.25.161.23/contents/banner/";
		LocalizationManager.LoadAssetBundle();
	}
	
	// Use this for initialization
	IEnumerator Start () {
		BgmManager.Initialize ();
		SeManager.Initialize ();
		
		DataTableManager.LoadCommonLoad ();
		// Yields once per frame until the tables finish loading, so the JSON loads start only
		// afterwards.
		while (DataTableManager.IsLoading()) {
			yield return null;
		}
		
		BaseData basedata = TestUtil.CreateBaseDataFromJSON ("Assets/Editor/TestCase/JSON/BaseData_sample.json");
		BaseDataManager.SetBaseData (basedata);
		
		UserData dat = TestUtil.CreateUserDataFromJSON ("Assets/Editor/TestCase/JSON/" + userDataJsonName);
		UserDataManager.SetUserData (dat, false);
		// Activated only after both data sets have been stored in their managers.
		after_json.SetActive (true);
	}
}
