/*
 * Scrolls a single-line label leftward across the screen in a loop. Awake measures the screen
 * width in UIRoot units and keeps the component disabled until SetText starts it.
 */
using UnityEngine;

public class UIMarqee : MonoBehaviour {
	[SerializeField] private UILabel m_label;
	[SerializeField] private Camera uiCamera;
	private UIRoot uiRoot;
	public float moveAmountPerSec = 100.0f;
	[SerializeField] private float extraMove = 100.0f;	//初期化地点から一旦離れないと

	private float moveWidth;
	private float moved;	//移動量
	private float moveDest;	//目標値


	private void Awake(){
		m_label.text = string.Empty;
		m_label.cachedTransform.localPosition = Vector3.zero;
		m_label.pivot = UIWidget.Pivot.Left;
		m_label.overflowMethod = UILabel.Overflow.ResizeFreely;

		uiRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
		if(uiCamera == null){
			uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
		}
		moveWidth = CalcScreenWidth(Screen.width);
		enabled = false;
	}

	private float CalcScreenWidth(float width){
		// Converts pixels to UI units: activeHeight 640 on a 1280x720 screen gives 640 / 720 *
		// 1280 ≈ 1137.8.
		width = uiRoot.activeHeight / (float)Screen.height * width;
		return width;
	}


	public void SetText(string text){
		text = text.Replace('\n', ' ').Replace('\r', ' ');
		m_label.text = text;
		m_label.MakePixelPerfect();
		m_label.cachedTransform.localPosition = Vector3.zero;
		// The label travels the screen width plus its own width plus extraMove before snapping
		// back. A 300-wide label travels about 1537.8 units, which takes roughly 15.4 s at 100 per
		// second.
		moveDest = moveWidth + m_label.width + extraMove;
		moved = 0;
		enabled = true;
	}

	private void Update(){
		if(moveDest <= moved){
			m_label.cachedTransform.localPosition = Vector3.zero;
			moved = 0;
		}else{
			moved += Time.deltaTime * moveAmountPerSec;
			m_label.cachedTransform.localPosition = moved * Vector3.left;
		}
	}
}
