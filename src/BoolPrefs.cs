/// <summary>
/// PlayerPrefs に int で保存する真偽値
/// </summary>
public enum BoolPrefs
{
	off = 0,
	on = 1,
}
