/*
 * Plays the opening as a timed series of cuts. Awake collects each cut's Animation components and
 * hides its renderers. Update advances a clock, shows each cut once its start frame passes and
 * deactivates it after its end frame. IsPlaying stays true while any clip in any cut still runs.
 */
using UnityEngine;

public class OpeningPlayer : MonoBehaviour {
	
	[System.Serializable]
		public class CutData{
		public GameObject	obj;
		public float		frameStart;
		public float		frameEnd;
		
		public Animation[]	anims;
		public bool IsPlaying {
			get {
				foreach(Animation anim in anims) {
					// Only each Animation's default clip is tested.
					if (anim.IsPlaying(anim.clip.name)) {
						return true;
					}
				}
				
				return false;
			}
		}

		public void SetMute(bool mute) {
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers) {
				r.enabled = !mute;
			}
		}
	}
	
	
	public CutData[] cuts;
	
	float	currentTime = 0;
	/// <summary>
	/// Frame numbers are converted to seconds at this rate, roughly 30 frames per second.
	/// </summary>
	float 	frameTime = 0.033333333f;

	public bool IsPlaying {
		get {
			foreach( CutData data in cuts ) {
				if (data.IsPlaying) {
					return true;
				}
			}
			
			return false;
		}
	}

	void Awake() {
		foreach( CutData data in cuts ) {
			// Includes animations on inactive children as well as on the cut object itself.
			Animation[] anims = data.obj.GetComponentsInChildren<Animation>();
			data.anims = new Animation[anims.Length];
			
			int count = 0;
			foreach( Animation anim in anims ) {
				data.anims[count] = anim;
				count++;
			}
			
			// Renderers start hidden so that no cut shows before its start time.
			data.SetMute(true);
		}
	}

	void Update() {
		currentTime += Time.deltaTime;
		
		foreach( CutData data in cuts ) {
			// Example: frameStart 90 gives 90 × 0.0333 ≈ 3.0 seconds.
			float start = data.frameStart * frameTime;
			float end = data.frameEnd * frameTime;
			
			// The end is tested first, so a cut past its end is deactivated even though it also
			// passed its start.
			if ( currentTime > end ) {
				data.obj.SetActive(false);
			} else if (currentTime > start ) {
				data.SetMute(false);
			} else {
				continue;
			}
		}
	}
}
