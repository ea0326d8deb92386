using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 親オブジェクトで使われているアニメーションスピードを無視する
/// 親オブジェクトからアニメーションを取得して
/// 再生スピードを親オブジェクトに関係なく通常通り動かす
/// コードで倍速をしても効かないので、注意すべし
/// </summary>
public class AnimationTimeScale : MonoBehaviour
{
	public List<Animation> m_anim_list;

	bool m_flag;

	public void SetFlag(bool flag)
	{
		m_flag = flag;
	}

	/// <summary>
	/// 初期化時にリストを作成する必要が
	/// 出てきてしまった時に再度リストを作成する
	/// </summary>
	public void CalcAnimationList()
	{
		// Rebuilds from all child Animations including inactive ones; Start creates the list when
		// none is assigned, so call this after Start.
		m_anim_list.Clear ();
		m_anim_list.AddRange (this.gameObject.GetComponentsInChildren<Animation> (true));
	}

	private void Awake()
	{
	}

	void Start ()
	{
		// Listを初期化
		if (m_anim_list == null)
			m_anim_list = new List<Animation>();
	}

	void Update ()
	{
		if (m_flag == false)
			return;

		// 独立して動くアニメーションのスピードを初期化
		foreach (Animation anim_state in m_anim_list) {
			// アニメーションが無い場合は無視
			if (null == anim_state) {
				continue;
			}

			foreach (AnimationState state in anim_state) {
				if (anim_state.IsPlaying (state.name)) {
					// Time is advanced by a fixed frame step here rather than by scaled delta
					// time, so speeding up the parent has no effect.
					state.time += BtlFunc.GetFrameTimeConst() * state.speed;

					// 停止状態のまま終了してしまった場合を検知する
					bool is_over = false;
					// Forward clips end past length; reversed ones end at or below zero.
					if (state.speed > 0) {
						if (state.time > state.length) {
							is_over = true;
						}
					}
					else {
						if (state.time <= 0.0f) {
							is_over = true;
						}
					}
					// [34794] Loop を指定しているか＋停止していない場合は無視
					if (is_over == true && (state.wrapMode != WrapMode.Loop )) {
						anim_state.Stop(state.name);
						state.time = 0.0f;
					}
				}
			}
		}
	}
}
