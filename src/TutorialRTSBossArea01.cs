/*
 * Plays the drama at DramaFilePath with no scripted steps: any command it sends is only passed to
 * TutorialCommandWarning, and the command check reports done at once.
 */
using UnityEngine;

public class TutorialRTSBossArea01 : TutorialPhaseSequenceBase
{
    protected override string DramaFilePath { get { return "Tutorial/ingame/rts_09"; } }

    /// <summary>チュートリアル全体におけるフェイズ番号</summary>
    public override int PhaseNumber { get { return 40; } }

    public override TutorialType TutorialType { get { return TutorialType.Ingame; } }

    /// <summary>ある程度の動作をここで定義する</summary>
    protected override void OnDramaLoadDone()
    {
        base.OnDramaLoadDone();

    }

    /// <summary>チュートリアル制御の開始</summary>
    protected override void OnTutorialCommand(string param)
    {
        TutorialCommandWarning(param);
    }

    /// <summary>存在する場合には、チュートリアル制御の終了判定の動作</summary>
    protected override bool IsTutorialCommandDone()
    {
        // Because this returns true at once, nothing here waits for player input.
        return true;
    }
}
