/*
 * Replays every child UITweener from the start each time the object is enabled, and hides the
 * object when a tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComposeLevelUp : MonoBehaviour
{
	void OnEnable()
	{
		List<UITweener> tweener = new List<UITweener>(GetComponentsInChildren<UITweener>());
		for (int i = 0; i < tweener.Count; ++i)
		{
			tweener[i].ResetToBeginning();
			EventDelegate.Add(tweener[i].onFinished, OnFinish);
			tweener[i].PlayForward();
		}
	}

	void OnFinish()
	{
		gameObject.SetActive(false);
	}
}
