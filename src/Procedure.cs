/*
 * Holds one current phase delegate that its owner runs through Execute, usually once per frame;
 * assigning Func swaps the phase, and the owner's next Execute call runs it.
 */
using System;

// 汎用的なフェーズ制御用クラス
public class Procedure {

	private Action m_Func;

	private bool m_Verbose;

	public Procedure()
	{
		m_Func = null;
	}

	public Procedure(Action f)
	{
		m_Func = f;
	}

	/**
	 * フェーズを変更するのみで、次フレームまで動作しない
	 */
	public Action Func {
		set{ VerbosePrint(value); m_Func = value; }
		get{ return m_Func; }
	}

	/**
	 * フェーズを変更し、すぐに実行する
	 */
	public Action FuncExec {
		// Because the new phase runs at once, a phase can hand over with FuncExec and let the next
		// phase start in the same frame.
		set{ VerbosePrint(value); m_Func = value; Execute(); }
	}

	/** メッセージ(動作状態)を出力させる */
	public bool Verbose {
		get{ return m_Verbose; }
		set{ m_Verbose = value; }
	}

	~Procedure()
	{
		m_Func = null;
	}

	/**
	 * 現在のフェーズを実行する
	 */
	public void Execute()
	{
		if(m_Func != null)
			m_Func();
	}

	private void VerbosePrint(Delegate func)
	{
		if(Verbose){
		}
	}
}
