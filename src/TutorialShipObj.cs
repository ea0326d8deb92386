/*
 * Plays the drama at DramaFilePath with no scripted steps. Commands only reach
 * TutorialCommandWarning, and the command check always reports done.
 */
using UnityEngine;

/// <summary>
/// 編成画面の説明
/// </summary>
public class TutorialShipObj : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/sim_04"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 8; } }

    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    /// <summary>チュートリアル制御の開始</summary>
    protected override void OnTutorialCommand(string param)
    {
        TutorialCommandWarning(param);
    }

    /// <summary>存在する場合には、チュートリアル制御の終了判定の動作</summary>
    protected override bool IsTutorialCommandDone()
    {
        return true;
    }
}
