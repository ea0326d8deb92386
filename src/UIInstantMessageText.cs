/*
 * Times one message row. SetText starts a real-time countdown, and Update starts vanishing once it
 * expires. Vanishing runs the alpha tween, then eventAlphaDone, then the scale tween, then
 * eventVanished.
 */
using UnityEngine;

public class UIInstantMessageText : MonoBehaviour {
	public UILabel m_label;

	[SerializeField] private TweenAlpha m_tw_alpha;
	[SerializeField] private TweenScale	m_tw_scale;

	private float visible_sec;

	private float visible_start_time;



	public System.Action<UIInstantMessageText> eventAlphaDone;
	public System.Action<UIInstantMessageText> eventVanished;

	private void Awake(){
		m_tw_scale.updateTable = true;

		m_tw_alpha.enabled = false;
		m_tw_scale.enabled = false;
		//最初は更新しない
		enabled = false;
	}

	private void Update(){
		// Uses real time since startup, so the countdown keeps running when Time.timeScale is
		// zero.
		float visible_sec_now = Time.realtimeSinceStartup - visible_start_time;
		if(visible_sec <= visible_sec_now){
			StartVanishing();
		}
	}

	public void SetText(string message, float duration){
		m_label.text = message;
		visible_sec = duration;
		visible_start_time = Time.realtimeSinceStartup;

		enabled = true;
	}

	public void StartVanishing(){
		// The enabled flag also acts as a once-only guard, so a later call from Update or from the
		// owning set does nothing.
		if(enabled){
			enabled = false;
			TweenAlpha.Begin(m_tw_alpha.gameObject, m_tw_alpha.duration, m_tw_alpha.to);
			m_tw_alpha.SetOnFinished(OnAlphaFinished);
		}
	}

	// 文字を消しきったとき
	private void OnAlphaFinished(){
		if(eventAlphaDone != null){
			eventAlphaDone(this);
		}
		TweenScale.Begin(m_tw_scale.gameObject, m_tw_scale.duration, m_tw_scale.to);
		m_tw_scale.SetOnFinished(OnVanished);
	}

	// ぺしゃんこになって消えたとき
	private void OnVanished(){
		if(eventVanished != null){
			eventVanished(this);
		}
	}
}
