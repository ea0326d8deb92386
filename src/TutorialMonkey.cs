/*
 * Taps random points on the screen once per frame, without end, once the tutorial has started.
 */
using UnityEngine;
using System.Collections;

public class TutorialMonkey : MonoBehaviour {

	void Start () {
		StartCoroutine (MonkeyTest());

	}

	private IEnumerator MonkeyTest(){
		while(!TutorialManager.IsTutorial){
			yield return null;
		}

		while (true) {
			// The coordinates are drawn from the full screen width and height, so any visible
			// control can be hit.
			var x = Random.Range(0.0f, Screen.width);
			var y = Random.Range(0.0f, Screen.height);

			var pos = new Vector2 (x, y);
			TestUtil.TryClick (pos);

			yield return null;
		}

	}
}
