/// <summary>
/// OFF is 0, and ONE through THREE carry the values 1 to 3.
/// </summary>
public enum AUTO_MODE
{
    OFF = 0,
    ONE = 1,
    TWO = 2,
    THREE = 3,
}
