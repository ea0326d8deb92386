/*
 * Tutorial step that waits for the gacha performance to finish. It polls each frame until
 * HeroInfoWindow.Instance exists, then focuses that window's close button. A tap there forwards
 * OnClick and removes the focus and arrow. The step ends only when the gacha tutorial's
 * eventDirectionEnd fires.
 */
using UnityEngine;


/// <summary>
/// ガチャ演出が終了するのを待つためのチュートリアル
/// </summary>
public class TutorialSim1_Gacha_WaitDirection : TutorialSimBase
{
	GachaMain	gacha_main;

	public TutorialSim1_Gacha_WaitDirection()
	{
		// ガチャシーンを取得
		var scene = SceneManager.GetSceneObject("gacha");
		gacha_main = (GachaMain)scene.GetComponent<SceneObject>();

		gacha_main.m_ui_main.m_gacha_tutorial.eventDirectionEnd	+= eventHeroInfoClosed;

		m_proc.Func = WaitHeroInfo;
	}

	// ヒーロー情報が出てくるのを待つ
	void WaitHeroInfo()
	{
		if(HeroInfoWindow.Instance == null)
		{
			return;
		}

		m_focus = FocusCircle.Create();
		m_arrow = PointingArrow.Create();
		// 現在出ているヒーロー情報に、フォーカスと矢印をつける
		var go = HeroInfoWindow.Instance.m_full_window.m_close_button.gameObject;
		m_focus.SetTarget(go, 180, 180, Vector3.zero, (obj)=>
		{
			obj.SendMessage("OnClick");
			this.DestroyFocusArrow();
		});

		m_arrow.SetTarget(go.GetComponentInChildren<UIWidget>(), UIAnchor.Side.Bottom, Vector3.up * -20f);

		m_proc.Func = null;

	}

	// ヒーロー情報が閉じたぞ
	void eventHeroInfoClosed()
	{
		m_done	= true;
	}
}
