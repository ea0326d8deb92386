/*
 * Spawns a floating resource-gain label under the main UI layer and fills it with the resource's
 * icon tag followed by the formatted amount, recoloured when a campaign applies. Each frame it
 * projects a target world object through the main camera and into the UI camera, so the label
 * follows that object on screen. It destroys itself once every child tween has reached its end, or
 * at once if no main camera exists.
 */
using UnityEngine;

/// <summary>
/// 画像リソース獲得アニメ
/// </summary>
public class CollectResourceValueLabel : MonoBehaviour
{
	[SerializeField]
	private UICustomLabel m_value_label = null;

	private UITweener[] m_tweens = null;

	private GameObject m_target_obj = null;

	private void Awake()
	{
		// Tweens are gathered once; if there are none, the loop in Update never returns early and
		// the label is destroyed on its first frame.
		m_tweens = transform.GetComponentsInChildren<UITweener>();
	}

	public static void Create(RESOURCE_TYPE type, int value, GameObject target, Vector3 offset, bool is_campaign)
	{
		GameObject prefab = (ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/resource_get.prefab")) as GameObject;
		GameObject obj = (Instantiate(prefab)) as GameObject;

		Transform layer = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		obj.transform.parent = layer;
		obj.transform.localScale = Vector3.one;

		CollectResourceValueLabel comp = obj.GetComponent<CollectResourceValueLabel>();
		comp.Setup(type, value, target, offset, is_campaign);
	}

	public void Setup(RESOURCE_TYPE type, int value, GameObject target, Vector3 offest, bool is_campaign)
	{
		string tag_str = IconTagDef.Get_24(type);
		string value_str = SimFunc.GetResourcesStr(value);

		if(is_campaign == true) {
			ColorCode.ApplyColor_String(ref value_str, ColorType.CampaignNo);
		}

		m_value_label.SetTagText(tag_str + value_str);

		m_target_obj = target;
		MovePos();
	}

	private void Update()
	{
		MovePos();

		foreach (UITweener tween in m_tweens)
		{
			// Any tween still below its end factor keeps the label alive for another frame.
			if (tween.tweenFactor < 1.0f) return;
		}
		GameObject.Destroy(gameObject);
	}

	private void MovePos()
	{
		if (Camera.main == null)
		{
			// カメラが壊れてるのでここで終了
			GameObject.Destroy(gameObject);
			return;
		}

		// ターゲットのワールド座標を受け取り自分の座標にセットすると追従できる
		if (m_target_obj != null)
		{
			Vector3 world_pos = Camera.main.WorldToScreenPoint(m_target_obj.transform.position);
			// A non-zero depth is given before converting into UI space, and z is then reset to 0
			// so the label stays on the UI plane.
			world_pos.z = 1.0f;

			Vector3 gui_pos = UIManager.MainCamera.ScreenToWorldPoint(world_pos);
			gui_pos.z = 0.0f;

			transform.position = gui_pos;
		}
	}
}
