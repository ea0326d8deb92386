// ターゲットを取得する時に必要なデータ
public class TargetGetData
{
	/// <summary>
	/// There is no Init method here, unlike the other data classes, so every field except the two
	/// height limits keeps its type's default until a caller sets it.
	/// </summary>
	public ATK_TYPE atk_type;						// 自分の攻撃タイプ
	public BTL_MOVE_TYPE atk_move_type;				// 自分の攻撃動作タイプ
	public SEARCH_TYPE search_type;					// ターゲット検索の仕方
	public BTL_TGT_TYPE tgt_type;					// ターゲットのタイプ（敵、味方どちらにするか）
	public bool tgt_any;							// ターゲットは誰でも構わない
	public OBJ_FIND_TYPE find_type;
	public ColorTypeDef find_color_type;			// 検索対象指定時の検索する勢力タイプ

	public float search_range_out;					// ターゲット検出の時の、範囲外径
	public float search_range_in;					// ターゲット検出の時の、範囲内径
	/// <summary>
	/// Both height limits default to 0.0f, so a caller that sets neither of them gets the full-span
	/// case their comments describe.
	/// </summary>
	public float search_h_max = 0.0f;				// ターゲット検索の高さ有効判定最大値（0以下でフルスパン見る）
	public float search_h_min = 0.0f;				// ターゲット検索の高さ有効判定最小値（0以下でフルスパン見る）

	public float deg;								// ターゲット検出の時の角度。search_typeがFAN以外でも持っておいて損はない

	public float my_rot_y;							// ターゲットを探す元のアングル
}
