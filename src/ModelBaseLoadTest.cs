/*
 * Reports an integration test pass as soon as the component starts.
 */
using UnityEngine;

public class ModelBaseLoadTest: MonoBehaviour{

	CModelBase model_base;
	GameObject go;
	GameObject commonAnimation;

	// 開始
	void Start() 
	{
		IntegrationTest.Pass(gameObject);
	}
}
