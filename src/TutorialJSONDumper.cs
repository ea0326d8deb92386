/*
 * Runs a scripted pass through the tutorial against the game server as an integration test, and
 * records what the server sent back. Start logs in, resets the account, turns on the JSON
 * interceptor and then runs each entry of m_actions in turn. Each action plays one part of the
 * tutorial. Its JSONDumpers then fetch the captured response for one server action and compare it
 * field by field with the stored copy under Resources/TutorialData. When dump_on is set and a
 * difference was found, they rewrite that copy. Stamina, gold and plunder gold are tracked in
 * static fields, pushed into user data after each refresh and patched into the written JSON. At
 * the end, the end-of-tutorial parameters and the fleet layout go to two CSV files, and Update
 * reports the result to IntegrationTest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

public class TutorialJSONDumper : MonoBehaviour
{
	/// <summary>
	/// Folder that Dump writes into, relative to the working directory. It is the same Resources
	/// folder that GetOldJSON loads from, so a dump replaces the baseline that the next run
	/// compares against.
	/// </summary>
	private const string JSON_SAVE_PATH = "Assets/Resources/TutorialData/";

	/// <summary>
	/// When true, changed files are rewritten and the CSVs are produced, and Update reports a pass
	/// even when differences were found. When false, the run only compares.
	/// </summary>
	protected bool dump_on = true;
	/// <summary>
	/// Set at the end of Start: false when at least one dumper reported a difference.
	/// </summary>
	private bool test_ok = true;

	#region ○FuncReplaceJSON定義.
	/// <summary>
	/// A replacer takes the whole JSON text and returns the rewritten text. Dump chains them,
	/// feeding each output into the next one.
	/// </summary>
	private delegate string FuncReplaceJSON(string json);
	private static string FuncReplaceJSON_comma(string json)
	{
		// Puts a CRLF after every comma, including any comma inside a string value. It runs from
		// CommonFuncs after the file-specific replacers, whose patterns rely on one-line text.
		return s_comma_regex.Replace(json, ",\r\n");
	}
	private static string FuncReplaceJSON_stamina(string json)
	{
		// Example: with s_stamina at 95, "stamina":120 becomes "stamina":95. The pattern needs a
		// quote directly before stamina, so a key that only ends in stamina is not matched.
		string replace = string.Format("\"stamina\":{0}", s_stamina);
		return s_stamina_regex.Replace(json, replace);
	}
	private static string FuncReplaceJSON_gold(string json)
	{
		// Same scheme for gold. "plunder_gold" and "gold_max" are not matched, because the pattern
		// needs a quote directly before gold and the closing quote and colon directly after it.
		string replace = string.Format("\"gold\":{0}", s_gold);
		return s_gold_regex.Replace(json, replace);
	}
	private static string FuncReplaceJSON_plunder_gold(string json)
	{
		// The pattern matches only a nonzero value. "plunder_gold":0 stays as it is, while
		// "plunder_gold":300 takes the sum that RTSAction computed for the enemy fleet.
		string replace = string.Format("plunder_gold\":{0}", s_plunder_gold);
		return s_plunder_gold_regex.Replace(json, replace);
	}
	private static string FuncReplaceJSON_is_drop(string json)
	{
		// Exact text replace that sets the drop flags in the written file to 0, matching the flags
		// RTSAction clears on the enemy ships and heroes before the battle.
		string src = "\"is_drop\":1";
		string dst = "\"is_drop\":0";
		return json.Replace(src, dst);
	}
	private static string FuncReplaceJSON_campaign(string json)
	{
		// The lazy match ends at the first "]," after the opening bracket, and the whole list
		// becomes empty. The regex dot does not cross a line break, so this must run before the
		// comma step inserts CRLFs.
		return s_campaign.Replace(json, "\"campaign\":[],");
	}
	/// <summary>
	/// Replacers for every GetUserData dump: stamina and gold take the tracked values, and the
	/// campaign list is emptied.
	/// </summary>
	private static readonly FuncReplaceJSON[] FuncReplaceJSON_UserData = new FuncReplaceJSON[] {
		FuncReplaceJSON_stamina,
		FuncReplaceJSON_gold,
		FuncReplaceJSON_campaign,
	};
	#endregion

	/// <summary>
	/// JSONファイル情報.
	/// </summary>
	private class JSONDumper
	{
		/// <summary>
		/// 変更有無判定結果.
		/// </summary>
		public class CheckUpdatedResult
		{
			public enum State
			{
				Same,
				Updated,
			}

			public CheckUpdatedResult(State state, string message)
			{
				this.state = state;
				this.message = message;
			}
			public State state { get; private set; }
			public string message { get; private set; }
		}

		/// <summary>
		/// Name without extension, used both for the stored Resources asset and for the dumped
		/// file.
		/// </summary>
		private string m_json_file_name;
		/// <summary>
		/// Key handed to the interceptor to fetch the response captured for this server action.
		/// </summary>
		private string m_sv_aciton_name;
		/// <summary>
		/// Captured text; during Dump the replacers overwrite it with the rewritten text.
		/// </summary>
		private string m_json;
		private FuncReplaceJSON[] Funcs;
		private List<string> m_messages;
		/// <summary>
		/// Set by CheckUpdated and read by Dump, so CheckUpdated has to run first.
		/// </summary>
		private CheckUpdatedResult m_result;
		/// <summary>
		/// Starts as Same; the comparison only ever sets it to Updated.
		/// </summary>
		private CheckUpdatedResult.State m_state;

		/// <summary>
		/// funcs is an empty array when no replacers are passed, as for the END dumpers.
		/// </summary>
		public JSONDumper(string json_file_name, string sv_aciton_name, params FuncReplaceJSON[] funcs)
		{
			m_json_file_name = json_file_name;
			m_sv_aciton_name = sv_aciton_name;
			Funcs = funcs;
			m_messages = new List<string>();
			m_state = CheckUpdatedResult.State.Same;
		}

		/// <summary>
		/// Formatting shared by all dumpers, applied after a dumper's own replacers.
		/// </summary>
		static readonly FuncReplaceJSON[] CommonFuncs = new FuncReplaceJSON[] { FuncReplaceJSON_comma, };

		/// <summary>
		/// JSONファイルに変更があるかどうかを判定.
		/// </summary>
		/// <returns></returns>
		public CheckUpdatedResult CheckUpdated()
		{
			// If nothing was captured for this action (null or empty text), no comparison runs and
			// the result stays Same.
			m_json = SingletonBase<TutorialJSONInterceptor>.Instance.GetJSON(m_sv_aciton_name);
			_CheckUpdated();
			if (m_state == CheckUpdatedResult.State.Updated)
			{
				// The first detail is appended directly after the period, and each detail is
				// followed by CRLF.
				string message = string.Format("{0}.jsonが更新されました.", m_json_file_name);
				foreach (var m in m_messages)
				{
					message += m + "\r\n";
				}
				m_result = new CheckUpdatedResult(m_state, message);
			}
			else
			{
				m_result = new CheckUpdatedResult(m_state, string.Format("{0}.jsonに変更はありません.", m_json_file_name));
			}
			return m_result;
		}

		public void Dump()
		{
			// Writes only when CheckUpdated found a difference, so unchanged files are left
			// untouched.
			if (m_result.state == CheckUpdatedResult.State.Updated)
			{
				// 個別関数（JSONファイル固有の置き換え）からJSONファイル情報取得.
				if (Funcs != null)
				{
					// File-specific replacers come before CommonFuncs; the campaign pattern
					// depends on this order.
					foreach (var f in Funcs)
					{
						m_json = f(m_json);
					}
				}
				// JSONファイル共通整形.
				if (CommonFuncs != null)
				{
					foreach (var cf in CommonFuncs)
					{
						m_json = cf(m_json);
					}
				}
				try
				{
					// StreamWriter replaces any existing file. For UserData_RTS1 the path is
					// "Assets/Resources/TutorialData//UserData_RTS1.json".
					using (StreamWriter sw = new StreamWriter(GetSavePath()))
					{
						sw.Write(m_json);
					}
					Debug.Log(string.Format("JSONファイルを出力しました.FILE:{0}.json", m_json_file_name));
				}
				catch (System.Exception e)
				{
					Debug.LogError(string.Format("JSONファイル出力に失敗しました.FILE:{0}.json", m_json_file_name));
					Debug.LogException(e);
					// Rethrowing ends the Start coroutine, so test_finish is never set.
					throw e;
				}
			}
		}

		private void _CheckUpdated()
		{
			if (!string.IsNullOrEmpty(m_json))
			{
				var oldJSONDic = GetOldJSON();
				var newJSONDic = GetNewJSON();
				// With no stored asset, the state stays Same, so no message is produced and Dump
				// writes nothing for that file.
				if (oldJSONDic == null)
				{
					return;
				}
				_CheckUpdated(oldJSONDic, newJSONDic, "root");
			}
		}

		/// <summary>
		/// Recursive comparison of old (src) against new (dst). prop_name labels the current node
		/// in messages and starts as "root". A mismatch at one level records a message, sets
		/// Updated and stops that level only. Callers higher up keep comparing their remaining
		/// keys, so several messages can pile up.
		/// </summary>
		private void _CheckUpdated(System.Object src, System.Object dst, string prop_name)
		{
			if (src is Dictionary<string, object>)
			{
				// <Dictionary
				if (dst is Dictionary<string, object>)
				{
					// >Dictionary
					var srcDic = (Dictionary<string, object>)src;
					var dstDic = (Dictionary<string, object>)dst;
					// Keys in NO_CHK_LIST are left out at every depth, together with everything
					// nested under them. Example: old {gold, level} against new {gold, level, exp}
					// gives counts 1 and 2, so the result is Updated.
					int srcCount = srcDic.Keys.Where(key => !NO_CHK_LIST.Contains(key)).Count();
					int dstCount = dstDic.Keys.Where(key => !NO_CHK_LIST.Contains(key)).Count();
					if (srcCount != dstCount)
					{
						// プロパティ数が異なる場合は更新とする.
						m_messages.Add(string.Format("{0}の{1}のプロパティ数が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, srcCount, dstCount));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}
					// プロパティを順番に処理.
					foreach (var key in srcDic.Keys)
					{
						if (NO_CHK_LIST.Contains(key))
						{
							continue;
						}
						if (!dstDic.ContainsKey(key))
						{
							// 該当プロパティがないため更新ありとする.
							m_messages.Add(string.Format("{0}の{1}が存在しません.", m_json_file_name, prop_name));
							m_state = CheckUpdatedResult.State.Updated;
							return;
						}
						var srcProp = srcDic[key];
						var dstProp = dstDic[key];
						// The child is labelled with its own key.
						_CheckUpdated(srcProp, dstProp, key);
					}
				}
				else
				{
					// >Dictionaryでない.
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			else if (src is List<object>)
			{
				// <Array
				if (dst is List<object>)
				{
					// >Array
					var srcArray = (List<object>)src;
					var dstArray = (List<object>)dst;
					int srcCount = srcArray.Count();
					int dstCount = dstArray.Count();
					if (srcCount != dstCount)
					{
						// 配列の長さが異なるため更新ありとする.
						m_messages.Add(string.Format("{0}の{1}の配列の要素数に差分があります. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, srcCount, dstCount));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}
					// 配列要素を順番に処理.
					for (int i = 0; i < srcCount; i++)
					{
						var srcElem = srcArray[i];
						var dstElem = dstArray[i];
						_CheckUpdated(srcElem, dstElem, prop_name);
					}
				}
				else
				{
					// >Arrayでない.
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			else if (src is object[])
			{
				// <hoge[]
				if (dst is object[])
				{
					// >hoge[]
					var srcArray = (object[])src;
					var dstArray = (object[])dst;
					var srcCount = srcArray.Length;
					var dstCount = dstArray.Length;
					if (srcCount != dstCount)
					{
						// 配列の長さが異なるため更新ありとする.
						m_messages.Add(string.Format("{0}の{1}の配列の要素数に差分があります. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, srcCount, dstCount));
						m_state = CheckUpdatedResult.State.Updated;
						return;
					}
					// 配列要素を順番に処理.
					for (int i = 0; i < srcCount; i++)
					{
						var srcElem = srcArray[i];
						var dstElem = dstArray[i];
						_CheckUpdated(srcElem, dstElem, prop_name);
					}
				}
				else
				{
					// >Arrayでない.
					m_messages.Add(string.Format("{0}の{1}のJSON構成が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
					m_state = CheckUpdatedResult.State.Updated;
					return;
				}
			}
			else if (!System.Object.Equals(src, dst))
			{
				m_messages.Add(string.Format("{0}の{1}の値が一致しません. OLD_JSON:{2} NEW_JSON:{3}", m_json_file_name, prop_name, src, dst));
				m_state = CheckUpdatedResult.State.Updated;
				return;
			}
		}

		private Dictionary<string, object> GetNewJSON()
		{
			return ParseJSON(m_json);
		}

		private Dictionary<string, object> GetOldJSON()
		{
			// Resources.Load takes the path under a Resources folder without extension and gives
			// null when the asset is absent.
			TextAsset asset = (TextAsset)Resources.Load(string.Format("TutorialData/{0}", m_json_file_name));
			return asset != null ? ParseJSON(asset.text) : null;
		}

		private Dictionary<string, object> ParseJSON(string json)
		{
			var simple_json = new ServerSimpleJSON(json, true);
			return simple_json.parse();
		}

		private string GetSavePath()
		{
			// The constant already ends in a slash, so the formatted path has two slashes before
			// the file name.
			return string.Format("{0}/{1}.json", JSON_SAVE_PATH, m_json_file_name);
		}
	}

	/// <summary>
	/// One tutorial step. Start plays it, and then IsUpdated and Dump, in that order, handle its
	/// captured responses.
	/// </summary>
	private class ActionBase
	{
		public ActionBase(params JSONDumper[] dumper)
		{
			m_dumper = dumper;
			GetCheckUpdatedResult = new List<JSONDumper.CheckUpdatedResult>();
		}

		protected JSONDumper[] m_dumper;

		/// <summary>
		/// Results are appended on every IsUpdated call.
		/// </summary>
		public List<JSONDumper.CheckUpdatedResult> GetCheckUpdatedResult { get; private set; }

		public virtual IEnumerator Start()
		{
			yield break;
		}

		public virtual bool IsUpdated()
		{
			if (m_dumper != null)
			{
				foreach (var dumper in m_dumper)
				{
					GetCheckUpdatedResult.Add(dumper.CheckUpdated());
				}
			}
			// True if any collected result is Updated; false when there are no dumpers.
			return GetCheckUpdatedResult.Where(result => result.state == JSONDumper.CheckUpdatedResult.State.Updated).Count() > 0;
		}

		public virtual void Dump()
		{
			if (m_dumper != null)
			{
				foreach (var dumper in m_dumper)
				{
					dumper.Dump();
				}
			}
		}
	}

	/// <summary>
	/// Refreshes user data so the interceptor captures the GetUserData response. Because
	/// GetUserData is constructed with its default, the tracked stamina and gold are pushed back
	/// into user data.
	/// </summary>
	private class GetUserDataAction : ActionBase
	{
		public GetUserDataAction(params JSONDumper[] dumpers) : base(dumpers) { }

		public override IEnumerator Start()
		{
			GetUserData get_user_data = new GetUserData();
			get_user_data.Request();
			// Polls once per frame until the response callback has run.
			while (!get_user_data.IsDone)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// These subclasses add nothing; each entry in m_actions uses its own type for the point in the
	/// tutorial it marks.
	/// </summary>
	private class GetUserDataAction_RTS1 : GetUserDataAction
	{
		public GetUserDataAction_RTS1(params JSONDumper[] dumpers) : base(dumpers) { }
	}

    private class GetUserDataAction_MAP1 : GetUserDataAction
    {
        public GetUserDataAction_MAP1(params JSONDumper[] dumpers) : base(dumpers) { }
    }

	private class GetUserDataAction_RTS2 : GetUserDataAction
	{
		public GetUserDataAction_RTS2(params JSONDumper[] dumpers) : base(dumpers) { }
	}

    private class GetUserDataAction_MAP2 : GetUserDataAction
    {
        public GetUserDataAction_MAP2(params JSONDumper[] dumpers) : base(dumpers) { }
    }

	private class GetUserDataAction_SIM1 : GetUserDataAction
	{
		public GetUserDataAction_SIM1(params JSONDumper[] dumpers) : base(dumpers) { }
	}

	private class GetUserDataAction_End : GetUserDataAction
	{
		public GetUserDataAction_End(params JSONDumper[] dumpers) : base(dumpers) { }

		/// <summary>
		/// Drives the sim screen to upgrade the mother ship, using fixed waits between taps instead
		/// of checking screen state. It has no dumpers, so it only changes the state that the CSVs
		/// read.
		/// </summary>
		public override IEnumerator Start()
		{
			if (SceneManager.CurrentScene.name != "sim")
			{
				SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, true, true, true, true, new KeyValuePair<string, object>[0]);
				yield return new WaitForSeconds(2.0f);
			}
			// 情報ウィンドウの戻るボタン押下.
			ButtonClickUtil.OnClickInfoWindowBackButton();
			yield return new WaitForSeconds(2.0f);
			// 建造ボタン押下.
			ButtonClickUtil.OnClickBuildButton();
			yield return new WaitForSeconds(2.0f);
			// 船情報タブ押下.
			ButtonClickUtil.OnSelectTabItem(0);
			yield return new WaitForSeconds(2.0f);
			// アップグレードボタン押下.
			ButtonClickUtil.OnClickShipUpgrade();
			yield return new WaitForSeconds(2.0f);
			// アップグレードに使う船を選択
			UserDataManager.Param.gold = s_gold;
			long select_user_ship_id = 0;
			// Takes the first mother ship in enumeration order; the ID stays 0 if none is found.
			foreach (var user_ship_id in UserDataManager.Ships.Keys)
			{
				if (ShipUtil.IsMotherShip(UserDataManager.Ships[user_ship_id].ship_id))
				{
					select_user_ship_id = user_ship_id;
					break;
				}
			}
			ButtonClickUtil.OnSelectSimShip(select_user_ship_id);
			yield return new WaitForSeconds(2.0f);
			// アップグレード必要資源を計算.
			int ship_id = UserDataManager.Ships[select_user_ship_id].ship_id;
			int next_lv = UserDataManager.Ships[select_user_ship_id].level + 1;
			SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, next_lv);
			int upgrdade_gold = ship_level_data.gold;
			// アップグレードボタン押下.
			ButtonClickUtil.OnClickShipUpgrade();
			yield return new WaitForSeconds(2.0f);
			// アップグレード確定ダイアログOKボタン押下.
			ButtonClickUtil.OnClickShipUpgrade_ShipUpgradeInfoWindow();
			yield return new WaitForSeconds(3.0f);
			// チュートリアル終了時のゴールドを計算.
			s_gold -= upgrdade_gold;
			if (s_gold < 1)
			{
				// 次に行われる母艦アップグレードの不具合予防.
				throw new System.Exception("母船のアップグレード費用が足りないため,チュートリアルが正常に行われません.\r\nチュートリアル開始時のゴールド(init_data.xls)を調整してください.");
			}
			// アップグレードを反映.
			GetUserData get_user_data = new GetUserData();
			get_user_data.Request();
			while (!get_user_data.IsDone)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Plays one quest battle, kills the enemies at once and updates the tracked stamina and gold
	/// by what the quest costs and pays.
	/// </summary>
	private class RTSAction : ActionBase
	{
		private int m_quest_id;
		private bool m_stamina_consume;
		public RTSAction(int quest_id, bool stamina_consume, params JSONDumper[] dumpers) : base(dumpers)
		{
			m_quest_id = quest_id;
			m_stamina_consume = stamina_consume;
		}

		/// <summary>
		/// While any of these campaigns is active, Start throws before the quest begins.
		/// </summary>
		static readonly CampaignTypeDef[] INVALID_CAMPAIGNS = new CampaignTypeDef[] {
			CampaignTypeDef.QUEST_EXP_RATE,
			CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE
		};


		public override IEnumerator Start()
		{
			if (IsOccuredInvalidCampain())
			{
				string err_msg = "獲得経験値 or クエスト報酬に関するキャンペーンが開催中のため処理を中止します.キャンペーンを停止してから再度実行してください.";
				Debug.LogError(err_msg);
				throw new System.Exception(err_msg);
			}

			// クエスト開始
			StartQuestBattle(m_quest_id);
			// In m_actions, quest 101 passes false and quest 102 passes true.
			if (m_stamina_consume)
			{
				// スタミナ減算
				s_stamina -= QuestUtil.GetBaseQuestByID(m_quest_id).stamina_cost;
			}
			// 初期船にドロップなしをセット
			while (BtlMain.GetBtlMain() == null || BtlMain.GetBtlMain().m_mode < BtlMain.eBtlMainMode.WAITING)
			{
				yield return null;
			}
			// Drop flags are cleared on the enemy fleet before play starts.
			foreach (var ship_start_data in BtlMain.GetBtlMain().m_start_data.player_data[(int)PLAYER_TYPE.ENEMY].ship_data)
			{
				ship_start_data.ship_all_data.is_drop = 0;
				foreach (var soldier in ship_start_data.ship_all_data.soldiers)
				{
					soldier.hero.is_drop = 0;
				}
			}
			// 戦闘開始まで進める
			while (BtlMain.GetBtlMain().m_mode < BtlMain.eBtlMainMode.PLAY_START)
			{
				yield return null;
			}
			// 戦闘開始ボタン押下
			int win_gold = QuestUtil.GetBaseQuestByID(m_quest_id).win_gold;
			s_plunder_gold = 0;
			foreach (var ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship)
			{
				s_plunder_gold += ship.m_sv_level_data.plunder_gold_max;
			}
			ButtonClickUtil.OnClickBattleStart();
			yield return new WaitForSeconds(1.0f);
			// 敵を即死させる
			foreach (var ship in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship)
			{
				if (ship.IsLive())
				{
					ship.DebugDead();
				}
			}
			foreach (var hero in BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_hero)
			{
				if (hero.IsLive())
				{
					hero.SetDead(0.1f);
				}
			}
			// 戦闘終了ボタンが表示されるまで進める
			while (BtlMain.GetBtlMain().m_mode < BtlMain.eBtlMainMode.BTL_END)
			{
				yield return null;
			}
			// 確認ダイアログOKボタン押下
			ButtonClickUtil.OnClickConfirmDialogOK();
			yield return new WaitForSeconds(1.0f);
			// 戦闘終了ボタン押下
			ButtonClickUtil.OnClickBattleResultNext();
			yield return new WaitForSeconds(1.0f);
			// リザルトが残っていればもう一度進める
			UIResult ui_result = (UIResult)TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain(), "m_ui_result");
			if (ui_result != null)
			{
				ButtonClickUtil.OnClickBattleResultNext();
				yield return new WaitForSeconds(1.0f);
			}
			// 獲得ゴールドを計算
			s_gold += win_gold;
			s_gold += s_plunder_gold;
		}

		/// <summary>
		/// クエスト開始
		/// </summary>
		/// <param name="quest_id"></param>
		void StartQuestBattle(int quest_id)
		{
			// Fresh start data for this battle. Every user ship except gold and food resource
			// ships is offered for the sortie.
			GameWork.s_btl_start_data = new BtlStartData();
			QuestUtil.SetLastQuest(quest_id);

			List<SvShipAllData> sortie_ship_all_data_array = new List<SvShipAllData>();
			foreach (var ship in UserDataManager.Ships.Values)
			{
				ClShipData cl_ship = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if (cl_ship.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || cl_ship.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD)
				{
					continue;
				}
				sortie_ship_all_data_array.Add(ship);
			}

			// クエストに出撃できる船を制限する
			SortieSelect.RestrictOneHero(sortie_ship_all_data_array);
			// クエストに出撃する船をセットアップ
			SortieSelectWindow.SetSortiePlayerData(sortie_ship_all_data_array, null);
			// クエストに挑む
			BtlStart.StartQuestBattle(quest_id);
		}

		/// <summary>
		/// 無効なキャンペーンが開催中か判定.
		/// </summary>
		/// <returns>true:発生しているキャンペーンあり.</returns>
		private bool IsOccuredInvalidCampain()
		{
			// Returns true at the first active campaign in the list.
			foreach (var value in INVALID_CAMPAIGNS)
			{
				if (CampaignUtil.IsCampaignValid(value))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Run order of the tutorial steps. Each dumper pairs a file name with the server action whose
	/// captured response it checks. The END dumpers have no replacers. The last entry has no
	/// dumpers.
	/// </summary>
	private TutorialJSONDumper.ActionBase[] m_actions = new TutorialJSONDumper.ActionBase[] {
		new GetUserDataAction_RTS1(
			// チュートリアルR1クエスト挑戦前.
			new JSONDumper("UserData_RTS1", "GetUserData", FuncReplaceJSON_UserData)
		),
		new RTSAction(101, false,
			// チュートリアルR1クエスト戦闘開始.
			new JSONDumper("RTS1_START", "StartQuestBattle", FuncReplaceJSON_is_drop),
			// チュートリアルR1クエスト戦闘終了.
			new JSONDumper("RTS1_END", "EndQuestBattle"),
			// チュートリアルR1クエスト戦闘結果.
			new JSONDumper("RTS1_RESULT", "GetUserData", FuncReplaceJSON_UserData)
		),
		new GetUserDataAction_MAP1(
			// チュートリアルR1クエスト挑戦後.
			new JSONDumper("UserData_Map1", "GetUserData", FuncReplaceJSON_UserData)
		),
		new GetUserDataAction_RTS2(
			// チュートリアルR2クエスト挑戦前.
			new JSONDumper("UserData_RTS2", "GetUserData", FuncReplaceJSON_UserData)
		),
		new RTSAction(102, true,
			// チュートリアルR2クエスト戦闘開始.
			new JSONDumper("RTS2_START", "StartQuestBattle", FuncReplaceJSON_is_drop, FuncReplaceJSON_plunder_gold),
			// チュートリアルR2クエスト戦闘終了.
			new JSONDumper("RTS2_END", "EndQuestBattle"),
			// チュートリアルR2クエスト戦闘結果.
			new JSONDumper("RTS2_RESULT", "GetUserData", FuncReplaceJSON_UserData)
		),
		new GetUserDataAction_MAP2(
			// チュートリアルR2クエスト挑戦後.
			new JSONDumper("UserData_Map2", "GetUserData", FuncReplaceJSON_UserData)
		),
		new GetUserDataAction_SIM1(
			// チュートリアルセルフ前.
			new JSONDumper("UserData_Sim1", "GetUserData", FuncReplaceJSON_UserData)
		),
		new GetUserDataAction_End(
			// チュートリアルアップグレード後.
			// チュートリアルセルフ後.
		),
	};

	/// <summary>
	/// JSON差分検出対象外プロパティ.
	/// </summary>
	private static readonly List<string> NO_CHK_LIST = new List<string> {
		"transaction_id",
		"target_server_type",
		"res",
		"server_time",
		"user_id",
		"friend_code",
		"last_build_start_time",
		"last_build_end_time",
		"max_time",
		"pvp_cost_max_time",
		"stamina_max_time",
		"user_hero_id",
		"user_ship_id",
		"defense_user_ship_id",
		"user_ship_obj_id",
		"user_landmark_id",
		"user_product_id",
		"key",
		"time_left",
		"quests",
		"stamina",
		"gold",
		"campaign",
		"products",
		"name",
		"is_drop",
		"quest_battle_id",
		"reward_list",
		"plunder_gold",
	};

	private static Regex s_comma_regex = new Regex(",");
	/// <summary>
	/// Set from the server in InitAccount, reduced by stamina-consuming quests, and written into
	/// Param after every default GetUserData.
	/// </summary>
	private static int s_stamina = 0;
	private static Regex s_stamina_regex = new Regex("\"stamina\":\\d{1,}");
	/// <summary>
	/// Starting gold, plus battle rewards, minus the mother ship upgrade cost. This value is
	/// written to the param CSV.
	/// </summary>
	private static int s_gold = 0;
	private static Regex s_gold_regex = new Regex("\"gold\":\\d{1,}");
	/// <summary>
	/// Reset and recomputed by each RTSAction. The dump replacer reads it after that action's Start
	/// has finished.
	/// </summary>
	private static int s_plunder_gold = 0;
	private static Regex s_plunder_gold_regex = new Regex("plunder_gold\":[1-9][0-9]*");
	private static Regex s_campaign = new Regex("\"campaign\":\\[(?<tag>.*?)\\],");

	/// <summary>
	/// Set when Start has finished without throwing; Update reports only after that.
	/// </summary>
	private bool test_finish;
	/// <summary>
	/// The interceptor is turned on only after InitAccount, so the login and reset responses are
	/// not captured.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		Debug.Log("============ TutorialJSONDumper START ============");
		List<JSONDumper.CheckUpdatedResult> check_upd_result = new List<JSONDumper.CheckUpdatedResult>();
		// ログイン.
		yield return StartCoroutine(Login());
		// アカウント初期化.
		yield return StartCoroutine(InitAccount());
		// JSONインターセプター有効.
		SingletonBase<TutorialJSONInterceptor>.Instance.Enable = true;
		// エンドポイント実行.
		foreach (var action in m_actions)
		{
			// Each action runs to completion before its responses are checked and dumped.
			yield return StartCoroutine(action.Start());
			// json前部チェック.
			if (action.IsUpdated())
			{
				// Only actions that have a difference contribute results.
				check_upd_result.AddRange(action.GetCheckUpdatedResult);
			}
			if (dump_on)
			{
				// json出力.
				action.Dump();
			}
			// Clears the captures so the next action's dumpers see only their own responses.
			SingletonBase<TutorialJSONInterceptor>.Instance.ClearJSON();
		}
        // Runs after all actions, so the CSVs reflect the state after the upgrade.
        if (dump_on)
        {
            //  csvも出力する
		    WirteCSV_TutorialEnd();
        }

		// json差分情報表示
		if (check_upd_result.Count > 0)
		{
			Debug.LogWarning("=== チュートリアルJSONに差分があります. === ");
			foreach (var result in check_upd_result)
			{
				if (result.state == JSONDumper.CheckUpdatedResult.State.Updated)
				{
					Debug.LogWarning(result.message);
				}
			}
			test_ok = false;
		}
		else
		{
			Debug.Log("=== チュートリアルJSONに差分はありません. ===");
			test_ok = true;
		}

		test_finish = true;
	}

	/// <summary>
	/// Once test_finish is set, this reports the result and logs on every later frame.
	/// </summary>
	private void Update()
	{
		if (test_finish)
		{
			if (dump_on || test_ok)
			{
				IntegrationTest.Pass(gameObject);
			}
			else
			{
				IntegrationTest.Fail(gameObject);
			}
			Debug.Log("============ TutorialJSONDumper END ============");
		}
	}

	private IEnumerator Login()
	{
		// The added component handles the login. ReadyToTest is polled every 0.2 s, followed by a
		// fixed 3 s wait.
		gameObject.AddComponent<TestNetWorkAccessor>();
		while (!TestNetWorkAccessor.ReadyToTest)
		{
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(3.0f);
	}

	/// <summary>
	/// アカウント初期化
	/// </summary>
	/// <returns></returns>
	private IEnumerator InitAccount()
	{
		// アカウント初期化.
		DbgInitAccount dbg_init = new DbgInitAccount();
		// Failure of either request throws, which stops Start before any action runs.
		dbg_init.Request();
		while (!dbg_init.IsDone)
		{
			yield return null;
		}
		if (!dbg_init.IsSuccess)
		{
			throw new System.Exception("DbgInitAccount通信に失敗しました.");
		}
		// 初期化されたアカウントデータを取得.
		GetUserData get_user_data = new GetUserData(false);
		get_user_data.Request();
		while (!get_user_data.IsDone)
		{
			yield return null;
		}
		if (!get_user_data.IsSuccess)
		{
			throw new System.Exception("GetUserData通信に失敗しました.");
		}
		// These become the starting values for all later tracking.
		s_stamina = UserDataManager.Param.stamina;
		s_gold = UserDataManager.Param.gold;
	}

	/// <summary>
	/// アカウント初期化用API要求クラス
	/// </summary>
	protected class DbgInitAccount
	{
		public DbgInitAccount() { }
		public bool IsDone { get; private set; }
		public bool IsSuccess { get; private set; }
		/// <summary>
		/// IsDone stays false until the server callback sets both flags.
		/// </summary>
		public void Request()
		{
			this.IsDone = false;
			new ConnectBase().Request(DbgDbgInitAccountRequest.Create(), new System.Action<bool, ServerWebResponse>(OnRecieveResponse), true, true);
		}
		private void OnRecieveResponse(bool success, ServerWebResponse resp)
		{
			this.IsSuccess = success;
			this.IsDone = true;
		}
	}

	/// <summary>
	/// GetUserData API 要求処理
	/// </summary>
	protected class GetUserData
	{
		private bool overwrite_local_value;
		public GetUserData(bool overwrite_local_value = true) { this.overwrite_local_value = overwrite_local_value; }
		public bool IsDone { get; private set; }
		public bool IsSuccess { get; private set; }
		public void Request()
		{
			this.IsDone = false;
			new ConnectBase().Request(GameGetUserDataRequest.Create(), new System.Action<bool, ServerWebResponse>(OnRecieveResponse));
		}

		/// <summary>
		/// On success, the server's user data is stored and then, unless disabled, stamina and gold
		/// are replaced with the tracked values.
		/// </summary>
		private void OnRecieveResponse(bool success, ServerWebResponse response)
		{
			this.IsSuccess = success;
			if (this.IsSuccess)
			{
				GameGetUserDataResponse res = (GameGetUserDataResponse)response;
				UserDataManager.SetUserData(res.user_data, true);
				TimeManager.ServerTime = res.server_time;
				if (overwrite_local_value)
				{
					// UserDataMnagerのデータだとサーバ同期的な問題が発生するのでローカルのデータで動かす.
					UserDataManager.Param.stamina = s_stamina;
					UserDataManager.Param.gold = s_gold;
				}
			}
			// Set even on failure so that waiting loops end; callers check IsSuccess.
			this.IsDone = true;
		}
	}

    /// <summary>
    /// Relative paths are resolved against the process's current directory.
    /// </summary>
    static readonly string CSV_SAVE_PATH = "../../tools/Convert/Tool/csv/";
    static readonly string CSV_PARAM = string.Format("{0}{1}", CSV_SAVE_PATH, "tutorial_end_param_data.csv");
    static readonly string CSV_FROMATION = string.Format("{0}{1}", CSV_SAVE_PATH, "tutorial_end_formation_data.csv");

    /// <summary>
    /// Builds CSV rows as strings in memory and writes them in one go.
    /// </summary>
    private class CSVData
    {
        const string COMMA = ",";
        
        private string       path;
        private int          current_index;
        private List<string> datas;

        public CSVData(string path)
        {
            this.path = path;
            this.current_index = 0;
            this.datas = new List<string>();
            // Starts with one empty row so that Add works before any NextLine.
            this.datas.Add(string.Empty);
        }
        
        public void Add(string str)
        {
            // Every value is followed by a comma, so rows end with one: Add(5) and then
            // Add("NONE") give "5,NONE,".
            this.datas[this.current_index] += str + COMMA;
        }
        
        public void Add(int num)
        {
            this.datas[this.current_index] += num.ToString() + COMMA;
        }
        
        public void NextLine()
        {
            this.datas.Add(string.Empty);
            ++this.current_index;
        }
        
        /// <summary>
        /// Writes every row as a line. A NextLine after the last ship leaves an empty final line.
        /// </summary>
        public void Write()
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(this.path))
                {
                    foreach (var s in this.datas)
                    {
                        sw.WriteLine(s);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(string.Format("CSVファイルの出力に失敗しました.FILE:{0}", this.path));
                Debug.LogException(e);
                throw e;
            }
        }
    }

    private class TempCrew
    {
        /// <summary>
        /// Fixed number of crew slots per ship row; empty slots hold "NONE".
        /// </summary>
        public const int CREW_MAX = 5;
        public string id;
        public string lv;
    }

    //  チュートリアル終了データを保存する
    void WirteCSV_TutorialEnd()
    {
        // The param CSV is one row of ten values. It uses the tracked s_gold rather than
        // Param.gold.
        SvUserParam    param  = UserDataManager.Param;
        SvUserCP       cp     = UserDataManager.Cp;
        SvFriendSummaryData friendSummary = UserDataManager.FriendSummary;
        
        var csv_param = new CSVData(CSV_PARAM);
        csv_param.Add(cp.cp_free);
        csv_param.Add(s_gold);
        csv_param.Add(param.food);
        csv_param.Add(param.level);
        csv_param.Add(param.exp);
        csv_param.Add(param.gold_max);
        csv_param.Add(param.food_max);
        csv_param.Add(param.hero_max);
        csv_param.Add(param.crew_max);
        csv_param.Add(friendSummary.friend_num_max);

        //　艦隊情報
        var csv_formation = new CSVData(CSV_FROMATION);
        
        //  船をIDで並び変える
        var ships = UserDataManager.Ships.Values.OrderBy((ship) => {
            return ship.ship_id;
        }).ToList();
        
        foreach (var ship in ships)
        {
            // A row holds 17 columns: ship ID, level, floored x and y, hero ID, level and exp,
            // then five crew ID and level pairs.
            csv_formation.Add(ship.ship_id);
            csv_formation.Add(ship.level);
            // FloorToInt rounds down: 2.7 becomes 2 and -0.5 becomes -1.
            csv_formation.Add(Mathf.FloorToInt(ship.pos_x));
            csv_formation.Add(Mathf.FloorToInt(ship.pos_y));
            
            var hero_id      = "NONE";
            var hero_lv      = "NONE";
            var hero_exp     = "NONE";
            var tempArray    = new TempCrew[TempCrew.CREW_MAX];
            for (int i = 0;  i < tempArray.Length; ++i)
            {
                tempArray[i]    = new TempCrew();
                tempArray[i].id = "NONE";
                tempArray[i].lv = "NONE";
            }
            
            // Only the first soldier's hero and crews are written.
            if (ship.soldiers.Any())
            {
                var soldier = ship.soldiers[0];
                var hero = soldier.hero;

                hero_id  = hero.hero_id.ToString();
                hero_lv  = hero.level.ToString();
                hero_exp = hero.exp.ToString();

                var tempCrews = soldier.crew_list;

                if (tempCrews.Any())
                {
                    //　前から詰める
                    for (int j = 0; j < tempArray.Length; ++j)
                    {   
                        // Crews fill slots from the front. With two crews, slots 0 and 1 are
                        // filled and 2 to 4 stay "NONE"; crews past the fifth are dropped.
                        if (tempCrews.Length <= j) break;
                        
                        tempArray[j].id = tempCrews[j].crew_id.ToString();
                        tempArray[j].lv = tempCrews[j].level.ToString();
                    }
                }
            }

            csv_formation.Add(hero_id);
            csv_formation.Add(hero_lv);
            csv_formation.Add(hero_exp);

            for (int i = 0; i < tempArray.Length; i++)
            {
                csv_formation.Add(tempArray[i].id);
                csv_formation.Add(tempArray[i].lv);
            }
            
            csv_formation.NextLine();
        }

        
        try
        {
            // The param file is written first, so if it fails the formation file is not written.
            csv_param.Write();
            csv_formation.Write();
        }
        catch
        {
            throw;
        }
    }
}
