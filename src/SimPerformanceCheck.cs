/*
 * Places prefab copies on a grid under this object for load checking, configured by each entry of
 * m_check_info.
 */
using System;
using UnityEngine;

[Serializable]
public class SimPCheckInfo
{
	public GameObject prefab;
	public int max;
	public int count;
	/// <summary>
	/// Column count of the grid; it must be non-zero because CreateObj divides by it.
	/// </summary>
	public int retu;
	public float base_x;
	public float base_z;
	public float shift_x;
	public float shift_z;
}
public class SimPerformanceCheck : MonoBehaviour {

	[SerializeField]private SimPCheckInfo[] m_check_info;
	public bool m_flag =false;

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}

	private GameObject CreateObj(SimPCheckInfo info){
		if(info.count >= info.max){
			return null;
		}
		GameObject rot = new GameObject();
		
		var prefab = SceneManager.Instantiate(info.prefab) as GameObject;
		
		// Grid cell from count: with retu 4 and count 6 this gives column 2 and row 1, so x =
		// base_x + 2*shift_x and z = base_z + shift_z.
		int x_count = info.count % info.retu;
		int z_count = info.count / info.retu;
		
		rot.transform.parent = this.transform;
		
		float x = info.base_x + info.shift_x * x_count;
		float y = 0;
		float z = info.base_z + info.shift_z * z_count;
		
		rot.transform.position = new Vector3(x,y,z);
		
		prefab.transform.parent = rot.transform;
		prefab.transform.localPosition = Vector3.zero;
		
		return rot;
	}
}
