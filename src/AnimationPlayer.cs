using System;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class AnimationPlayer : MonoBehaviour
{
	public Action eventAnimationFinished;

	public PlayType playType;
	public PlayDirection playDir;

	public string[] clipName;
	public bool deactivateWhenFinish = false;
	public int animationLayer;

	public EventType eventType;
	public MonoBehaviour eventSendFor;
	/// <summary>
	/// Keep It Simple !!!
	/// </summary>
	public string methodToInvoke;

	PlayDirection crntDir;

	void Awake ()
	{
		// 登録されているアニメ全部にレイヤーを設定
		foreach (string name in clipName) {
			animation[name].layer = animationLayer;
		}
		crntDir = PlayDirection.Foward;
		if (playDir == PlayDirection.Rewind)
			crntDir = PlayDirection.Rewind;
	}

	public void Play ()
	{
		if (playType == PlayType.Queue) {
			foreach (string name in clipName) {
				// Each clip is queued to start after the previous one completes.
				animation.PlayQueued (name, QueueMode.CompleteOthers);
			}
		} else if (playType == PlayType.Single) {
			if (crntDir == PlayDirection.Foward) {
				animation [clipName [0]].speed = Mathf.Abs (animation [clipName [0]].speed);

				animation.Play (clipName [0]);

			} else if (crntDir == PlayDirection.Rewind) {
				// Forces the speed negative so every rewind call plays the clip in reverse.
				animation [clipName [0]].speed = -Mathf.Abs (animation [clipName [0]].speed);

				animation.Play (clipName [0]);
			}
			// Only Single playback tracks the end; Queue never fires the finish event or
			// deactivates.
			StartCoroutine (WaitForPlayEnd ());
		}
		
	}

	public void Stop ()
	{
		foreach (string name in clipName) {
			animation.Stop (name);
		}
	}

	IEnumerator WaitForPlayEnd ()
	{
		// Waits until all clips on this Animation stop, not just clipName[0].
		while (animation.isPlaying) {
			yield return null;
		}

		if (playDir == PlayDirection.PingPong) {
			if (crntDir == PlayDirection.Foward) {
				crntDir = PlayDirection.Rewind;
				// Starts the return leg from the clip end; the finish event fires only after the
				// rewind leg.
				animation [clipName [0]].normalizedTime = 1;
				Play ();
				yield break;
			} else
				crntDir = PlayDirection.Foward;
		}

		if (eventType == EventType.Finish) {
			if (eventSendFor != null && !string.IsNullOrEmpty (methodToInvoke)) {
				eventSendFor.SendMessage (methodToInvoke);
			}
			if (eventAnimationFinished != null) eventAnimationFinished();
		}
		if (deactivateWhenFinish) {
			this.gameObject.SetActive (false);
		}

	}

	public enum PlayType
	{
		Single,
		Queue,
	}

	public enum PlayDirection
	{
		Foward,
		Rewind,
		PingPong,
	}

	public enum EventType
	{
		None,
		Finish,
	}
}
