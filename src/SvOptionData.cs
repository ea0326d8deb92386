/// <summary>
/// Declares an option record with no fields, so it carries no data.
/// </summary>
public class SvOptionData
{
};
