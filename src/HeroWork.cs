/**
@brief キャラクター情報

マスターデータ情報から作成されるキャラクター情報です。

*/
public class HeroWork {
	/// <summary>
	/// ユーザーキャラクター情報
	/// </summary>
	private SvUserHeroData	user_data		= null;

	/// <summary>
	/// ベースデータ情報
	/// </summary>
	private SvHeroData		sv_data			= null;

	/// <summary>
	/// マスターデータ情報
	/// </summary>
	private ClHeroData		cl_data			= null;

	/// <summary>
	/// アンロックデータ
	/// </summary>
	private SvUnlockData	unlock_data		= null;

	/// <summary>
	/// 性格データ
	/// </summary>
	private SvHeroPersonalData	personal_data;

	/// <summary>
	/// 名前
	/// </summary>
	private string			name;

	/// <summary>
	/// 二つ名
	/// </summary>
	private string			nickname;

	/// <summary>
	/// 覚醒中
	/// </summary>
	private bool			is_awoken		= false;

	/// <summary>
	/// レベル
	/// </summary>
	private int				level			= 0;

	/// <summary>
	/// Atk値
	/// </summary>
	private int 			atk				= 0;

	/// <summary>
	/// HP値
	/// </summary>
	private int 			hp				= 0;

	/// <summary>
	/// リーダー役職に設定しているか
	/// </summary>
	private bool			is_leader		= false;

	private int				rarity			= 0;

	/// <summary>
	/// Throws if the ID is not in UserDataManager.Heroes, because Set indexes the dictionary
	/// directly.
	/// </summary>
	public HeroWork(long user_hero_id)
	{
		Set(user_hero_id);
	}

	public HeroWork(SvUserHeroData user_data)
	{
		Set(user_data);
	}

	/// <summary>
	/// Built without saved data, so UserHeroId is 0 and IsLeader stays false.
	/// </summary>
	public HeroWork(int hero_id, int rarity, int level, int atk, int hp)
	{
		Set(hero_id, rarity, level, atk, hp);
	}

	/// <summary>
	/// ユーザーキャラクターIDを取得
	/// </summary>
	public long UserHeroId
	{
		// Reports 0 for a hero built from raw values rather than saved data.
		get { return null == user_data ? 0L : user_data.user_hero_id; }
	}

	/// <summary>
	/// キャラクターIDを取得
	/// </summary>
	public int HeroId
	{
		get { return cl_data.key.id; }
	}

	/// <summary>
	/// 立ち絵画像IDを取得
	/// </summary>
	public int CharaId
	{
		get { return cl_data.character_id; }
	}

	/// <summary>
	/// レベルを取得する
	/// </summary>
	public int Level
	{
		get { return level; }
	}

	/// <summary>
	/// 合計Atk値を取得する
	/// </summary>
	public int TotalAtk
	{
		get { return atk; }
	}

	/// <summary>
	/// 合計Hp値を取得する
	/// </summary>
	public int TotalHp
	{
		get { return hp; }
	}

	/// <summary>
	/// 名前を取得する
	/// </summary>
	public string Name
	{
		get { return name; }
	}

	/// <summary>
	/// 二つ名を取得する
	/// </summary>
	public string Nickname
	{
		get { return nickname; }
	}

	/// <summary>
	/// 覚醒中かどうか
	/// </summary>
	public bool IsAwoken
	{
		get { return is_awoken; }
	}

	/// <summary>
	/// 性格IDを取得する
	/// </summary>
	public int PersonalId {
		get { return personal_data.id; }
	}

	/// <summary>
	/// タイプを取得する
	/// </summary>
	public int UnitType
	{
		get { return cl_data.unit_type; }
	}

	/// <summary>
	/// リーダー役職に設定しているか
	/// </summary>
	public bool IsLeader
	{
		get { return is_leader;} 
	}

	/// <summary>
	/// レアリティ
	/// </summary>
	public int Rarity
	{
		get { return rarity; }
	}

	/// <summary>
	/// ログ出力メッセージ取得
	/// </summary>
	/// <value>The log message.</value>
	public string LogMessage()
	{
		return string.Format("UserId:{0} HeroId:{1} Name:{2}", UserHeroId, HeroId, Name);
	}

	/// <summary>
	/// ユーザーキャラクターID指定のセットアップ
	/// </summary>
	public void Set(long user_hero_id)
	{
		SvUserHeroData user_data = UserDataManager.Heroes[user_hero_id];
		Set(user_data);
	}

	/// <summary>
	/// ユーザーキャラクター情報からのキャラクター情報のセットアップ
	/// </summary>
	public void Set(SvUserHeroData user_data)
	{
		this.user_data = user_data;

		// The saved flag is an integer, and only the value 1 counts as leader.
		is_leader = (1 == user_data.is_leader);

		Set(user_data.hero_id, user_data.rarity, user_data.level, user_data.atk, user_data.hp);
	}

	/// <summary>
	/// キャラクター情報のセットアップ
	/// </summary>
	/// <param name="hero_id">Hero identifier.</param>
	/// <param name="level">Level.</param>
	/// <param name="atk">Atk.</param>
	/// <param name="hp">Hp.</param>
	public void Set(int hero_id, int rarity, int level, int atk, int hp)
	{
		// Master data is loaded once per instance; a later Set with a different hero_id keeps the
		// first hero's tables, name and unlock data.
		if (!HasData())
		{
			sv_data = BaseDataManager.GetBaseData().heroList[hero_id];
			cl_data = DataTableManager.GetData<ClHeroData>(hero_id);
			// Unlock data may be null, in which case is_awoken keeps its earlier value.
			unlock_data = UserDataManager.GetUnlockData(6, hero_id);
			personal_data = BaseDataManager.GetBaseData().heroPersonalList[sv_data.personal_id];
			name = HeroUtil.GetName(sv_data.id);	// 砲員個人の名前をセットしてもらう
		}

		if (null != unlock_data)
		{
			// param_0 must parse as an integer or int.Parse throws; a value of 2 marks the hero as
			// awakened.
			int value = int.Parse(unlock_data.param_0);
			is_awoken = (2 == value);
		}

		this.atk = atk;
		this.hp = hp;
		this.level = level;
		this.rarity = rarity;

		// Runs after the cached tables are in place because HeroId reads cl_data.
		nickname = HeroUtil.GetNickname(HeroId);
	}

	/// <summary>
	/// Hero情報を再取得し、情報を更新する
	/// </summary>
	public void Refresh()
	{
		// Heroes built from raw values have nothing to reload.
		if (user_data == null)
		{
			return;
		}

		// Reloads the saved record by ID, so any stats changed in UserDataManager are picked up.
		Set(user_data.user_hero_id);
	}

	private bool HasData()
	{
		return null != cl_data;
	}

	void ForTest()
	{
		cl_data = new ClHeroData();
	}

	/// <summary>
	/// テクスチャのパスを取得
	/// </summary>
	/// <returns>The texture path.</returns>
	/// <param name="size">Size.</param>
	public string GetTexturePath(CharacterData.CHARA_TEX_SIZE size)
	{
		return HeroUtil.GetTexturePath(HeroId, size);
	}
}
