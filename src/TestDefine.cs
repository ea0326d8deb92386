/// <summary>
/// テスト用の切り替え。製品では TEST_MODE は false のまま
/// </summary>
public static class TestDefine
{
	/// <summary>
	/// テストデータの差し替え。引数はマスタのキー(id、型、2つ目のid/レベル)で、返り値がそのデータになる
	/// </summary>
	public delegate object TestCallback(params object[] args);

	public static bool TEST_MODE = false;

	// TEST_MODE 中、マスタ参照をこれに答えさせる
	public static TestCallback TEST_CALLBACK = null;

	// テスト中に止めるべき箇所を通った
	public static bool TEST_BREAK_FLAG = false;

	// 確認テストの実行中は true
	public static bool TEST_BREAK_INVALID = false;
}
