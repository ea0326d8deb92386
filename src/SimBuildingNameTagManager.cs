/*
 * Keeps one screen-space name label per landmark id under a child root object that is created on
 * awake and given a UI panel in Start. InstantiateName creates a label from the prefab the first
 * time it sees an id and only swaps its target on later calls. Each frame, Update moves every
 * label to the point on the UI camera that matches its target's position as seen by the main
 * camera. SetActive shows or hides an existing label by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimBuildingNameTagManager : SingletonBase<SimBuildingNameTagManager>
{
	private Transform root;
	private Object tag_prefab;

	/// <summary>
	/// Entries are added only in InstantiateName, and nothing here removes them, so each id keeps
	/// its label and target until this object goes away.
	/// </summary>
	private Dictionary<int, NameTag> tags = new Dictionary<int, NameTag>();

#region Event Method
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		var obj = new GameObject();
		obj.name = "name_tag_root";
		obj.layer = this.gameObject.layer;
		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		root = obj.transform;
		tag_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/building_name_tag.prefab");
	}

	void Start()
	{
		// Depth -1 makes NGUI draw this panel before panels with a higher depth, so the labels sit
		// behind them.
		root.gameObject.AddComponent<UIPanel>().depth = -1;
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}

	private class NameTag
	{
		public GameObject tag;
		public GameObject target;

		public void Update()
		{
			if(target != null
			   && tag != null
			   && Camera.main != null)
			{
				// The target's screen position is converted to a world point on the UI camera at z
				// 1. The z is then flattened to 0 so the label stays on the UI plane.
				Vector3 pos = Camera.main.WorldToScreenPoint(target.transform.position);
				pos.z = 1.0f;
				Vector3 tag_pos = UIManager.MainCamera.ScreenToWorldPoint(pos);
				tag_pos.z = 0.0f;
				tag.transform.position = tag_pos;
			}
		}
	}
#endregion //Event Method

	public void InstantiateName(GameObject target, int landmark_id)
	{
		// On a repeat id the label text is not set again. Only the followed object changes.
		if(!tags.ContainsKey(landmark_id))
		{
			var tag = GameObject.Instantiate(tag_prefab) as GameObject;
			tag.transform.parent = root;
			tag.transform.localScale = Vector3.one;
			var label = tag.GetComponentInChildren<UILabel>();
			var ld = DataTableManager.GetData<ClLandmarkData>(landmark_id);
			label.text = DataTableManager.GetText(ld.name);
			
			var nametag = new NameTag();
			nametag.target = target;
			nametag.tag = tag;
			tags.Add(landmark_id, nametag);
		}
		else
		{
			tags[landmark_id].target = target;
		}
	}

	public void SetActive(int landmark_id, bool sw)
	{
		// Unknown ids are ignored quietly.
		if(tags.ContainsKey(landmark_id))
		{
			tags[landmark_id].tag.SetActive(sw);
		}
	}

#region For Move
	void Update()
	{
		foreach(NameTag tag in tags.Values)
		{
			tag.Update();
		}
	}
#endregion //For Move
}
