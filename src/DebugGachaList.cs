/*
 * Fills a grid with one button per gacha pack and reports the clicked pack's id to a callback. The
 * id travels as the button GameObject's name and is parsed back on click, so SetCallback must be
 * called before any click.
 */
using UnityEngine;

public class DebugGachaList : MonoBehaviour
{

	private SvGachaPack[] gachas;
	public GameObject gacha_btn_prefab;
	public UIGrid m_grid;

	private class DbgGachaButton
	{
		public SvGachaPack gacha;
		public UILabel label;
		public UIEventListener listner;

		public void Set(GameObject go, SvGachaPack gacha)
		{
			label = go.GetComponentInChildren<UILabel>();
			label.text += "\nガチャID:"+gacha.id.ToString()+"\nCp:"+gacha.state_1.point.ToString();
			listner = go.GetComponentInChildren<UIEventListener>();
			// OnClicked_Btn reads this name back with int.Parse, so it must stay the bare numeric
			// id.
			go.name = gacha.id.ToString();

			this.gacha = gacha;
		}
	}

	private DbgGachaButton[] m_btns;

	public void SetItems(SvGachaPack[] gachas)
	{
		m_btns = new DbgGachaButton[gachas.Length];
		// m_btns is sized even when no prefab is set, in which case its entries stay null.
		if (gacha_btn_prefab != null)
		{
			for (int i = 0; i < gachas.Length; i++)
			{
				GameObject btn = Instantiate(gacha_btn_prefab) as GameObject;

				m_btns[i] = new DbgGachaButton();
				m_btns[i].Set(btn, gachas[i]);

				m_btns[i].listner.onClick = OnClicked_Btn;
				m_grid.AddChild(btn.transform);
				btn.transform.localScale = Vector3.one;
			}
		}
	}

	System.Action<int> eventDoGacha;

	public void SetCallback(System.Action<int> callback)
	{
		eventDoGacha = callback;
	}

	void OnClicked_Btn(GameObject go)
	{

		int gacha_id = int.Parse(go.name);
		eventDoGacha.Invoke (gacha_id);
	}
}
