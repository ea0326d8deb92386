/*
 * Shows a three-tab ranking dialog: overall top players, players ranked near the current user, and
 * reward tiers. CreateAndOpen builds the tab window from a prefab, and Load wires the toggles and
 * the window's open and close callbacks. OnOpen requests the ranking data and stores it in fields
 * that every tab builder reads, then SetList builds the selected tab. Each tab's content is built
 * at most once, guarded by the initialized flags or, for rewards, by m_reward_info being set.
 * Closing aborts a pending request and destroys the window.
 */
using System;
using UnityEngine;

public class RankingWindow : MonoBehaviour
{
	/// <summary>
	/// Index constants for the three toggles; the code below uses the literal indices 0, 1 and 2
	/// with the same meaning.
	/// </summary>
	private struct TabType
	{
		public const int TotalRanking = 0;

		public const int PlayerRanking = 1;

		public const int Reward = 2;
	}

	public Transform m_player_node;

	private RankingTabListWindow m_window;

	/// <summary>
	/// Server timestamps from the ranking response, converted for display with
	/// TimeUtil.GetDateTime.
	/// </summary>
	private long m_end_time;

	private long m_start_reward_time;

	private long m_end_reward_time;

	/// <summary>
	/// Null until the response arrives, so the tab builders return early and leave their flags
	/// unset until data exists.
	/// </summary>
	private SvRankingPlayer[] m_top_players;

	private SvRankingPlayer[] m_near_players;

	private SvRankingReward[] m_reward_list;

	public UIDynamicContent m_total_ranking_list;

	/// <summary>
	/// Set once the total list is built, so selecting the tab again does not rebuild it or pin a
	/// second own-rank row.
	/// </summary>
	private bool m_total_rank_initialized;

	public UIDynamicContent m_player_ranking_list;

	private bool m_player_rank_initialized;

	/// <summary>
	/// Non-null only after the reward tab is built, so it doubles as that tab's built flag.
	/// </summary>
	private RankingRewardInfo m_reward_info;

	/// <summary>
	/// Owns the ranking request; OnClose aborts it if it is still in flight.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();

	public static RankingWindow CreateAndOpen()
	{
		RankingTabListWindow rankingTabListWindow = (RankingTabListWindow)FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/ranking_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
		// Load registers OnOpen on the window's opened callback before Open is called.
		rankingTabListWindow.SetDelegate();
		RankingWindow window = rankingTabListWindow.gameObject.GetComponent<RankingWindow>();
		window.Load();
		window.SetActive(true);
		window.Open();
		return window;
	}

	public void Load()
	{
		m_window = GetComponent<RankingTabListWindow>();
		// Delegate.Combine appends these handlers and keeps any already registered.
		m_window.OpenedDelegate = (Action)Delegate.Combine(m_window.OpenedDelegate, new Action(OnOpen));
		m_window.ClosedDelegate = (Action)Delegate.Combine(m_window.ClosedDelegate, new Action(OnClose));
		// Tab 0 starts selected, so SetList's default branch builds the total ranking first.
		m_window.SelectToggle(0);
		m_window.SetToggleText(0, Localization.Get("RANKING_TAB_TOTAL_RANKING"));
		m_window.SetToggleText(1, Localization.Get("RANKING_TAB_PLAYER_RANKING"));
		m_window.SetToggleText(2, Localization.Get("RANKING_TAB_RANKING_REWARD"));
		m_window.SetToggleChangeEvent(0, OnClickTotalRanking);
		m_window.SetToggleChangeEvent(1, OnClickNearPlayerRanking);
		m_window.SetToggleChangeEvent(2, OnClickReward);
		m_window.HideCenterLabel();
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}

	private void OnOpen()
	{
		GameGetUserPvPRankingRequest request = GameGetUserPvPRankingRequest.Create(0);
		m_Connector.Request(request, delegate(bool success, ServerWebResponse response)
		{
			// Unity's overloaded equality makes this true once the component is destroyed, for
			// example when the window closed before the response came back; the response is then
			// ignored.
			if (!(this == null))
			{
				GameGetUserPvPRankingResponse gameGetUserPvPRankingResponse = response as GameGetUserPvPRankingResponse;
				m_end_time = gameGetUserPvPRankingResponse.end_time;
				m_start_reward_time = gameGetUserPvPRankingResponse.start_reward_time;
				m_end_reward_time = gameGetUserPvPRankingResponse.end_reward_time;
				m_top_players = gameGetUserPvPRankingResponse.top_players;
				m_near_players = gameGetUserPvPRankingResponse.near_players;
				m_reward_list = gameGetUserPvPRankingResponse.reward_list;
				SetList();
			}
		}, false, true, null, null);
	}

	private void OnClose()
	{
		// Aborting stops the request callback from running against a destroyed window.
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	private void OnClickTotalRanking(bool is_selected)
	{
		if (is_selected)
		{
			// Clears any no-rank message left by another tab before showing this list.
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(0);
			CreateTotalRankingCell();
		}
	}

	private void OnClickNearPlayerRanking(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(1);
			CreatePlayerRankingCell();
		}
	}

	private void OnClickReward(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(2);
			CreateInfoCell();
		}
	}

	private void SetList()
	{
		int selectedToggleIndex = m_window.GetSelectedToggleIndex();
		m_window.SetToggleChangeEvent(0, OnClickTotalRanking);
		m_window.SetToggleChangeEvent(1, OnClickNearPlayerRanking);
		m_window.SetToggleChangeEvent(2, OnClickReward);
		// The default branch covers index 0 and any index other than 1 or 2.
		switch (selectedToggleIndex)
		{
		default:
			CreateTotalRankingCell();
			break;
		case 1:
			CreatePlayerRankingCell();
			break;
		case 2:
			CreateInfoCell();
			break;
		}
	}

	private void CreateTotalRankingCell()
	{
		// No data yet: nothing is built and the flag stays false, so a later call can still build.
		if (m_top_players == null)
		{
			return;
		}
		if (m_top_players.Length > 0)
		{
			if (!m_total_rank_initialized)
			{
				m_window.ResetPostion();
				// Binds cells lazily: the list gets only the count, and the scroll-in callback
				// fills each cell from m_top_players by index, starting at position 0.
				m_total_ranking_list.Initialize(m_top_players.Length, TotalRankingScrollInEvent, TotalRankingScrollOutEvent, 0, null);
				// Also pins the user's own row at m_player_node, separate from the scrolling list.
				CreatePlayerRank();
				m_total_rank_initialized = true;
			}
		}
		else
		{
			// An empty list shows the no-rank message and leaves the flag false.
			m_window.SetCenterLabelText(Localization.Get("RANKING_NO_RANK_MSG"));
		}
	}

	private void CreatePlayerRank()
	{
		// Uses the same cell prefab as the total list, so the pinned row matches it.
		GameObject row = SceneManager.Instantiate(m_total_ranking_list.prefab) as GameObject;
		RankingCell cell = row.GetComponent<RankingCell>();
		// FindIndex returns -1 when the player is absent, and then no row is pinned;
		// m_near_players must also be non-null here.
		int playerRankIndex = Array.FindIndex(m_near_players, player => player.user_id == UserDataManager.UserID);
		if (playerRankIndex < 0)
		{
			Destroy(row);
			return;
		}
		cell.SetWindow(this, m_near_players[playerRankIndex], true);
		// One above the window background depth, so the row draws over the background.
		cell.SetDepth(m_window.m_full_window.m_bg.depth + 1);
		Transform rowTransform = row.transform;
		// After reparenting, the local transform is reset so the row sits exactly on the node at
		// unit scale.
		rowTransform.parent = m_player_node;
		rowTransform.localPosition = Vector3.zero;
		rowTransform.localRotation = Quaternion.identity;
		rowTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// Called when a list cell comes into view; index is the row's position in m_top_players.
	/// </summary>
	private void TotalRankingScrollInEvent(int index, Transform go)
	{
		RankingCell cell = go.GetComponent<RankingCell>();
		cell.SetWindow(this, m_top_players[index], false);
	}

	/// <summary>
	/// Disposes the cell's contents as it leaves view.
	/// </summary>
	private void TotalRankingScrollOutEvent(int index, Transform go)
	{
		RankingCell cell = go.GetComponent<RankingCell>();
		cell.Dispose();
	}

	private void CreatePlayerRankingCell()
	{
		if (m_near_players == null)
		{
			return;
		}
		if (m_near_players.Length > 0)
		{
			if (!m_player_rank_initialized)
			{
				// FindIndex gives -1 when the user is not in the near list.
				int playerRankIndex = Array.FindIndex(m_near_players, player => player.user_id == UserDataManager.UserID);
				m_window.ResetPostion();
				// The player's own index is passed as the start position so the list opens
				// scrolled to the player, or at the top when the player is absent.
				m_player_ranking_list.Initialize(m_near_players.Length, PlayerRankingScrollInEvent, PlayerRankingScrollOutEvent, Mathf.Max(playerRankIndex, 0), null);
				m_player_rank_initialized = true;
			}
		}
		else
		{
			m_window.SetCenterLabelText(Localization.Get("RANKING_NO_RANK_MSG"));
		}
	}

	private void PlayerRankingScrollInEvent(int index, Transform go)
	{
		RankingCell cell = go.GetComponent<RankingCell>();
		cell.SetWindow(this, m_near_players[index], false);
	}

	private void PlayerRankingScrollOutEvent(int index, Transform go)
	{
		RankingCell cell = go.GetComponent<RankingCell>();
		cell.Dispose();
	}

	private void CreateInfoCell()
	{
		// Returns when there is no reward data, the list is empty, or the tab was already built.
		if (m_reward_list == null || m_reward_list.Length <= 0 || !(m_reward_info == null))
		{
			return;
		}
		// The window's third root holds the reward tab's info component.
		m_reward_info = m_window.m_root_list[2].GetComponent<RankingRewardInfo>();
		// The format gives an unpadded month, day and hour, followed by the localized end-time
		// suffix.
		m_reward_info.m_end_time.text = TimeUtil.GetDateTime(m_end_time, true).ToString("yyyy/M/d H:mm") + Localization.Get("RANKING_INFO_END_TIME");
		if (m_near_players != null && m_near_players.Length > 0)
		{
			// The shown rank comes from the user's own entry in the near list.
			SvRankingPlayer svRankingPlayer = Array.Find(m_near_players, player => player.user_id == UserDataManager.UserID);
			m_reward_info.m_rank.text = string.Format(Localization.Get("RANKING_INFO_RANK"), svRankingPlayer.rank);
		}
		else
		{
			// With no near players, the not-submitted text replaces the rank.
			m_reward_info.m_rank.text = Localization.Get("RANKING_INFO_RANK_NO_SUBMIT");
		}
		// The reward period is shown as start and end times joined by a range separator character.
		m_reward_info.m_reward_duraration.text = TimeUtil.GetDateTime(m_start_reward_time, true).ToString("yyyy/M/d H:mm") + "\uff5e" + TimeUtil.GetDateTime(m_end_reward_time, true).ToString("yyyy/M/d H:mm");
		// The prefab is loaded once and instantiated for each reward tier.
		GameObject cellPrefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/ranking_reward_cell.prefab") as GameObject;
		foreach (SvRankingReward svRankingReward in m_reward_list)
		{
			GameObject cellObject = SceneManager.Instantiate(cellPrefab) as GameObject;
			m_window.AddChild(cellObject.transform);
			RankingRewardCell cell = cellObject.GetComponent<RankingRewardCell>();
			// Each tier covers ranks start_rank through end_rank with its item list.
			cell.SetupCell(svRankingReward.start_rank, svRankingReward.end_rank, svRankingReward.items);
		}
		// Repositioning after all tiers are added lays out the new children in one pass.
		m_window.ResetPostion();
		m_window.SetRepositionNow();
	}
}
