using System.Collections.Generic;

/// <summary>
/// PersonalTable.serifset_id と UnitCommunityData.serif_set_id に対するデータ群
/// </summary>
public class UnitCommuDataList
{
	/// <summary>
	/// Key matched against serifset_id in the personal table.
	/// </summary>
	public int serif_set_id;
	public int commu_type;

	public List<SvUnitCommuData> datas;
}
