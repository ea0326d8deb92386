namespace ItemTable
{
	/// <summary>
	/// Item kinds by table name, as ints for ItemUtil. A building is a landmark.
	/// </summary>
	public static class eTYPE
	{
		public const int BUILDING = ItemDef.LANDMARK;
	}
}
