namespace Drama
{
	/// <summary>
	/// Reserved cell values of drama scripts. An empty branch cell runs on every branch, as do the
	/// closing commands the parser adds; "-1" is the cancel value (DramaDef.CANCEL_PARAM).
	/// </summary>
	public static class DramaConstants
	{
		public const string BRANCH_DEFAULT = DramaDef.EMPTY_PARAM;
		public const string BRANCH_NOT_DEFAULT = DramaDef.CANCEL_PARAM;

		/// <summary>
		/// Name values that close the name tag.
		/// </summary>
		public const string NAME_RESET = DramaDef.EMPTY_PARAM;
		public const string EXTENDED_VALUE_RESET = DramaDef.CANCEL_PARAM;
	}
}
