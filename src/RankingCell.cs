/*
 * Shows one ranking entry as a row. SetWindow fills the name, time, rank, points and player
 * highlight from the ranking data and places a hero icon under m_icon_node. Dispose releases that
 * icon, and SetDepth shifts the row's widgets together with the icon.
 */
using UnityEngine;

public class RankingCell : MonoBehaviour 
{
	[SerializeField] UILabel m_player_name = null;					// プレイヤー名
	[SerializeField] UILabel m_attack_time = null;					// 戦闘日時
	[SerializeField] UILabel m_player_point = null;					// プレイヤーポイント
	[SerializeField] UILabel m_player_medal = null;					// プレイヤーメダル
	[SerializeField] UILabel m_other_point = null;					// プレイヤーポイント
	[SerializeField] UILabel m_rank = null;							// プレイヤーランク
	[SerializeField] GameObject m_player_object = null;				// プレイヤーオブジェクト
	[SerializeField] Transform m_icon_node = null;					// アイコンのノード
	[SerializeField] GameObject m_player_point_object = null;		// スコアエリアのオブジェクト
	[SerializeField] GameObject m_other_point_object = null;

	SvRankingPlayer m_ranking_data = null;
	HeroIcon m_icon = null;

	public void Open()
	{
	}

	public void Close()
	{
	}

	/// <summary>
	/// 作る
	/// </summary>
	/// <param name="window"></param>
	/// <param name="ranking"></param>
	/// <param name="is_player"></param>
	public void SetWindow( RankingWindow window, SvRankingPlayer ranking, bool is_player )
	{
		m_ranking_data = ranking;
		SetPlayerName( m_ranking_data.name );
		SetClanName(string.Empty);
		SetAttackTime( m_ranking_data.last_attack_time );
		SetRank( m_ranking_data.rank );
		// The row is highlighted as the local player's when the caller says so or when the entry's
		// user id matches the logged-in user.
		SetIsPlayer( is_player || m_ranking_data.user_id == UserDataManager.UserID);
		// The medal label shows the local player's deco_point rather than a value taken from this
		// entry.
		SetPoint( m_ranking_data.point, UserDataManager.Param.deco_point );
		// Only a hero_awakening value of 2 counts as awakened.
		SetIcon( m_ranking_data.hero_id, m_ranking_data.hero_rarity, m_ranking_data.hero_level, m_ranking_data.hero_awakening == 2 );
	}

	/// <summary>
	/// 板を消すので意味はないかも
	/// </summary>
	/// <param name="depth"></param>
	public void SetDepth(int depth)
	{
		// Adds the offset to the depth of every child widget and of the icon. For example, depth 3
		// with an offset of 10 becomes 13.
		foreach( var widget in transform.GetComponentsInChildren<UIWidget>() )
		{
			widget.depth += depth;
		}
		m_icon.SetDepth(depth);
	}

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	/// <summary>
	/// 死ぬ前に
	/// </summary>
	public void Dispose()
	{
		if(m_icon != null)
		{
			m_icon.Dispose();
			m_icon = null;
		}
	}

	public void SetPlayerName(string name)
	{
		m_player_name.text = name;
	}

	void SetClanName(string name)
	{

	}

	void SetAttackTime(long time)
	{
		System.DateTime date = TimeUtil.GetDateTime(time, true);
		// The date format shows the month, day and hour without leading zeros and the minutes with
		// two digits.
		m_attack_time.text = Localization.Get("RANKING_ATTACK_TIME") + date.ToString("yyyy/M/d H:mm");
	}

	void SetPoint(int point, int medal)
	{
		m_player_point.text = point.ToString() + "pt";	// ポイントに、提督コード所持数＋ナンチャラを入れる
		m_player_medal.text = medal.ToString() + "pt";	// ポイントに、提督コード所持数＋ナンチャラを入れる
		m_other_point.text = point.ToString() + "pt";	// ポイントに、提督コード所持数＋ナンチャラを入れる
	}

	void SetRank(int rank)
	{
		m_rank.text = rank.ToString();
	}

	void SetIsPlayer(bool is_player)
	{
		// The player's own row shows the player object and the score area, and other rows show
		// only the other-point area.
		m_player_object.SetActive(is_player);
		m_player_point_object.SetActive(is_player);
		m_other_point_object.SetActive(!is_player);
	}

	void SetIcon( int id, int rarity, int level, bool is_awaken )
	{
		HeroIcon icon = HeroIcon.Create();
		// The icon is built from a new hero record with only the id, rarity and level set. It is
		// then parented to the icon node with its local transform reset.
		SvUserHeroData hero = new SvUserHeroData();
		hero.rarity = rarity;
		hero.level = level;
		hero.hero_id = id;
		icon.SetHero(hero, is_awaken);
		icon.SetDepth(5);
		m_icon = icon;
		
		var t = icon.transform;
		t.parent        = m_icon_node;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale    = Vector3.one;
	}
}
