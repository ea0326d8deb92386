/// <summary>
/// Premium tab page that only reports GachaTabDef.Premium and inherits all list handling.
/// </summary>
public class GachaPage_Premium : GachaPageBase
{
    public override GachaTabDef Tab
    {
        get { return GachaTabDef.Premium; }
    }
}
