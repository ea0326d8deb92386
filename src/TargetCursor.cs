/*
 * Target cursor sprite that plays its animation once on Start and stops itself in Exec as soon as
 * the animation ends.
 */
using UnityEngine;

/// <summary>
/// ターゲットを選択したときに出るカーソル
/// </summary>
public class TargetCursor : BtlSpriteBase
{
	private const string ANIM_NAME = "TargetCursor";

	public override void Start()
	{
		SetActive(true);
		animation.Play(ANIM_NAME);
	}

	public override void Exec()
	{
		if(!animation.IsPlaying(ANIM_NAME)) Stop();
	}

	public override void Stop()
	{
		animation.Stop();
		base.Stop();
	}
}
