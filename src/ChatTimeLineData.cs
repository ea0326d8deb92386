/// <summary>
/// Holds one timeline entry: a category name, a channel number and the message text, set once in
/// the constructor.
/// </summary>
public class ChatTimeLineData
{
    public ChatTimeLineData(string category, int channel, string message)
    {
        Category = category;
        Channel = channel;
        Message = message;
    }

    public string Category { get; private set; }
    public int Channel { get; private set; }
    public string Message { get; private set; }
}
