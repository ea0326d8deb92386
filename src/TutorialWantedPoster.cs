/// <summary>
/// 手配書チュートリアル
/// </summary>
public class TutorialWantedPoster : TutorialPhaseSequenceBase
{
	/// <summary>
	/// ドラマパス
	/// </summary>
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/rts_03"; }
	}

	/// <summary>
	/// フェーズ番号を取得
	/// </summary>
	public override int PhaseNumber
	{
		get { return 3; }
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
		// Any command here is unexpected and only logged; IsTutorialCommandDone always returns
		// true.
		TutorialCommandWarning(param);
	}

	/// <summary>
	/// チュートリアル命令終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}
