/*
 * Once the network accessor is ready and 3 s have passed, it checks every quest in base data. Each
 * valid start and end drama name must load as a .txt resource from the ChineseTraditional drama
 * folder. Each missing file adds a line to a single message, and the test fails with that message;
 * otherwise it passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエストドラマファイルチェック
/// </summary>
public class QuestDramaFileExistTest : MonoBehaviour
{
	GameObject go_test_network_accessor;

	/// <summary>
	/// 有効なドラマ名かどうか
	/// </summary>
	bool IsValid(string name)
	{
		if (name == "NONE") {
			return false;
		}
		if (string.IsNullOrEmpty(name)) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// エラー出力
	/// </summary>
	string GetErrorMessage(SvQuestData dat, bool is_start)
	{
		// Produces, for example, "QuestId:5  St: name" followed by a newline.
		string msg = "QuestId:" + dat.id + "  ";
		if (is_start) {
			msg += "St: " + dat.start_drama_name + System.Environment.NewLine;
		} else {
			msg += "Ed: " + dat.end_drama_name + System.Environment.NewLine;
		}
		return msg;
	}

	/// <summary>
	/// テスト開始
	/// </summary>
	IEnumerator Start()
	{
		this.gameObject.AddComponent<TestNetWorkAccessor>();

		while (!TestNetWorkAccessor.ReadyToTest) {
			yield return null;
		}

		yield return new WaitForSeconds (3f);

		string error_message = "以下のファイルが存在しませんでした\n";
		bool error = false;
		// A single quest can add two lines, one for each missing file.
		foreach (var dat in BaseDataManager.GetBaseData().questList) {
			// ドラマ有効の場合
			if(IsValid(dat.Value.start_drama_name)) {
				// リソースが存在するか
				string resource_path = "Assets/Download/Data/Drama/ChineseTraditional/" + 
					dat.Value.start_drama_name + ".txt";
				if(ResourceLoader.Load(resource_path) == null) {
					error_message += 
						GetErrorMessage (dat.Value, true); 
					error = true;
				}
			}
			if(IsValid(dat.Value.end_drama_name)) {
				// リソースが存在するか
				string resource_path = "Assets/Download/Data/Drama/ChineseTraditional/" + 
					dat.Value.end_drama_name + ".txt";
				if(ResourceLoader.Load(resource_path) == null) {
					error_message += 
						GetErrorMessage (dat.Value, false); 
					error = true;
				}
			}
		}

		if (error) {
			IntegrationTest.Fail(gameObject, error_message);
		} else {
			IntegrationTest.Pass(gameObject);
		}
	}
}
