/*
 * On-screen controls for this Animator: a slider sets Angle, from 1 at its left end to -1 at its
 * right, and a button sets the Attack trigger.
 */
using UnityEngine;

namespace ValreLio
{
	public class MonsterCheck : MonoBehaviour
	{
		Animator anim;
		float angle;
		bool isAttack;

		void Start ()
		{
			anim = GetComponent<Animator> ();
		}

		void Update ()
		{
		}

		void OnGUI ()
		{
			angle = GUI.HorizontalSlider (new Rect (10, 60, 200, 50), angle, 1.0f, -1.0f);
			anim.SetFloat ("Angle", angle);
			isAttack = GUI.Button (new Rect (10, 120, 100, 100), "Attack");
			if (isAttack) {
				anim.SetTrigger ("Attack");
			}
		}
	}
}
