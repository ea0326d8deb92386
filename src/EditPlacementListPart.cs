/// <summary>
/// 配置リスト部品.
/// </summary>

using UnityEngine;

/// <summary>
/// Adds nothing to the base class; Init only runs the base reset.
/// </summary>
public class EditPlacementListPart : EditListPartBase
{
    public override void Init()
    {
        base.Init();
    }
}
