/*
 * Previews a character skill. Entering a skill name and pressing Activate plays that skill's clip,
 * queues idle and spawns its effects at named bones. Effects with startFrame 0 or less spawn at
 * once. Others wait in playList, and Update spawns each one once its frame time at 30 frames per
 * second has passed since activation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace ValreLio
{
	public class SkillEffectCheck : MonoBehaviour
	{
		public bool isEnemy;
		public GameObject effectActivate;
		public GameObject effectActivateEnemy;
		public GameObject chara;
		public SkillEffects[] skillEffects;
		/// <summary>
		/// One named inspector entry holding the clip to play, its effects, and whether the
		/// activation effect is also spawned.
		/// </summary>
		[Serializable]
		public class SkillEffects{
			public string name;
			public AnimationClip clip;
			public Effect[] effects;
			public bool isSkill;
		}
		/// <summary>
		/// Defines where and when one effect spawns: bone name, offsets from that bone, frame
		/// delay, whether it stays parented, and scaling.
		/// </summary>
		[Serializable]
		public class Effect{
			public GameObject effect;
			public string node;
			public Vector3 position;
			public Vector3 rotation;
			public int startFrame;
			public bool isGlobal;
			public Vector3 localScale = Vector3.one;
			public float particleScale = 1.0f;
		}

		bool button;
		Animation charaAnim;
		float currentTime;
		float skillStartTime;
		string effectName = "sword skill1";
		float frameTime = 1.0f/30.0f;
		List<Effect> playList;
		List<Effect> removeList;
		GameObject effectSkillActivate;

		void Start ()
		{
			playList = new List<Effect> ();
			removeList = new List<Effect>();
			charaAnim = chara.GetComponent<Animation> ();
			charaAnim.Play ("idle");
			if (isEnemy) {
				effectSkillActivate = effectActivateEnemy;
			} else {
				effectSkillActivate = effectActivate;
			}
		}

		void OnGUI ()
		{
			effectName = GUI.TextField (new Rect (10, 10, 100, 20), effectName);
			button = GUI.Button (new Rect (10, 30, 100, 50), "Activate");
			if (button) {
				SkillEffects skill = GetEffectWithName (skillEffects, effectName);
				// An unknown name yields a new SkillEffects with no clip, so nothing is played.
				if (skill.clip == null) {
					return;
				}
				if (skill.isSkill&&effectSkillActivate!=null) {
					Transform node = GetNodeWithName (chara.transform, "hip");
					Instantiate (effectSkillActivate, node.transform.position, Quaternion.identity);
				}
				// AddClip makes the clip playable by its name even if the character's Animation
				// did not already contain it.
				charaAnim.AddClip (skill.clip, skill.clip.name);
				charaAnim.Play (skill.clip.name);
				charaAnim.PlayQueued ("idle");
				skillStartTime = currentTime;
				foreach (Effect e in skill.effects) {
					// For example, startFrame 15 waits until more than 0.5 seconds after
					// activation.
					if (e.startFrame > 0) {
						playList.Add (e);
					} else {
						SetAndPlayEffect (e);
					}
				}
			}
		}

		void Update(){
			currentTime += Time.deltaTime;
			foreach (Effect e in playList) {
				if ((currentTime - skillStartTime) > e.startFrame * frameTime) {
					SetAndPlayEffect (e);
					// Spawned effects are removed after the loop, because a List cannot be
					// modified while foreach enumerates it.
					removeList.Add (e);
				}
			}
			if (removeList.Count > 0) {
				foreach (Effect e in removeList) {
					playList.Remove(e);
				}
				removeList.Clear ();
			}
		}

		void SetAndPlayEffect (Effect e)
		{
			Transform node = GetNodeWithName (chara.transform, e.node);
			// The position offset is added in world axes to the bone position, while the rotation
			// is applied on top of the bone rotation.
			GameObject eff = Instantiate (e.effect, node.position + e.position, node.rotation * Quaternion.Euler (e.rotation)) as GameObject;
			if (!e.isGlobal) {
				eff.transform.parent = node;
			}
			SetScale (eff, e.particleScale, e.localScale);
			PlayAll (eff);
		}

		void SetScale (GameObject eff, float particleScale, Vector3 localScale)
		{
			eff.transform.localScale = localScale;
			ParticleSystem[] pss = eff.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem ps in pss) {
				// For example, particleScale 2 doubles gravity, start size and start speed of
				// every child system.
				ps.gravityModifier *= particleScale;
				ps.startSize *= particleScale;
				ps.startSpeed *= particleScale;
			}
		}

		SkillEffects GetEffectWithName (SkillEffects[] skills, string name)
		{
			foreach (SkillEffects skill in skills) {
				if (skill.name.Equals (name)) {
					return skill;
				}
			}
			return  new SkillEffects ();
		}

		Transform GetNodeWithName (Transform trans, string name)
		{
			Transform ret = null;
			// An empty name returns the root itself. Otherwise the tree is searched depth-first
			// and the first match is returned, or null if there is none.
			if (trans.name.Equals (name) || name.Length == 0) {
				ret = trans;
			}
			if (!ret) {
				foreach (Transform t in trans.transform) {
					ret = GetNodeWithName2 (t, name);
					if (ret) {
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Runs the same search without the empty-name shortcut and is used for every level below
		/// the root.
		/// </summary>
		Transform GetNodeWithName2 (Transform trans, string name)
		{
			Transform ret = null;
			if (trans.name.Equals (name)) {
				ret = trans;
			}
			if (!ret) {
				foreach (Transform t in trans.transform) {
					ret = GetNodeWithName2 (t, name);
					if (ret) {
						break;
					}
				}
			}
			return ret;
		}

		void PlayAll (GameObject go)
		{
			var particles = go.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem p in particles) {
				p.Play ();
			}
			var anims = go.GetComponentsInChildren<Animation> ();
			foreach (Animation a in anims) {
				a.Play ();
			}
		}

		void StopAll (GameObject go)
		{
			var particles = go.GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem p in particles) {
				p.Stop ();
			}
			var anims = go.GetComponentsInChildren<Animation> ();
			foreach (Animation a in anims) {
				a.Stop ();
			}
			go.SetActive (false);
		}
	}
}
