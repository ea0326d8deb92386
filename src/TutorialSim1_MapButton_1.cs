/*
 * Tutorial step that, on its first update, focuses the map button with an area 2.5 times its
 * collider and puts an arrow above it. Tapping the button removes both and ends the step.
 */
using UnityEngine;

/// <summary>
/// 戦場ボタンにフォーカスを合わせて、君しかいないよっていうやつ
/// </summary>
public class TutorialSim1_MapButton_1 : TutorialSimBase
{

	public TutorialSim1_MapButton_1()
	{
		m_sim_main = SimMain.GetSimMain();

		this.CreateFocusArrow();
		m_proc.Func = TapMap;
	}

	void TapMap()
	{
		var obj = m_sim_main.GetSimUI.m_sim_main_ui.MapButton;
		var coll = obj.GetComponent<BoxCollider>();

		System.Action<GameObject> event_fine = (obj2) =>
		{
			this.DestroyFocusArrow();

			m_done = true;

			return;
		};

		m_focus.SetTarget(obj, (int)(coll.size.x * 2.5f), (int)(coll.size.y * 2.5f), Vector3.zero, event_fine);
		m_arrow.SetTarget(obj, Vector3.up * coll.size.y);

		m_proc.Func = null;
	}
}
