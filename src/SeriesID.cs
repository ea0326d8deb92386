/// <summary>
/// Map series ids (map_series_data). Normal, event and expedition maps are 1 to 3 (MAP_SERIES);
/// travel is GameDef.MAP_SERIES_TRAVEL.
/// </summary>
public enum SeriesID
{
	TRAVEL = 5,
}
