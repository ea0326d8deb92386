/*
 * Decides which of the server-sent campaigns in UserDataManager.Campaign are in effect, and
 * applies them. A campaign is valid when its area check passes and TimeUtil.Now lies in the
 * half-open range [start, end). Lookups by type take the first entry of that type in the list.
 * GetCost scales a cost by the campaign's param1 as a percentage. StartBattle saves the valid
 * campaigns for a battle into a static list that IsBattleCampaign reads, so StartBattle must run
 * first or IsBattleCampaign returns false.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// キャンペーン ユーティリティ
/// </summary>
public class CampaignUtil
{
	/// <summary>
	/// 指定したキャンペーンが有効かどうか
	/// </summary>
	/// <param name="campaign_data"></param>
	/// <param name="area_id"></param>
	/// <returns></returns>
	public static bool IsCampaignValid(SvCampaignData campaign_data, int area_id = 0)
	{
		// The area check runs first; when it fails, the time window is never read.
		bool is_required_area = IsCampaignAreaValid(campaign_data, area_id);
		if (!is_required_area)
		{
			return false;
		}
		DateTime start = TimeUtil.GetDateTime(campaign_data.start, true);
		DateTime end = TimeUtil.GetDateTime(campaign_data.end, true);

		// Start is inclusive and end exclusive, so a campaign ending at 12:00 is no longer valid
		// at exactly 12:00.
		if (start <= TimeUtil.Now && TimeUtil.Now < end)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// kind指定での列挙有効判定
	/// </summary>
	public static bool IsCampaignValid(CampaignTypeDef campaign)
	{
		// Takes the first campaign whose type matches and ignores later entries of the same type.
		// No area is passed, so the area check always passes.
		SvCampaignData sv_campaign_data = UserDataManager.Campaign.Find(delegate (SvCampaignData a)
		{
			return a.type == (int)campaign;
		});
		if (sv_campaign_data == null)
		{
			return false;
		}
		return IsCampaignValid(sv_campaign_data);
	}

	/// <summary>
	/// 該当キャンペーンが有効かどうかをの判定
	/// param2にエリアをしたいされていれば、指定したエリアキャンペーンが対象エリアか判定
	/// </summary>
	/// <param name="campaign_data"></param>
	/// <param name="area_id"></param>
	/// <returns></returns>
	public static bool IsCampaignAreaValid(SvCampaignData campaign_data, int area_id)
	{
		bool valid = false;
		// Area id 0 means no area was given, and every campaign type passes.
		if (area_id != 0)
		{
			switch ((CampaignTypeDef)campaign_data.type)
			{
				case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:                // クエスト戦のスタミナ消費率
				case CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE:            // クエスト戦報酬資源獲得率
				case CampaignTypeDef.QUEST_ITEM_DROP_RATE:                  // クエスト戦アイテムドロップ率
				case CampaignTypeDef.QUEST_CREW_DROP_RATE:                  // クエスト戦乗組員ドロップ率
				case CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE:             // クエスト戦特殊船出現率
				case CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE:      // クエスト戦レア度指定乗組員ドロップ率
				case CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE:          // クエスト戦船の設計図ドロップ
				case CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE:    // クエスト戦英雄の手配書ドロップ
				case CampaignTypeDef.QUEST_EXP_RATE:                        // 経験値（英雄、艦隊共通）  
					{
						// For these quest types, param2 is a MapSeries id, and the campaign
						// applies only when area_id is one of that series' ids.
						MapSeries param2_area = DataTableManager.GetData<MapSeries>(campaign_data.param2);
						foreach (int area_data in param2_area.GetIds())
						{
							if (area_id == area_data)
							{
								valid = true;
								break;
							}
						}
					}
					break;
				// Types outside the quest list are not tied to an area, so any non-zero area
				// passes.
				default:
					valid = true;
					break;
			}
		}
		else
		{
			valid = true;
		}

		return valid;
	}

	/// <summary>
	/// 当該キャンペーンIDを取得
	/// </summary>
	/// <param name="campaign_def"></param>
	/// <returns></returns>
	public static int GetCampaignID(CampaignTypeDef campaign_def)
	{
		int campaign_id = 0;
		SvCampaignData campaign_data;
		// Returns 0 when no campaign of the type exists, when it is outside its time window, or in
		// test mode, where HasCampaign fails.
		if (CampaignUtil.HasCampaign(out campaign_data, campaign_def) && CampaignUtil.IsCampaignValid(campaign_data))
		{
			campaign_id = campaign_data.campaign_id;
		}
		return campaign_id;
	}

	/// <summary>
	/// 現在有効な最新のキャンペーン配列を取得
	/// </summary>
	/// <param name="area_id"></param>
	/// <returns></returns>
	public static List<SvCampaignData> GetCurrentCampaigns(int area_id = 0)
	{
		List<SvCampaignData> current_campaign_list = new List<SvCampaignData>();

		foreach (SvCampaignData campaign_data in UserDataManager.Campaign)
		{
			if (IsCampaignValid(campaign_data, area_id))
			{
				current_campaign_list.Add(campaign_data);
			}
		}
		return current_campaign_list;
	}

	/// <summary>
	/// コストを計算して返す
	/// </summary>
	/// <param name="cost"></param>
	/// <param name="type"></param>
	/// <param name="area_id"></param>
	/// <returns></returns>
	public static int GetCost(int cost, CampaignTypeDef type, int area_id = 0)
	{
		// Only the listed types change the cost; any other type returns it unchanged.
		switch (type)
		{
			case CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE:
			case CampaignTypeDef.STAMINA_DISCOUNT_RATE:
			case CampaignTypeDef.PVPCOST_DISCOUNT_RATE:
			case CampaignTypeDef.DAILY_MISSION_REWARD_RATE:
			case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:
			case CampaignTypeDef.SCOUT_RATE:
			case CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE:
				SvCampaignData campaign_data;
				if (CampaignUtil.HasCampaign(out campaign_data, type) && CampaignUtil.IsCampaignValid(campaign_data, area_id))
				{
					// param1 is a percentage applied with integer division, which truncates: cost
					// 15 with param1 50 gives 750 / 100 = 7.
					cost = cost * campaign_data.param1 / 100;
				}
				break;
		}
		return cost;
	}

	/// <summary>
	/// バトル開始時にフラグしてほしいキャンペーンを登録する
	/// </summary>
	/// <param name="filter"></param>
	public static List<SvCampaignData> StartBattle(CampaignTypeDef[] filter, bool is_pvp)
	{
		// Each call replaces the earlier saved list, so IsBattleCampaign reflects only the latest
		// battle.
		m_battle_start_campaign = new List<SvCampaignData>();
		foreach (CampaignTypeDef campaign in filter)
		{
			SvCampaignData sv_campaign_data = UserDataManager.Campaign.Find(delegate (SvCampaignData a)
			{
				return a.type == (int)campaign;
			});
			if (sv_campaign_data != null)
			{
				// PvP battles pass area 0 and skip the area check; other battles are checked
				// against the last quest area.
				if (IsCampaignValid(sv_campaign_data, is_pvp ? 0 : QuestUtil.GetLastAreaId()))
				{
					m_battle_start_campaign.Add(sv_campaign_data);
				}
			}
		}
		return m_battle_start_campaign;
	}

	/// <summary>
	/// バトル開始時に登録したキャンペーンの有効判定
	/// </summary>
	/// <param name="out_sv_campaign_data"></param>
	/// <param name="campaign_type"></param>
	public static bool IsBattleCampaign(out SvCampaignData out_sv_campaign_data, CampaignTypeDef campaign_type)
	{
		out_sv_campaign_data = null;

		// Before StartBattle has run the list is null, and no campaign counts as active.
		if (m_battle_start_campaign == null)
		{
			return false;
		}
		if (!TutorialManager.IsIntroDone)
		{
			return false;
		}
		if (TestDefine.TEST_MODE)
		{
			return false;
		}
		// Returns the first saved entry of the type. The clock is not checked again, so a campaign
		// that ends mid-battle stays active until the next StartBattle.
		foreach (SvCampaignData sv_campaign_data in m_battle_start_campaign)
		{
			if (sv_campaign_data.type == (int)campaign_type)
			{
				out_sv_campaign_data = sv_campaign_data;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// バトルバトルスタート時に登録したキャンペーンの一覧インスタンス
	/// </summary>
	private static List<SvCampaignData> m_battle_start_campaign;

	/// <summary>
	/// 当該キャンペーンの有無
	/// </summary>
	/// <param name="campaign_type"></param>
	/// <returns></returns>
	public static bool HasCampaign(out SvCampaignData out_sv_campaign_data, CampaignTypeDef campaign_type)
	{
		out_sv_campaign_data = null;
		// In test mode every lookup reports no campaign, which also makes GetCampaignID return 0
		// and GetCost return the cost unchanged.
		if (TestDefine.TEST_MODE)
		{
			return false;
		}
		out_sv_campaign_data = UserDataManager.Campaign.Find(delegate (SvCampaignData a)
		{
			return a.type == (int)campaign_type;
		});
		if (out_sv_campaign_data == null)
		{
			return false;
		}
		return true;
	}
}
