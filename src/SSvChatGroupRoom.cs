/// <summary>
/// Plain data for a group chat room; password is a single sbyte, not a string.
/// </summary>
public class SSvChatGroupRoom {
	public int chan;
	public string title;
	public int user_num;
    public sbyte password;
}
