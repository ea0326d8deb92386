/// <summary>
/// マスタデータのキー(IdKey、PairIdKey、LevelKey)。辞書のキーとして Equals/GetHashCode で比べる
/// </summary>
public interface IPrimaryKey
{
}
