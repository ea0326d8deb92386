/*
 * Before Agito is reached, adds one ship with ID 20010001 to the user data, waits each frame until
 * the util reports done, then pauses 5 s.
 */
using UnityEngine;
using System.Collections;

public class IngameTutorial_06_sim_scout : IngameTutorialTestBase {
	protected override IEnumerator Prepare_FromLoginToAgito()
	{
		TestUserDataAddtionUtil user_data_addition_util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		int[] ship_ids
			= { 20010001 };
		user_data_addition_util.AddUserDataShip(ship_ids);

		while (!user_data_addition_util.isDone)
		{
			yield return null;
		}

		yield return new WaitForSeconds(5.0f);
	}
}
