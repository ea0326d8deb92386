/*
 * Test bench for a monster's attack, death and buff animations, each started by an OnGUI button.
 * Actions that need a delayed or timed step store a Mode and a countdown timer. Update decrements
 * the timer and, once it drops below zero, runs the step for the current mode. Fire and Buf work
 * in two stages: the first starts the animation and the timer, and the second spawns the
 * projectile or buff effects. The single bullet field holds whichever bullet or breath object is
 * timed for removal.
 */
using UnityEngine;

namespace ValreLio
{
	public class MonsterCheck2 : MonoBehaviour
	{
		public GameObject monster;
		public GameObject bulletPrefab;
		public GameObject breathPrefab;
		public GameObject muzzlePrefab;
		public GameObject deathEffectPrefab;
		public GameObject bufAuraEffectPrefab;
		public GameObject bufStartEffectPrefab;
		public GameObject bufLoopEffectPrefab;

		Transform effNode;
		Animation anim;
		GameObject bullet;
		float timer;
		Mode mode;

		Transform effBufNode;

		void Start ()
		{
			// Both effect anchors are looked up by fixed paths in the monster hierarchy, and Find
			// returns null if a path is absent.
			effNode = monster.transform.Find ("root/j_kosi/weapon_l");
			effBufNode = monster.transform.Find ("root/j_kosi/j_mune/_shipobj_01_");
			anim = monster.GetComponentInChildren<Animation> ();
			anim.Play ("idle");
		}

		void Update ()
		{
			// Nothing happens while the timer is zero or negative, so a mode only advances after
			// an action has set a positive time.
			if (timer > 0) {
				timer -= Time.deltaTime;
				switch (mode) {
				case Mode.Bullet:
					// Moves the bullet 100 units per second along its own forward axis.
					bullet.transform.position += bullet.transform.forward * 100.0f * Time.deltaTime;
					if (timer < 0) {
						Destroy (bullet);
						bullet = null;
						mode = Mode.None;
					}
					break;
				case Mode.Breath:
					if (timer < 0) {
						Destroy (bullet);
						bullet = null;
						mode = Mode.None;
					}
					break;
				case Mode.ThrowBullet:
					if (timer < 0) {
						// ThrowBullet sets the timer to 5 seconds again, so the bullet then flies
						// for 5 seconds before it is destroyed.
						ThrowBullet ();
					}
					break;
				case Mode.BufStart:
					if (timer < 0) {
						BufStart ();
					}
					break;
				}
			}
		}

		void OnGUI ()
		{
			if (GUI.Button (new Rect (10, 10, 100, 100), "Fire")) {
				DoFire ();
			}
			if (GUI.Button (new Rect (110, 10, 100, 100), "Breath")) {
				DoBreath ();
			}
			if (GUI.Button (new Rect (210, 10, 100, 100), "Death")) {
				DoDeath ();
			}
			if (GUI.Button (new Rect (310, 10, 100, 100), "Alive")) {
				DoAlive ();
			}
			if (GUI.Button (new Rect (410, 10, 100, 100), "Intro")) {
				DoIntro ();
			}
			if (GUI.Button (new Rect (510, 10, 100, 100), "Buf")) {
				DoBuf ();
			}
		}

		void DoFire ()
		{
			anim.CrossFade ("skill_attack2");
			anim.PlayQueued ("idle");
			// The projectile is spawned 1.06 seconds into the attack animation.
			timer = 1.06f;
			mode = Mode.ThrowBullet;
		}

		void ThrowBullet ()
		{
			timer = 5.0f;
			mode = Mode.Bullet;
			bullet = Instantiate (bulletPrefab) as GameObject;
			bullet.transform.position = effNode.transform.position;
			bullet.transform.rotation = effNode.transform.rotation;
			bullet.transform.localScale = Vector3.one;
			ParticleSystem[] pss = bullet.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				// Stop followed by Play restarts each particle system from its beginning.
				ps.Stop ();
				ps.Play ();
			}
			GameObject muzzle = Instantiate (muzzlePrefab) as GameObject;
			muzzle.transform.position = effNode.transform.position;
			// The muzzle effect faces opposite to the weapon node, turned 180 degrees about Y.
			muzzle.transform.rotation = effNode.transform.rotation * Quaternion.Euler (0, 180, 0);
			muzzle.transform.localScale = Vector3.one;
			pss = muzzle.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
		}

		void BufStart ()
		{
			mode = Mode.None;
			GameObject obj = Instantiate (bufStartEffectPrefab)as GameObject;
			obj.transform.position = effBufNode.transform.position;
			obj.transform.rotation = effBufNode.transform.rotation;
			// Parenting keeps the buff effects following the body node as it animates.
			obj.transform.parent = effBufNode.transform;
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
			obj = Instantiate (bufLoopEffectPrefab)as GameObject;
			obj.transform.position = effBufNode.transform.position;
			obj.transform.rotation = effBufNode.transform.rotation;
			obj.transform.parent = effBufNode.transform;
			pss = obj.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
		}

		void DoBreath ()
		{
			anim.CrossFade ("skill_attack1");
			anim.PlayQueued ("idle");
			timer = 5.0f;
			mode = Mode.Breath;
			bullet = Instantiate (breathPrefab) as GameObject;
			bullet.transform.position = effNode.transform.position;
			bullet.transform.localScale = Vector3.one;
			bullet.transform.rotation = effNode.transform.rotation;
			// The breath is parented to the weapon node so it follows the attack animation, unlike
			// the bullet, which flies free in world space.
			bullet.transform.parent = effNode.transform;
			ParticleSystem[] pss = bullet.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
		}

		void DoDeath ()
		{
			anim.CrossFade ("death");
			GameObject obj = Instantiate (deathEffectPrefab) as GameObject;
			obj.transform.position = monster.transform.position;
			obj.transform.localScale = Vector3.one;
			obj.transform.rotation = monster.transform.rotation;
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
		}

		void DoAlive ()
		{
			anim.CrossFade ("idle");
		}

		void DoIntro ()
		{
			anim.Play ("intro");
			anim.PlayQueued ("idle");
		}

		void DoBuf ()
		{
			anim.CrossFade ("skill_support");
			anim.PlayQueued ("idle");
			// 52/30 is about 1.73 seconds, after which BufStart spawns the start and loop effects.
			timer = 52.0f / 30.0f;
			mode = Mode.BufStart;
			GameObject obj = Instantiate (bufAuraEffectPrefab)as GameObject;
			obj.transform.position = effBufNode.transform.position;
			obj.transform.rotation = effBufNode.transform.rotation;
			obj.transform.parent = effBufNode.transform;
			ParticleSystem[] pss = obj.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				ps.Stop ();
				ps.Play ();
			}
		}

		enum Mode
		{
			None,
			Bullet,
			Breath,
			ThrowBullet,
			BufStart,
		}
	}
}
