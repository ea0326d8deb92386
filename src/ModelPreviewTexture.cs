/*
 * Shows a 3D model on an NGUI texture by instantiating it under a dedicated camera on the
 * model_preview layer. Create with a name loads the asset in a coroutine and passes it to Create
 * with a GameObject, which builds the camera and model root. That Create then sets m_proc.Func to
 * the first step of a chain that Update advances through m_proc.Execute: CreateShadow, SetAngle,
 * Activate, Fade. The camera's culling mask is zeroed during setup and restored in Activate, while
 * alpha starts at zero on enable and rises in Fade. OnDestroy removes the camera and unloads the
 * named asset.
 */
using UnityEngine;
using System.Collections;

public class ModelPreviewTexture : UITexture {
	protected Camera m_preview_camera = null;
	protected GameObject m_preview_model = null;
	/// <summary>
	/// Create overwrites these limits with its angle_y_min and angle_y_max arguments, whose
	/// defaults of -180 and 180 differ from these starting values.
	/// </summary>
	public float m_angle_y_min = -75.0f;
	public float m_angle_y_max =  75.0f;
	protected GameObject m_model_root = null;

	private Vector3 m_default_angle;

	private string m_model_name = null;

	/// <summary>
	/// Update reapplies this value and m_model_pos every frame, so changing either field rescales
	/// or moves the preview live.
	/// </summary>
	public float m_camera_size = 0;

	public Vector3 m_model_pos = Vector3.zero;

	public GameObject m_camera_prefab = null;

	private Procedure m_proc = new Procedure();
	protected float m_angle;

	private BoxCollider m_box_collider = null;

	/// <summary>
	/// Keeps the camera's real mask while the camera itself is set to 0 during setup.
	/// </summary>
	private int m_camera_culling_mask;

	protected override void Awake() {
		base.Awake();
	}

	protected override void OnEnable() {
		// The texture starts invisible on every enable, and Fade brings it back to 1.
		this.alpha = 0.0f;

		base.OnEnable();
	}

	public void Create(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y = 0, float angle_y_min = -180, float angle_y_max = 180, float camera_size = 0) {
		// A new name-based Create first destroys the previous camera, which takes the model and
		// its root with it because they are parented under it. It also unloads the previous
		// bundle, so only one loaded model name is tracked at a time.
		if(m_model_name != null) {
			if(m_preview_camera != null) {
				GameObject.Destroy(m_preview_camera.gameObject);
				m_preview_camera = null;
			}
			AssetBundleData.Unload(m_model_name, true);
		}
		m_model_name = model_name;

		// Clearing Func stops any setup or fade chain still running for the old model while the
		// new one loads.
		m_proc.Func = null;

		StartCoroutine(LoadModel(model_name, default_angle, model_pos, angle_y, angle_y_min, angle_y_max, camera_size));
	}

	IEnumerator LoadModel(string model_name, Vector3 default_angle, Vector3 model_pos, float angle_y = 0, float angle_y_min = -180, float angle_y_max = 180, float camera_size = 0) {
		// Steps the loader enumerator once per frame and then takes itr.Current as the prefab. If
		// the result is null, there is no camera and the object is not activated.
		var itr = AssetBundleManager.LoadAsset<GameObject>(model_name, false);
		while(itr.MoveNext()) {
			yield return null;
		}

		if(itr.Current != null) {
			Create(itr.Current, default_angle, model_pos, angle_y, angle_y_min, angle_y_max, camera_size);

			this.gameObject.SetActive(true);
		}
	}

	public void Create(GameObject preview_model, Vector3 default_angle, Vector3 model_pos, float angle_y = 0, float angle_y_min = -180, float angle_y_max = 180, float camera_size = 0) {
		// The previous camera and its parented model are destroyed before a new camera is made.
		// Unlike the name-based Create, no bundle is unloaded here.
		if(m_preview_camera != null) {
			GameObject.Destroy(m_preview_camera.gameObject);
		}
		if(m_camera_prefab != null) {
			m_preview_camera = (SceneManager.Instantiate(m_camera_prefab) as GameObject).GetComponent<Camera>();
		} else {
			// A fixed prefab path is used when no camera prefab is assigned.
			GameObject preview_camera_prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/ModelPreviewCamera1.prefab");
			m_preview_camera = (SceneManager.Instantiate(preview_camera_prefab) as GameObject).GetComponent<Camera>();
		}

		GameObject model = SceneManager.Instantiate(preview_model) as GameObject;
		// Puts the instance and every descendant on the model_preview layer;
		// GetComponentsInChildren also returns the root's own Transform.
		model.layer = LayerMask.NameToLayer("model_preview");
		Transform[] childtrans = model.GetComponentsInChildren<Transform>();
		foreach(Transform t in childtrans){
			t.gameObject.layer = model.layer;
		}

		// With camera_size 0, model_pos is ignored and the framing comes from the model's
		// BoxCollider, which the model must then carry. The size is half the larger of the
		// collider's width and 1.5 times its height, so a collider of size (4, 2) gives max(4, 3)
		// / 2 = 2. The model is placed at the negated collider centre at z 100.
		if(camera_size == 0) {
			BoxCollider model_collider = model.GetComponent<BoxCollider>();
			m_camera_size = Mathf.Max(model_collider.size.x, model_collider.size.y * 1.5f) / 2;
			m_model_pos = new Vector3(-model_collider.center.x, -model_collider.center.y, 100);
		} else {
			m_camera_size = camera_size;
			m_model_pos = model_pos;
		}
		m_preview_camera.orthographicSize = m_camera_size;

		// model_root sits at m_model_pos in camera space with identity rotation and unit scale.
		// The model is reset to the root's origin, so its pivot coincides with the root.
		GameObject model_root = new GameObject("model_root");
		model_root.transform.parent = m_preview_camera.transform;
		model_root.transform.localPosition = m_model_pos;
		model_root.transform.localRotation = Quaternion.identity;
		model_root.transform.localScale = Vector3.one;

		model.transform.parent = model_root.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = Vector3.one;

		m_default_angle = default_angle;
		m_angle = angle_y;
		m_angle_y_min = angle_y_min;
		m_angle_y_max = angle_y_max;
		m_preview_model = model;
		m_model_root = model_root;

		m_camera_culling_mask = m_preview_camera.cullingMask;
		m_preview_camera.cullingMask = 0;

		// The BoxCollider on this object is added only once and is reused and resized on later
		// Create calls.
		if(m_box_collider == null) {
			m_box_collider = this.gameObject.AddComponent<BoxCollider>();
		}
		ResizeCollider();

		m_proc.Func = CreateShadow;
	}

	/// <summary>
	/// This step only advances to SetAngle, so the rotation is applied on a later Execute rather
	/// than in Create.
	/// </summary>
	void CreateShadow() {
		m_proc.Func = SetAngle;
	}

	public void Update() {
		base.Update();

		m_proc.Execute();

		// サイズ再設定
		if(m_preview_camera != null) {
			// Only the camera is checked, because Create sets m_model_root in the same call that
			// sets the camera.
			m_preview_camera.orthographicSize = m_camera_size;
			m_model_root.transform.localPosition = m_model_pos;
		}
	}

	void SetAngle() {
		if(m_preview_model == null) {
			return;
		}

		// Applies X, then Y, then Z as separate local rotations, and this order matters because
		// rotations do not commute. The user's Y angle is added last.
		m_preview_model.transform.Rotate(m_default_angle.x, 0, 0);
		m_preview_model.transform.Rotate(0, m_default_angle.y, 0);
		m_preview_model.transform.Rotate(0, 0, m_default_angle.z);

		m_preview_model.transform.Rotate(0, m_angle, 0);

		m_proc.Func = Activate;
	}

	void Activate() {
		if(m_preview_camera == null) {
			return;
		}
		m_preview_camera.cullingMask = m_camera_culling_mask;

		m_proc.Func = Fade;
	}

	void Fade() {
		// At 8 units per second the fade lasts about 1/8 s, which is about 8 frames at 60 fps.
		alpha += Time.deltaTime * 8f;
		if(alpha >= 1.0f) {
			alpha = 1.0f;
			m_proc.Func = null;
		}
	}

	protected virtual void OnDrag(Vector2 delta) {
		// A full-screen horizontal drag sweeps the whole range from min to max. With limits of
		// -180 to 180 on a 1000-pixel screen, a 100-pixel drag to the right changes the angle by
		// -36. The result wraps into -180 to 180 and is then clamped, and only the difference is
		// applied as a Y rotation.
		float target_angle = m_angle - delta.x * (m_angle_y_max - m_angle_y_min) / Screen.width;

		if(target_angle <  -180) target_angle += 360;
		if(target_angle > 180) target_angle -= 360;

		target_angle = Mathf.Clamp(target_angle, m_angle_y_min, m_angle_y_max);

		m_preview_model.transform.Rotate(0, target_angle - m_angle, 0);
		m_angle = target_angle;
	}

	protected virtual void OnClick() {

	}

	/// <summary>
	/// Destroying the camera also destroys the model under it. The bundle is unloaded only if a
	/// name-based Create ran.
	/// </summary>
	protected virtual void OnDestroy() {
		if(m_preview_camera != null) {
			GameObject.Destroy(m_preview_camera.gameObject);
		}

		if(m_model_name != null) {
			AssetBundleData.Unload(m_model_name, true);
		}
	}
}
