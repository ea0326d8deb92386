// ダメージ計算・レポートを利用するのに必要な情報の構造体

// ダメージデータ裏情報用
public class DamageData
{
	public int attack_uniq;
	public int hit_count;
	public float hit_timer;

	/// <summary>
	/// Resets the record: attack_uniq goes to -1, and the hit count and timer go to zero.
	/// </summary>
	public void Init()
	{
		attack_uniq = -1;
		hit_count = 0;
		hit_timer = 0.0f;
	}
}
