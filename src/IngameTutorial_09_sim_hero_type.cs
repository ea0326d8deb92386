/*
 * Before Agito is reached, adds hero 10201021 through a utility component on a new GameObject
 * named "util" and waits each frame until it reports done.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_09_sim_hero_type : IngameTutorialTestBase {

	protected override IEnumerator Prepare_FromLoginToAgito()
	{

		GameObject go = new GameObject("util");
		TestUserDataAddtionUtil util = go.AddComponent<TestUserDataAddtionUtil>();
		int[] ids = { 10201021 };
		util.AddUserDataHero(ids);

		while (!util.isDone) {
			yield return null;
		}
	}

    private ConnectBase connect_base;



}
