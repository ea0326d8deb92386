/// <summary>
/// Holds the current friend count and its maximum as plain ints.
/// </summary>
public class SvFriendSummaryData {
    public int friend_num;
    public int friend_num_max;
};
