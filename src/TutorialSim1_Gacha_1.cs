/*
 * Tutorial step in the gacha scene that points at the tutorial gacha button and ends when that
 * button's onClick fires. Taps on the focus circle are forwarded by sending the button OnClick, so
 * eventDoGacha, the real handler, removes the focus and sets m_done.
 */
using UnityEngine;

/// <summary>
/// ガチャをするヤツ
/// </summary>
public class TutorialSim1_Gacha_1 : TutorialSimBase
{
	GachaMain gacha_main;

	public TutorialSim1_Gacha_1()
	{
		// ガチャシーンを取得
		var scene = SceneManager.GetSceneObject("gacha");
		gacha_main = (GachaMain)scene.GetComponent<SceneObject>();


		// フォーカスと矢印
		gacha_main.m_ui_main.m_gacha_tutorial.m_gacha_button.onClick += this.eventDoGacha;
		var obj = gacha_main.m_ui_main.m_gacha_tutorial.m_gacha_button.gameObject;
		m_focus = FocusCircle.Create();
		m_focus.SetTarget(obj, 640, 200, Vector3.zero, OnButtonClick);

		m_arrow = PointingArrow.Create();
		m_arrow.SetTarget(obj.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, -Vector3.up * 10f);
	}

	void OnButtonClick(GameObject go)
	{
		// ボタンはつつく
		go.SendMessage("OnClick");
	}

	void eventDoGacha(GameObject go)
	{
		// 矢印とか消す
		this.DestroyFocusArrow();

		// 終わり
		m_done	= true;
	}
}
