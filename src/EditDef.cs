//-----------------------------------------------------------------------------
//戦略シミュレーターで使う定数
//-----------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Limits of ten placements and ten victory conditions.
/// </summary>
public class EditDef
{
    public const int MAX_PLACEMENT_COUNT = 10;
    public const int MAX_VICTORY_COND_COUNT = 10;
}
