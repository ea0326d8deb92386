/*
 * Moves an icon from a start to an end world position along a curve, with a sphere effect
 * following it and an arrival effect at the destination. Set starts a run and restarts both
 * effects' tweens. Update advances time, slerps between the points by the curve's value and hides
 * the icon once the move ends.
 */
using UnityEngine;

public class ComposeEffMoveIcon : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve mover;

	[SerializeField]
	private GameObject eff_arrival;

	[SerializeField]
	private GameObject eff_move_sphere;

	private IconBase icon;

	private float time;

	public float duration = 0.7f;

	private Vector3 start;

	private Vector3 end;

	private float moving_duration;

	public bool IsFinished => duration < time;

	public bool MoveFinished => moving_duration < time;

	private void Awake()
	{
		// The move length is the time of the curve's last key. MoveFinished follows the curve,
		// while IsFinished uses the separate duration field.
		moving_duration = mover.keys[mover.keys.Length - 1].time;
		Initialize();
	}

	public void Initialize()
	{
		icon = null;
	}

	public void Set(IconBase icon, Vector3 start, Vector3 end)
	{
		time = 0f;
		this.icon = icon;
		this.start = start;
		this.end = end;
		eff_arrival.transform.position = this.end;
		eff_move_sphere.transform.position = start;
		ResetTween(eff_arrival.gameObject.GetComponents<UITweener>());
		ResetTween(eff_move_sphere.gameObject.GetComponents<UITweener>());
	}

	private void Update()
	{
		if (icon == null)
		{
			time = duration;
			return;
		}
		time += Time.deltaTime;
		float t = mover.Evaluate(time);
		Vector3 position = Vector3.Slerp(start, end, t);
		eff_move_sphere.transform.position = position;
		icon.transform.position = position;
		if (MoveFinished)
		{
			icon.gameObject.SetActive(value: false);
		}
	}

	private void ResetTween(UITweener[] tweens)
	{
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.enabled = true;
		}
	}
}
