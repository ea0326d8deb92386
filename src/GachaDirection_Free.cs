/*
 * Drives the free gacha box animation on a dialog panel. Begin plays the opening clip, builds one
 * icon per item and places each on a numbered node of the box variant for that item count. Update
 * then steps m_proc until the clip ends and the box becomes tappable. Tapping plays the second
 * clip and shows the item nodes. The OK button appears once the last node's one-shot tweens
 * finish, and OK plays a closing tween that ends in Destroy, which unlocks the back key and raises
 * eventDirectionEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaDirection_Free : MonoBehaviour
{
	[SerializeField] Transform m_root;
	[SerializeField] Transform m_animation_set;
	[SerializeField] BoxCollider m_tap_collider;
	[SerializeField] Animation m_anim;
	[SerializeField] UIEventListener m_open_tap;
	[SerializeField] UIEventListener m_ok_btn;

	Transform m_animation_x;
	List<IconBase> m_icons;
	SortedList<int, Transform> m_item_nodes;
	List<Transform> m_box_effect;

	/// <summary>
	/// Its Func is the step Update runs each frame; Begin sets it to WaitForAnimEnd_1, which clears
	/// it.
	/// </summary>
	Procedure m_proc = new Procedure();

	public event System.Action eventDirectionEnd;

	void Awake()
	{
		m_open_tap.onClick = OnClick_Box;
		m_ok_btn.onClick = OnClick_Ok;

		// Kept hidden until Begin shows it.
		m_root.gameObject.SetActive(false);
	}

	void Update()
	{
		m_proc.Execute();
	}

	public void Begin(SvItemData[] items)
	{
		StaticManager.LockBackKey();
		m_root.gameObject.SetActive(true);

		// 開始アニメーション.
		m_anim.clip = m_anim.GetClip("NormalGacha1");
		m_anim.Play();
		SeManager.PlaySE("BTL_42");

		m_proc.Func = WaitForAnimEnd_1;
		// The box cannot be tapped until WaitForAnimEnd_1 sees the opening clip stop.
		m_tap_collider.enabled = false;

		FindItemNodes(items.Length);

		CreateIcons(items);

		AssignIcon2Node();
	}

	void CreateIcons(SvItemData[] items)
	{
		m_icons = new List<IconBase>(items.Length);

		foreach (SvItemData item in items)
		{
			if (item.category == (int)ItemCategoryTypeDef.Crew)
			{
				// Crew icons are built from fixed values of 1, not from the item's id.
				CrewIcon crew_icon = CrewIcon.Create();

				SvUserCrewData svd = new SvUserCrewData();
				svd.visual_id = 1;
				svd.rarity = 1;
				svd.level = 1;
				svd.crew_id = 1;

				crew_icon.SetCrew(svd, false);
				crew_icon.transform.parent = m_animation_set;
				crew_icon.Extend_TouchInfoFrame();
				m_icons.Add(crew_icon);
			}
			else if (item.category == (int)ItemCategoryTypeDef.Hero)
			{
				HeroIcon hero_icon = HeroIcon.Create();

				// Hero icons use the item id with level 1 and that hero's initial rarity, slot
				// count and awakened state.
				SvUserHeroData svd = HeroUtil.Convert2UserData
				(
					item.id,
					1,
					HeroUtil.GetInitRarity(item.id),
					0,
					HeroUtil.GetInitSlotNum(item.id),
					HeroUtil.IsAwoken(item.id)
				);

				hero_icon.SetHero(svd, HeroUtil.IsAwoken(item.id), false);
				hero_icon.transform.parent = m_animation_set;
				hero_icon.Extend_TouchInfoFrame();
				m_icons.Add(hero_icon);
			}
			else
			{
				ItemIcon item_icon = IconBase.Create<ItemIcon>(IconType.Item);
				item_icon.SetItem(item);
				item_icon.SetButtonStyle(false);

				item_icon.transform.parent = m_animation_set;
				item_icon.Extend_TouchInfoFrame();
				m_icons.Add(item_icon);
			}
		}
	}

	/// <summary>
	/// The box variant is chosen by position: with 3 items, it is child index 2 of m_animation_set.
	/// Its numbered children become item slots, and the non-numbered children of its first
	/// non-numbered child are kept as m_box_effect.
	/// </summary>
	void FindItemNodes(int count)
	{
		// box
		m_animation_x = m_animation_set.GetChild(count - 1);

		// item
		List<Transform> box_effect;
		m_item_nodes = GetDigitalNameTransform(m_animation_x, out box_effect);

		// effect
		GetDigitalNameTransform(box_effect[0], out m_box_effect);
	}

	void AssignIcon2Node()
	{
		// Icon i goes to the node keyed i + 1, so nodes must be named 1 to N and there must be at
		// least as many icons as nodes. For example, nodes 1, 2 and 3 take icons 0, 1 and 2.
		for (int i = 0; i < m_item_nodes.Count; i++)
		{
			m_icons[i].transform.parent = m_item_nodes[i + 1];
			m_icons[i].transform.localPosition = Vector3.zero;
			m_icons[i].transform.localScale = Vector3.one;
		}
	}

	SortedList<int, Transform> GetDigitalNameTransform(Transform node, out List<Transform> others)
	{

		List<Transform> others_in = new List<Transform>();

		SortedList<int, Transform> nodes = new SortedList<int, Transform>();
		foreach (Transform child in node)
		{
			int i = -1;
			// Names that parse as integers become keys, so a repeated number makes SortedList.Add
			// throw.
			if (int.TryParse(child.name, out i))
			{
				nodes.Add(i, child);
			}
			else
			{
				others_in.Add(child);
			}
		}

		others = others_in;

		return nodes;
	}

	void WaitForAnimEnd_1()
	{
		if (m_anim.isPlaying)
			return;

		m_tap_collider.enabled = true;
		m_proc.Func = null;
	}

	int last_tween_num = 0;
	int finished_tween_num = 0;

	void PlayEffects()
	{
		m_animation_x.gameObject.SetActive(true);

		// The lookup is by key, so with nodes 1 to 3 this is node 3, the last slot.
		Transform last = m_item_nodes[m_item_nodes.Count];

		UITweener[] cache_tweens = last.gameObject.GetComponents<UITweener>();
		foreach (var t in cache_tweens)
		{
			// Only Once-style tweens on that node are counted and hooked to
			// CountupLastEffectTweenFinish.
			if (t.style == UITweener.Style.Once)
			{
				++last_tween_num;
				t.SetOnFinished(new EventDelegate(CountupLastEffectTweenFinish));
			}
		}
	}

	void CountupLastEffectTweenFinish()
	{
		++finished_tween_num;
		// OK appears when every counted tween has reported; for example, with two tweens it
		// appears on the second call.
		if (finished_tween_num == last_tween_num)
		{
			m_ok_btn.gameObject.SetActive(true);
		}
	}

	void OnClick_Box(GameObject go)
	{
		m_anim.clip = m_anim.GetClip("NormalGacha2");
		m_anim.Play();

		m_tap_collider.enabled = false;

		PlayEffects();
	}

	void OnClick_Ok(GameObject go)
	{
		// Cleared first so further taps during the closing tween do nothing.
		m_ok_btn.onClick = null;
		UIPlayTween pt = GetComponent<UIPlayTween>();
		// Destroy runs when the closing tween finishes.
		pt.onFinished.Add(new EventDelegate(this.Destroy));
		pt.Play(true);

		SeManager.PlaySelect();
	}

	public static GachaDirection_Free Create()
	{
		GameObject go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Gacha/normal_gacha.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		return go.GetComponent<GachaDirection_Free>();
	}

	public void Destroy()
	{
		// Pairs with the lock taken in Begin.
		StaticManager.UnlockBackKey();

		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}

		UIManager.DestroyUIObject(this.gameObject);
	}
}
