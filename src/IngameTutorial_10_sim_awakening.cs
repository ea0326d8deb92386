using UnityEngine;

/// <summary>
/// Has no logic, so this phase is not exercised.
/// </summary>
public class IngameTutorial_10_sim_awakening : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
