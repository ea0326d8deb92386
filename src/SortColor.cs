/// <summary>
/// ソートの色を扱うクラスです
/// </summary>
public class SortColor {
	/// <summary>
	/// Indexed by a colour value from the master tables, giving that colour's sort rank; colours
	/// outside 0 to 5 throw.
	/// </summary>
	public static int[] COLOR_TYPE_ORDER = {
			6,
			5,
			4,
			2,
			1,
			3
		};
}
