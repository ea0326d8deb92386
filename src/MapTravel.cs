/// <summary>
/// Map for the TRAVEL series: FirstHubEnable enables hub 0 of the given area, and
/// CheckIngameTutorial does nothing.
/// </summary>
public class MapTravel : MapBase
{
    protected override int m_map_series
    {
        get { return (int)SeriesID.TRAVEL; }
    }

	protected override void FirstHubEnable(int area)
	{
        GetArea(area).GetHub(0).Enable();
	}

	public override void CheckIngameTutorial()
	{

	}
}
