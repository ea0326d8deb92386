/// <summary>
/// 週替わりクエストチュートリアル
/// </summary>
public class TutorialWeeklyQuest : TutorialPhaseSequenceBase
{
	/// <summary>
	/// ドラマパス
	/// </summary> 
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_24"; }
	}

	/// <summary>
	/// フェーズ番号を取得
	/// </summary>
	public override int PhaseNumber
	{
		get { return 39; }
	}

	/// <summary>
	/// チュートリアル種別を取得
	/// </summary>
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	/// <summary>
	/// ドラマファイル読み込み完了
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	/// <summary>
	/// コマンド実行
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
	}

	/// <summary>
	/// チュートリアル命令終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		// Always done, so the drama never waits on a command.
		return true;
	}
}
