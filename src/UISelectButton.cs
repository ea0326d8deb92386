/*
 * Implements selectable buttons grouped by an arbitrary group object, all registered in one static
 * list. Setting IsSelected plays the Select or Deselect clip, sets the other buttons of the same
 * group to unselected, and raises the static eventSelectionChanged only on selection. Awake adds a
 * collider if missing, registers the clips with layers from s_animLayer, and applies the initial
 * state. OnDestroy unregisters the button and clears the event when the last button is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

/// <summary>
/// 選択切り替えボタン
/// </summary>
public class UISelectButton : MonoBehaviour
{
	public enum AnimType
	{
		Tap,		// タップ
		Select,		// 非活性→活性
		Deselect,	// 活性→非活性
		Blink,		// 動的
	}

	[System.Serializable]
	public class AnimClipDef
	{
		public AnimType type;
		public AnimationClip clip;
	}

	/// <summary>
	/// Groups are compared with Equals; a null group never deselects others and is never found by
	/// GetSelectButton.
	/// </summary>
	public object				group;			// グループ
	public AnimClipDef[]		animStates;
	public UIWidget				sprite;
	public UISprite				sprActive;
	public UISprite				sprDeactive;
	public Animation			anim;
	public bool					selectedOnAwake;

	//=========================================================================================
	//s_animLayerに記載されていないアニメーションを追加するとBlinkアニメーションが停止する問題に対し
	//1つの解決策。Addした順が後ろのものほどweight=1.0となり再生中のアニメーションのうちweight=1.0のものだけ表示されていた
	//weightのデフォルト値は0。0以上でAnimationは再生される。
	private static Dictionary<AnimType, int> s_animLayer =
	new Dictionary<AnimType, int>()
	{
		{ AnimType.Blink,		2 },
		{ AnimType.Tap,			0 },
		{ AnimType.Select,		0 },
		{ AnimType.Deselect,	0 },
	};
	//=========================================================================================

	protected bool	isSelected;
	public bool isActive = true;

	static private List<UISelectButton> s_list = new List<UISelectButton>();
	public static event System.Action<UISelectButton> eventSelectionChanged;

	public bool IsSelected
	{
		get  { return isSelected; }
		set
		{
			if(isSelected != value)
			{
				PlaySelectedAnimation(value);
				// Runs before isSelected is assigned, so when another group member is deselected
				// and calls back into ApplySelectionByGroup, the same false assignment on this
				// button changes nothing.
				ApplySelectionByGroup(this);

				isSelected = value;
				if(eventSelectionChanged != null && value)
				{
					eventSelectionChanged(this);
				}
			}
		}
	}

	public bool IsActive
	{
		get { return isActive; }
		set
		{
			SetActive(value);
			isActive = value;
		}
	}

	protected virtual void Awake()
	{
		if(collider == null)
		{
			NGUITools.AddWidgetCollider(gameObject);
		}

		// Goes through the setter so the active and inactive sprites match the serialized value.
		IsActive = isActive;

		if(anim == null)
		{
			anim = gameObject.GetComponent<Animation>();
		}

		if(anim != null && animStates != null)
		{
			foreach(var state in animStates)
			{
				if(state != null)
				{
					var name = state.type.ToString();
					anim.AddClip(state.clip, name);
					// Blink sits on layer 2, above the others on layer 0; the table lists every
					// AnimType, so this lookup always finds a layer.
					anim[name].layer = s_animLayer[state.type];
				}
			}
		}

		// Applied before this button joins s_list, so the group pass does not see it.
		IsSelected = selectedOnAwake;
		s_list.Add(this);
	}

	protected virtual void OnDestroy()
	{
		s_list.Remove(this);
		if(s_list.Count == 0)
		{
			eventSelectionChanged = null;
		}
	}

	protected virtual void SetActive(bool sw)
	{
		if(sprActive != null)
		{
			sprActive.enabled = sw;
		}
		if(sprDeactive != null)
		{
			sprDeactive.enabled = !sw;
		}
	}

	protected virtual void PlaySelectedAnimation(bool isSelected)
	{
		if(anim == null)
		{
			return;
		}

		if(isSelected)
		{
			PlayAnimation(AnimType.Select.ToString());

			// Resume by animation event when select animation is done
			if(anim.GetClip(AnimType.Blink.ToString()))
			{
				// Blink is queued behind Select with a 0.01 second fade, and its weight is set to
				// 1 so it shows.
				anim.CrossFadeQueued(AnimType.Blink.ToString(), .01f);
				anim[AnimType.Blink.ToString()].weight = 1;
			}
		}
		else
		{
			if(anim.GetClip(AnimType.Blink.ToString()))
			{
				anim.Stop(AnimType.Blink.ToString());
			}
			PlayAnimation(AnimType.Deselect.ToString());
		}
	}

	private System.Collections.IEnumerator PlayQueued(string animWaitFor, string animQueue)
	{
		// Waits frame by frame until animWaitFor stops, then plays animQueue.
		while(anim.IsPlaying(animWaitFor))
		{
			yield return null;
		}
		anim.Play(animQueue);
	}

	protected virtual void PlayAnimation(string clipName)
	{
		if(anim.GetClip(clipName) != null)
		{
			anim.Play(clipName);
		}
	}

	protected virtual void OnClick()
	{
		if(!enabled)
		{
			return;
		}

		// A click only selects; clicking a button that is already selected changes nothing.
		IsSelected = true;
	}

	protected virtual void OnClickNoToggle()
	{
		if(!enabled)
		{
			return;
		}

		if(eventSelectionChanged != null)
		{
			eventSelectionChanged(this);
		}
	}

	protected virtual void OnPress(bool pressed)
	{
		if(!enabled)
		{
			return;
		}

		if(isSelected || !isActive)
		{
			return;
		}

		var clipName = AnimType.Tap.ToString();
		if(anim != null && anim.GetClip(clipName))
		{
			// On release the Tap clip runs backward at ten times speed, quickly undoing the press
			// pose.
			anim[clipName].speed = pressed ? 1 : -10;
			anim.Play(clipName);
		}
	}

	public static UISelectButton GetSelectButton(object group)
	{
		if (group == null) { return null; }

		var selectButton =
			s_list.FirstOrDefault(i => (i.IsSelected) && group.Equals(i.group));

		return selectButton;
	}

	/// <summary>
	/// Only select same group. Others are discard.
	/// </summary>
	/// <param name="selectedBtn"></param>
	protected static void ApplySelectionByGroup(UISelectButton selectedBtn)
	{
		if(selectedBtn.group == null) { return; }
		var btns = s_list.Where(i => i != null && selectedBtn.group.Equals(i.group));

		foreach(var i in btns)
		{
			if(i == null)
			{
				continue;
			}
			else if(selectedBtn.GetInstanceID() != i.GetInstanceID())
			{
				i.IsSelected = false;
			}
		}
	}
}
