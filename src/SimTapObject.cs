using UnityEngine;

/// <summary>
/// Base for anything in the sim scene that reacts to taps; type and index are set by Load.
/// </summary>
public abstract class SimTapObject : MonoBehaviour {
	public TAP_OBJ_TYPE		m_obj_type;
	public int				m_index;

	// サブクラスにメッセージを渡す必要がないときはオーバーライドしなくても問題ないので,
	// abstractに「しない」
	virtual public void OnIconTapEvent() { }

	// 共通して必要な初期化処理を書いておく.
	// サブクラスでオーバーライドしてもOK
	// サブクラスでのオーバーライド内、最初で load の呼び出しを行う.
	virtual public void Load( TAP_OBJ_TYPE obj_type, int idx ) {
		m_obj_type	= obj_type;
		m_index		= idx;
	}

	// サブクラスには自身の OnTapEvent タイミングをコールしてもらう必要があるので、
	// abstact とする.
	abstract public void OnTapEvent();

	abstract public void Cancel();

	// Sim 配置可能なら true
	// Tap した先の配置に使いたいとします。
	// 配置する時は問題なくても、Tap する先も配置できるかと言うと、もちろんそうとは限りません。
	// 例：食堂の上は、一部しか配置できないとか.
	abstract public bool IsSetOK();
}
