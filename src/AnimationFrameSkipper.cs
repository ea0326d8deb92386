using UnityEngine;
using System.Collections.Generic;

public class AnimationFrameSkipper : MonoBehaviour
{
	AnimationEventContainer m_event_frameSkipFrom;
	AnimationEventContainer m_event_frameSkipTo;
	AnimationEventContainer m_event_frameSkipTo_FromEnd;

	List<AnimationState> m_state = new List<AnimationState> ();

	List<Animation> m_animation = new List<Animation> ();

	Animation m_main_anim;

	AnimationState m_main_anim_state;

	private bool m_is_update;
	private float m_frame_time;

	void Awake ()
	{
		// Main state is tracked only when a default clip exists, for the end-of-clip check in
		// Update.
		if (animation != null && animation.clip != null) {
			m_main_anim = animation;
			m_main_anim_state = m_main_anim [animation.clip.name];
		}
		AddAnimation (animation);
	}

	public void ClearAnimation ()
	{
		m_state.Clear ();
		m_animation.Clear ();
	}

	public void AddAnimation (Animation[] animations)
	{
		foreach (Animation anim in animations) {
			if (m_animation.Contains (anim))
				continue;

			// Unlike the single overload, this does not skip null or clipless entries and does not
			// reset speed, time or culling.
			m_state.Add (anim [anim.clip.name]);
			m_animation.Add (anim);
		}
	}

	public void AddAnimation (Animation anim)
	{
		if (anim == null)
			return;
		if (anim.clip == null)
			return;

		AnimationState state = anim [anim.clip.name];
		state.speed = 1;
		state.time = 0;
		m_state.Add (state);

		// AlwaysAnimate keeps the states advancing while offscreen so the skip timing stays in
		// step.
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
		m_animation.Add (anim);
	}

	public void Play ()
	{
		foreach (Animation a in m_animation)
			a.Play ();
	}

	public const string SKIPTO_FROMEND = "FrameSkipTo_FromEnd";

	void Start ()
	{
		AnimationEventContainer[] aevs = GetComponents<AnimationEventContainer> ();
		foreach (AnimationEventContainer aev in aevs) {
			switch (aev.functionName) {
			case "FrameSkipFrom":
				m_event_frameSkipFrom = aev;

				m_is_update = false;
				break;
			case "FrameSkipTo":
				m_event_frameSkipTo = aev;
				break;
			case SKIPTO_FROMEND:
				// Only the first FromEnd container is used.
				if (m_event_frameSkipTo_FromEnd != null)
					break;
				m_event_frameSkipTo_FromEnd = aev;

				// メインのアニメーションを止めて固定する
				if (null != m_main_anim) {
					// ClampForever holds the last frame so Update can see time reach length and
					// jump back.
					m_main_anim.wrapMode = WrapMode.ClampForever;
				}
				break;
			}
		}
	}

	public void FrameSkipFrom (int tag)
	{
		if (m_event_frameSkipFrom == null || m_event_frameSkipTo == null)
			return;
		if (m_state == null)
			return;

		PlayFrom (tag);
	}

	/// <summary>
	/// アペアアニメのハゲのときは使わない
	/// </summary>
	/// <param name="tag">Tag.</param>
	public void FrameSkipTo (int tag)
	{
		// 使わない
	}

	public void FrameSkipTo_FromEnd (int hoge)
	{
		// 使わない
	}

	public void PlayFrom (int tag)
	{
		float frame = m_event_frameSkipTo.GetEventFrame_Int (tag);
		PlayFrom (frame);
	}

	public void PlayFrom (float time)
	{
		// A time of 0, which is also what a missing tag returns, never triggers a jump.
		if (time > 0) {
			// 予約して、写りたいフレームに切り替える
			m_is_update = true;
			m_frame_time = time;
		}
	}

	void Update ()
	{
		if (m_event_frameSkipTo_FromEnd != null) {
			if (m_main_anim_state != null && m_main_anim_state.length <= m_main_anim_state.time) {
				PlayFrom (m_event_frameSkipTo_FromEnd.GetEventFrame_Int (0));
			}
		}
	}
	
	void LateUpdate ()
	{
		// Applied in LateUpdate so the jump overrides what the Animation advanced this frame.
		if (m_is_update) {
			foreach (AnimationState state in m_state) {
				state.time = m_frame_time;
			}
			m_is_update = false;
		}
	}
}
