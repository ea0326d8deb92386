/// <summary>
/// Four chat categories are numbered 0 to 3, and Max follows them with value 4.
/// </summary>
public enum ChatCategory
{
	System,
	Channel,
	All,
	Alliance,
	Max
}
