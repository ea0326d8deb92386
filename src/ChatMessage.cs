/// <summary>
/// Plain chat data carriers for a room entry and one message, with fields only.
/// </summary>
public class SSvChatRoom {
	public int chan;
	public string cat;
	public string name;
	public int say;
}

public class SSvChatMessage
{
	public long uid;
	public string cat;
    public int world_id;   
    public int user_id;
    public string user;
    public string msg;
}
