/*
 * Shows a floating text popup over a world object and removes it when its animation ends. Create
 * loads the prefab into the main UI layer and calls Setup, which fills both labels and places the
 * popup. Update then keeps the popup over its target every frame and destroys it once the legacy
 * animation stops.
 */
using UnityEngine;

public class SimLevelUpAnimation : MonoBehaviour
{
	#region SerializeField
	[SerializeField]
	private UILabel m_text;

	[SerializeField]
	private UILabel m_text_shadow;

	#endregion

	#region Member

	GameObject m_target_obj;

	Vector3 m_offset;

	#endregion

	#region MonoBehaviour methods

	void Update()
	{
		// 対象移動
		MovePos();

		if (animation.isPlaying)
		{
			return;
		}

		Destroy(this.gameObject);
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Works like the overload below, but uses the localized "SIM_UPGRADE_COMPLETE" text.
	/// </summary>
	public static void Create(GameObject target, Vector3 offset)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab";
		GameObject resource = ResourceLoader.Load(path) as GameObject;
		GameObject instantiated = Instantiate(resource) as GameObject;
		Transform parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		instantiated.transform.parent = parent;
		instantiated.transform.localScale = Vector3.one;
		SimLevelUpAnimation result = instantiated.GetComponent<SimLevelUpAnimation>();
		result.Setup(target, offset, Localization.Get("SIM_UPGRADE_COMPLETE"));
	}

	public static void Create(GameObject target, Vector3 offset, string text)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab";
		GameObject resource = ResourceLoader.Load(path) as GameObject;
		GameObject instantiated = Instantiate(resource) as GameObject;
		Transform parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		instantiated.transform.parent = parent;
		instantiated.transform.localScale = Vector3.one;
		SimLevelUpAnimation result = instantiated.GetComponent<SimLevelUpAnimation>();
		result.Setup(target, offset, text);
	}


	public void Setup(GameObject target, Vector3 offset, string text)
	{
		m_target_obj = target;
		m_offset = offset;
		m_text.text = text;
		m_text_shadow.text = text;

		// Positions the popup immediately, so it already sits over the target before the first
		// Update.
		MovePos();
	}

	#endregion

	#region Private methods

	private void MovePos()
	{
		// With no main camera the popup destroys itself; with a null target it simply stays where
		// it is.
		if (Camera.main == null)
		{
			Destroy(this.gameObject);
			return;
		}

		if(m_target_obj != null)
		{
			// Projects the target to the screen through the world camera, then back through the UI
			// camera at depth 1, and flattens z to 0 before adding the offset.
			Vector3 temp_pos = Camera.main.WorldToScreenPoint(m_target_obj.transform.position);
			temp_pos.z = 1;
			temp_pos = UIManager.MainCamera.ScreenToWorldPoint(temp_pos);
			temp_pos.z = 0;
			this.transform.position = temp_pos + m_offset;
		}
	}

	#endregion
}
