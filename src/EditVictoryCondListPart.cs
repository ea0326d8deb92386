using UnityEngine;

/// <summary>
/// 勝利条件UIリスト部品.
/// </summary>
public class EditVictoryCondListPart : EditListPartBase
{
    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Init()
    {
        // This only runs the base reset; there are no fields of its own to clear.
        base.Init();
    }
}
