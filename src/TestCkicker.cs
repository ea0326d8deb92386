/*
 * Runs a test that presses the map's sim button every frame while on the map scene, and passes 5 s
 * after the scene becomes sim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestCkicker : MonoBehaviour {

	void Update () {
		var cur_scene_name = SceneManager.CurrentScene.name;

		if (cur_scene_name == "map" )
		{
			var instance = SingletonBase<MapMain>.Instance;

			// m_obj_sim_button is checked with Unity's object truth test, so a destroyed button
			// also skips the click.
			if (instance != null && instance.m_map_ui != null && instance.m_map_ui.m_obj_sim_button) {
				var pos = instance.m_map_ui.m_obj_sim_button.transform.position;
				TestUtil.TryClick(pos);
			}
		}
	}


	/// <summary>
	/// Update keeps clicking alongside this coroutine until the scene is no longer map.
	/// </summary>
	private IEnumerator Start(){
		while (SceneManager.CurrentScene.name != "sim") {
			yield return null;
		}
		yield return new WaitForSeconds (5f);
		IntegrationTest.Pass (gameObject);
	}

}
