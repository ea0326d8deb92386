/*
 * Builds a scene in which each animation clip of the character prefab and of the coat prefab is
 * played by its own copy of that prefab. Character copies get a random material, and the coat copy
 * at the same index uses the coat material at that same random index. All these animations, plus
 * otherAnimations, are handed to the camera's AnimationFrameSkipper, which then plays them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ValreLio
{
	/// <summary>
	/// ガチャ横チェック
	/// </summary>

	public class GachaCheck : MonoBehaviour
	{
		public GameObject prefabHanyouChara;
		public GameObject prefabHanyouCoat;
		public GameObject camera;
		public Animation[] otherAnimations;
		public Material[] charaMats;
		public Material[] coatMats;
		List<Animation> animList;
		AnimationFrameSkipper skipper;
		// Use this for initialization
		void Start ()
		{
			animList = new List<Animation> ();
			animList.AddRange (otherAnimations);
			GameObject[] objChara = InstantiateMultiPrefab (prefabHanyouChara);
			GameObject[] objCoat = InstantiateMultiPrefab (prefabHanyouCoat);
			for (int i = 0; i < objChara.Length; i++) {
				// The same rand indexes coatMats, so coatMats needs at least as many entries as
				// charaMats.
				int rand = UnityEngine.Random.Range (0, charaMats.Length);
				objChara [i].GetComponentInChildren<Renderer> ().material = charaMats [rand];
				if (i < objCoat.Length) {
					objCoat [i].GetComponentInChildren<Renderer> ().material = coatMats [rand];
				}
			}
			skipper = camera.GetComponent<AnimationFrameSkipper> ();
			foreach (Animation anim in animList) {
				anim.playAutomatically = false;
				skipper.AddAnimation (anim);
			}
			skipper.Play ();
		}
	
		// Update is called once per frame
		void Update ()
		{

		}

		GameObject[] InstantiateMultiPrefab (GameObject src)
		{
			GameObject obj = UnityEngine.Object.Instantiate (src) as GameObject;
			Animation animSrc = obj.GetComponentInChildren<Animation> ();
			// A throwaway instance is used only to enumerate clips and is destroyed once the
			// copies exist.
			GameObject[] objArr = new GameObject[animSrc.GetClipCount ()];
			int count = 0;
			foreach (AnimationState animState in animSrc) {
				GameObject cl = UnityEngine.Object.Instantiate (src) as GameObject;
				Animation anim = cl.GetComponentInChildren<Animation> ();
				anim.clip = anim.GetClip (animState.clip.name);
				animList.Add (anim);
				objArr [count] = cl;
				count++;
			}
			UnityEngine.Object.Destroy (obj);
			return objArr;
		}

	}
}
