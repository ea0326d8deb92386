/*
 * Places a world-space icon above a target object, shrinks it as the camera zooms in, and forwards
 * input: taps go to the target's SimTapObject, while presses and drags go to SimCamera.
 * SimIconManager sets the sprite and the target and calls Exec each frame for active icons.
 */
using UnityEngine;

/// <summary>
/// アイコンの挙動を制御するスクリプト
/// </summary>
public class SimIcon : MonoBehaviour {
	private const string path          = "obj_icon_";
	private const string resource_path = "obj_resource_icon_";
	public SIM_ICON_TYPE           m_icon_type;
	public SIM_RESOURCE_ICON_TYPE  m_resource_icon_type;
	public UISprite                m_ui_sprite;
	public GameObject              m_target_obj;

	private SimCamera m_camera;

	private Transform cachedTransform;
	private Vector3 initScale;

	public float m_icon_height = 10f;
	public float m_icon_height_ship = 10f;

	void Awake()
	{
		cachedTransform = transform;

		this.gameObject.layer = 18;

		m_camera = Camera.main.gameObject.GetComponent<SimCamera>();
	}

	void Start()
	{
		// Captured in Start, after the manager's scaling is applied; Exec does nothing while this
		// is still zero.
		initScale = cachedTransform.localScale;
	}

	public void SetSprite(SIM_ICON_TYPE type)
	{
		m_icon_type = type;
		
		// A type value of 3 gives obj_icon_03, because the number is zero-padded to two digits.
		m_ui_sprite.spriteName = path + ((int)type).ToString("00");
	}
	
	public void SetSprite(SIM_RESOURCE_ICON_TYPE type)
	{
		m_resource_icon_type = type;

		m_ui_sprite.spriteName = resource_path + type.ToString().ToLower();
	}
	
	public void SetTarget(GameObject obj)
	{
		if(obj == null){
			return;
		}

		m_target_obj = obj;
	}
	
	public void Exec()
	{
		if(!this.enabled){
			return;
		}

		if(m_target_obj != null && initScale != Vector3.zero) 
		{
			float initSize = 60f;
			// Below size 60 the scale shrinks linearly. Size 30 gives a rate of 30/60 = 0.5 and
			// Lerp(1, 0, 0.5) = 0.5, so the icon is half size; size 0 gives zero. z stays 1.
			if(m_camera.m_camera.orthographicSize < initSize) 
			{
				float difWidth = initSize - m_camera.m_camera.orthographicSize;
				float scaleRate = difWidth / initSize;
				scaleRate = Mathf.Lerp(1f, 0f, scaleRate); 

				Vector3 ls = initScale * scaleRate;
				ls.z = 1f;
				cachedTransform.localScale = ls;
			}
			else
			{
				cachedTransform.localScale = initScale;
			}
			
			// Icons with a resource type use the ship height instead of the normal one.
			if(m_resource_icon_type != SIM_RESOURCE_ICON_TYPE.NONE){
				cachedTransform.position = m_target_obj.transform.position + Vector3.up * m_icon_height_ship;
			}
			else{
				cachedTransform.position = m_target_obj.transform.position + Vector3.up * m_icon_height;
			}
		}
	}

	void OnClick()
	{	
		SimTapObject target_obj_script = m_target_obj.GetComponent<SimTapObject>();
		if(target_obj_script != null){
			target_obj_script.OnIconTapEvent();
		}
	}

	void OnPress(bool isPressed)
	{
		if(m_camera != null){
			m_camera.OnPress(isPressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if(m_camera != null){
			m_camera.OnDrag(delta);
		}
	}
}
