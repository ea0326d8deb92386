/*
 * Scales a letterbox overlay on screens narrower than the target aspect and fades it in or out.
 * Awake adds the fader widget, computes both aspects and sets plate visibility. Start then picks
 * the scale, and the fade coroutine steps the fader alpha frame by frame.
 */
using System.Collections;

using UnityEngine;

public class UILetterBox : MonoBehaviour {
	[SerializeField] private bool m_visible_on_awake;
	//黒背景
	[SerializeField] private UIWidget[] black_plate;
	//深度確保用
	private UIWidget m_fader;
	private UIRoot m_root;
	private float m_aspect;
	private float m_aspect_screen;
	//スケーリングの基準になる高さ
	[SerializeField] private int m_target_manual_height = 640;
	//アスペクト比
	[SerializeField] private Vector2 m_size_ratio = new Vector2(16f, 9f);
	public float Scaling{
		get;
		private set;
	}

	private void Awake(){
		m_fader = gameObject.AddComponent<UIWidget>();
		Scaling = 1.0f;
		m_aspect = m_size_ratio.x / m_size_ratio.y;
		//シーネマワイドレターボックスはその名の通り横長を前提にしてるのでアスペクト比が1未満ってことはない
		m_aspect_screen = (float)Screen.width/(float)Screen.height;
		SetVisible(m_visible_on_awake);
	}

	private void Start(){
		m_root = NGUITools.FindInParents<UIRoot>(this.gameObject);
		Vector2 vector_screen = new Vector2(Screen.width, Screen.height);
		vector_screen.Normalize();

		//スクリーンのアスペクト比から、画面幅に必要な画面高さを逆算し、そこから画面幅のスケーリングを計算する
		float manual_height = m_root.manualHeight / vector_screen.y * vector_screen.x;
		//manual_widthと同じ
		float manual_height_ = m_target_manual_height / m_size_ratio.y * m_size_ratio.x;

		//スクリーンアスペクト比が基準アスペクト比より小さい場合、のみ拡大縮小を行う
		if(m_aspect_screen < m_aspect){
			// manual_height equals the root's manualHeight times the screen's width over height,
			// and the reference width is 640 / 9 * 16 ≈ 1137.8. On a 4:3 screen with manualHeight
			// 640, that gives 853.3 / 1137.8 = 0.75.
			Scaling = manual_height / manual_height_;
			transform.localScale = Vector3.one * Scaling;
		}
	}

	//レターボックスの黒背景を可視化する
	public void SetVisible(bool sw){
		foreach(UIWidget widget in black_plate){
			widget.gameObject.SetActive(sw);
		}
	}

	//s秒で出る
	public void FadeIn(float sec){		
		m_fader.alpha = 0;
		float difference = 1f - m_fader.alpha;
		// The per-frame step is estimated from this frame's deltaTime: 0.5 s at 1/60 s per frame
		// gives 30 frames, so alpha rises by 1/30 per frame.
		float dframes = sec / Time.deltaTime;
		float alpha_per_frame = difference / dframes;
		SetVisible(true);
		StartCoroutine(Fading(alpha_per_frame));
	}
	//s秒で消えていく
	public void FadeOut(float sec){
		float difference = 0f - m_fader.alpha;
		float dframes = sec / Time.deltaTime;
		float alpha_per_frame = difference / dframes;
		if(gameObject.activeSelf){
			StartCoroutine(Fading(alpha_per_frame));
		}
	}
	
	//マイフレームαを足し続ける
	IEnumerator Fading(float add_alpha){
		// The loop stops once alpha leaves the 0 to 1 range, then clamps the overshoot; ending at
		// 0 hides the black plates.
		while(0f <= m_fader.alpha && m_fader.alpha <= 1f){
			m_fader.alpha += add_alpha;
			yield return null;
		}
		m_fader.alpha = Mathf.Clamp(m_fader.alpha, 0f, 1f);
		if(m_fader.alpha == 0){
			SetVisible(false);
		}
	}
}
