namespace Scout
{
	/// <summary>
	/// What a scout cell sells. ScoutLineup is the cell's name for the Scout lineup slots
	/// (ScoutItem_Lineup sets Scout, ScoutCell tests ScoutLineup), so both share one value.
	/// </summary>
	public enum PurchaceCategory
	{
		Scout,
		ScoutLineup = Scout,
		WantedPoster,
		DecorationPoint,
		PremiumItem,
	}
}
