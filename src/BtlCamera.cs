/*
 * Drives an orthographic battle camera by easing a live set of camera values (m_data) toward
 * target values (m_tgt_data) that come from a per-mode data table entry, then placing the camera
 * from the eased values. Load must run before Init: it reparents the camera under an animation rig
 * and finds the SkillManager that later checks read. Each Exec step runs mode-specific follow
 * logic, counts frames toward the mode's timeout, eases, and positions the camera. Mode switches
 * go through SetCamera, which copies the table entry, runs mode setup and fires a one-shot change
 * event. Skill methods save and restore framing through a work record, and drag, press and pinch
 * input is passed to listeners and to the base camera.
 */
using UnityEngine;
using System.Collections;
using System;

public class BtlCamera : GameCamera
{
	/// <summary>
	/// Battle-start zoom is 17 for one battle line in total plus 5 for each extra line, so three
	/// lines give 17 + 5 * 2 = 27.
	/// </summary>
	const float MIN_ZOOM_SIZE = 17.0f;
	const float ZOOM_SIZE_PER_LINE = 5.0f;
	/// <summary>
	/// Pitch offset in degrees that ReadySkill applies through SetAddAngleX.
	/// </summary>
	public const float SKILL_CAMERA_ANG_X = 15.0f;

	public GameObject			m_camera_anim_obj;
	public BTL_CAMERA			m_mode = BTL_CAMERA.NONE;
	/// <summary>
	/// Frames since the last mode switch, compared against GetChangeFrame to trigger the mode's
	/// next_id.
	/// </summary>
	private int					m_frame;

	/// <summary>
	/// Offsets accumulated from the speed fields each step and added on top of the target values
	/// before easing.
	/// </summary>
	private float				m_add_ang_x = 0.0f;
	private float				m_add_ang_y = 0.0f;
	private float				m_add_height  = 0.0f;
	private float				m_add_width   = 0.0f;
	private float				m_add_size    = 0.0f;

	/// <summary>
	/// Current eased values actually applied to the camera; m_tgt_data below holds the values they
	/// ease toward.
	/// </summary>
	public BtlCameraData		m_data        = null;
	public BtlCameraData		m_tgt_data    = null;
	public BtlCameraMoveRange	m_move_range  = null;
	public event System.Action	eventChangeCamera;
	public event System.Action	eventClick;
	public event System.Action<bool> eventPress = null;
	public event System.Action	eventDragStart = null;
	public event System.Action<Vector2> eventDrag = null;
	public event System.Action<Vector2, Vector2, float> eventPinchMove = null;

	private Vector3				m_tgt_pos;

	/// <summary>
	/// Index into m_tgt_data.cam_mot_id of the motion currently playing on the animation rig.
	/// </summary>
	private int					m_cam_mot_idx;
	/// <summary>
	/// Per-step speeds that feed the m_add_* offsets; Exec_GAME cuts them to a tenth every step so
	/// they die out.
	/// </summary>
	private Vector3				m_cam_spd           = Vector3.zero;
	private float				m_cam_zoom_spd      = 0.0f;
	private Vector3				m_cam_ang_spd       = Vector3.zero;

	/// <summary>
	/// Rate ramp state for ExecChangeRateSmoothly; a target of zero means no ramp is running.
	/// </summary>
	private float				m_smoothly_tgt_rate     = 0.0f;
	private float				m_smoothly_increment_rate = 0.0f;

	public float				CAM_SPD_RATE        = 0.3f;
	public float				CAM_ZOOM_SPD_RATE   = 2.0f;
	public float				CAM_ANG_SPD_RATE    = 0.3f;
	public float				DEF_CAM_POS_OFFSET_HEIGHT = 5.0f;
	public float				DEF_CAM_POS_OFFSET_WIDTH  = 0.0f;

	/// <summary>
	/// Size and front-line distance captured when a battle-start mode is prepared, used to
	/// interpolate the zoom as the fronts close in.
	/// </summary>
	private float				m_initial_size      = 0.0f;
	private float				m_initial_dist      = 0.0f;

	/// <summary>
	/// Mode that SetInverseData switches to after reading the camera placement back into the data.
	/// </summary>
	private BTL_CAMERA			m_inverse_next_mode;

	private float				m_zoom_size			= 0.0f;
	private bool				m_zoom_move_enable	= false;

	private SkillManager		m_skill_manager;
	private Transform			m_skill_tgt_trans;
	private Transform			m_skill_owner_trans;
	/// <summary>
	/// Extra frames added to the mode timeout, set by SetCameraForSkill after the switch.
	/// </summary>
	private int					m_skill_start_wait	= 0;
	private SkillWorkData       m_skill_work        = null;
	/// <summary>
	/// Set when a line-update camera was requested while a skill camera was active; EndSkill then
	/// switches to BATTLE_UPDATE_LINE.
	/// </summary>
	private bool				m_skill_after_update_line	= false;

	public bool					DragMovable { get; set; }

	/// <summary>
	/// Snapshot of the framing taken before a skill so it can be restored afterwards.
	/// </summary>
	class SkillWorkData
	{
		public float		height;
		public float		width;
		public float		size;
	}

//*****************************************************************************
#region Method
	//GameCameraから移植
	public void Load()
	{
		string path = BtlDef.OTHER_MDL_PATH + "camera_animation.prefab";
		GameObject anim_obj = ResourceLoader.Load(path) as GameObject;
		m_camera_anim_obj = SceneManager.Instantiate(anim_obj) as GameObject;
		if (BtlMain.GetBtlMain()) {
			m_camera_anim_obj.transform.parent = BtlMain.GetBtlMain().gameObject.transform;
		}

		// Each child of the rig becomes the camera's parent in turn, so the camera ends up under
		// the last child.
		foreach (Transform trans in m_camera_anim_obj.transform)
		{
			this.gameObject.transform.parent = trans;
		}
		// The SkillManager found here is read by IsSkillReady and the SKILL_SHOOT_ACTION branch,
		// so those need Load to have run.
		m_skill_manager = this.gameObject.GetComponentInChildren<SkillManager>();

		if (m_move_range)
		{
			BtlCameraMoveRange.Type type = (BtlMain.GetBtlMain().IsFortBattle() ? BtlCameraMoveRange.Type.Fort : BtlCameraMoveRange.Type.Normal);
			m_move_range.Load(type);
		}
	}

	public void Init()
	{
		m_mode = BTL_CAMERA.NONE;
		m_frame = 0;

		m_camera.orthographic = true;
		m_add_ang_x = 0.0f;
		m_add_ang_y = 0.0f;
		m_tgt_pos = Vector3.zero;

		m_tgt_data = new BtlCameraData ();
		m_data = new BtlCameraData ();
		// The NONE entry supplies the size limits and distance, and both data sets start equal so
		// the first step has no easing jump.
		BtlCameraData data = DataTableManager.GetData<BtlCameraData> ((int)m_mode);
		m_max_camera_size = data.max_size;
		m_min_camera_size = data.min_size;
		m_camera_distanse = data.dist;
		m_tgt_data.Copy (data);
		m_data.Copy(m_tgt_data);

		m_cam_spd = Vector3.zero;
		m_cam_zoom_spd = 0.0f;
		m_cam_ang_spd = Vector3.zero;

		m_add_height = 0.0f;
		m_add_width = 0.0f;
		m_add_size = 0.0f;
		m_cam_mot_idx = 0;

		m_add_height = 0.0f;
		m_add_width = 0.0f;
		m_data.height = m_add_height;
		m_data.width = m_add_width;

		m_initial_size = 0.0f;
		m_initial_dist = 0.0f;

		DragMovable = true;
		m_zoom_size = 0.0f;
		m_zoom_move_enable = true;

		m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;
		m_skill_work = null;
		m_skill_after_update_line = false;
		m_skill_start_wait = 0;

		// Drops every subscriber, including a RestoreSkillWork handler left from an earlier
		// SKILL_END switch.
		eventChangeCamera = null;
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void Exec()
	{
		Exec_GAME (false);
	}

	/// <summary>
	/// Builds the (width, height, depth) offset in the camera's local axes and rotates it into
	/// world space; the translation column of the product is that rotated vector.
	/// </summary>
	private Vector3 GetOffsetPos()
	{
		Matrix4x4 mat = Matrix4x4.TRS (new Vector3 (m_data.width, m_data.height, m_data.depth), Quaternion.identity, Vector3.one);
		Matrix4x4 mats = Matrix4x4.TRS (Vector3.zero, m_camera.transform.rotation, Vector3.one);
		return (mats * mat).GetColumn (3);
	}

	private void Exec_GAME(bool force)
	{
		//移動中はスキップ
		if (IsMoving() && CanMoveCamera()) {
			SetInverseData();
			return;
		}

		//バトル中はスキルカメラ待機状態の時はクロスフェードでしかカメラ動かない
		bool isSkillReady = IsSkillReady();
		// Lerp factor for this step: with 0.3, a size of 20 easing toward 10 becomes 17; a factor
		// of 1 snaps straight to the target.
		float rate = (isSkillReady ? 0.5f : GetRate() );			//追従係数
		if (force) {
			rate = 1.0f;
		}

		// The frame counter is frozen while a skill is waiting, so the mode timeout cannot expire
		// during the wait.
		m_frame = m_frame + (isSkillReady? 0 : 1);

		//実際にカメラを操作する処理を呼び出す
		ExecByBtlCameraMode ();

		//モードの変更処理
		int change_frame = GetChangeFrame();
		// A change frame of 0 means the mode never times out on its own.
		if (change_frame != 0 && m_frame >= change_frame) {
			SetCamera(m_tgt_data.next_id);
		}

		//モーションがある場合は再生
		if (m_cam_mot_idx < (BtlDef.CAM_MOT_COUNT_MAX - 1) &&
			m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE && 
			!m_camera_anim_obj.animation.isPlaying) {

			m_cam_mot_idx++;
			if (m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE) {
				SetCameraAnimation (m_tgt_data.cam_mot_id [m_cam_mot_idx]);
			}
		}

		//角度調整
		if (m_data.angle_y > 180)
		{
			m_data.angle_y -= 360;
		}
		if (m_add_ang_y > 180)
		{
			m_add_ang_y -= 360;
		}

		//Y軸角度調整
		if (m_add_ang_y >= 0)
		{
			if (m_data.angle_y < -180)
			{
				m_data.angle_y = 360 + m_data.angle_y;
			}
		}
		else
		{
			if (m_data.angle_y > 180)
			{
				m_data.angle_y = m_data.angle_y - 360;
			}
		}

		//原因不明だが、実際に移動させる数値が小さすぎるので、対処
		//再生した時の値は適正なのに、ゲームの世界では小さくなる現象
		float adjust_rate = 20.0f;
		// Pan speed is scaled by the current size so a drag covers a similar screen share at any
		// zoom; speed 1 at size 20 adds 1 unit.
		m_add_height += m_cam_spd.y * m_data.size / adjust_rate;
		m_add_width += m_cam_spd.x * m_data.size / adjust_rate;
		m_add_size += m_cam_zoom_spd;
		m_add_ang_x += m_cam_ang_spd.x;
		m_add_ang_y += m_cam_ang_spd.y;
		// Keeps target size plus offset between the limits: with target 20, min 10 and max 40, the
		// offset stays within -10..20.
		m_add_size = Mathf.Clamp(m_add_size, - m_tgt_data.size + m_min_camera_size, -m_tgt_data.size + m_max_camera_size);

		float work_add_height = m_add_height;
		float work_add_width = m_add_width;
		float work_add_size = m_add_size;
		float work_add_ang_x = m_add_ang_x;
		float work_add_ang_y = m_add_ang_y;
		// off_type ignores some offsets for this step without discarding the accumulated values.
		switch (m_tgt_data.off_type)
		{
		default:
		case CAMERA_OFF_TYPE.NONE:
			break;
		case CAMERA_OFF_TYPE.XZ_OFF:
			work_add_height = 0.0f;
			work_add_width  = 0.0f;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:
			work_add_size = 0.0f;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:
			work_add_height = 0.0f;
			work_add_width  = 0.0f;
			work_add_size   = 0.0f;
			break;
		}

		//移動差分を減らす
		m_cam_spd *= 0.1f;
		m_cam_ang_spd *= 0.1f;
		m_cam_zoom_spd *= 0.1f;

		//目標値に追従させる
		m_data.dist = Mathf.Lerp(m_data.dist, m_tgt_data.dist, rate);
		m_data.size = Mathf.Lerp(m_data.size, m_tgt_data.size + work_add_size, rate);
		m_data.height = Mathf.Lerp(m_data.height, m_tgt_data.height + work_add_height, rate);
		m_data.width = Mathf.Lerp(m_data.width, m_tgt_data.width + work_add_width, rate);
		m_data.depth = Mathf.Lerp(m_data.depth, m_tgt_data.depth, rate);
		m_data.angle_x = Mathf.Lerp(m_data.angle_x, m_tgt_data.angle_x + work_add_ang_x, rate);
		m_data.angle_y = Mathf.Lerp(m_data.angle_y, m_tgt_data.angle_y + work_add_ang_y, rate);
		m_data.angle_z = Mathf.Lerp(m_data.angle_z, m_tgt_data.angle_z, rate);

		//カメラ回転とズーム
		m_camera.transform.rotation = Quaternion.Euler (m_data.angle_x, m_data.angle_y, m_data.angle_z);
		m_camera.orthographicSize = m_data.size;

		Vector3 off_pos = GetOffsetPos();

		// The camera sits dist units behind the offset point along its own forward axis.
		Vector3 result_pos = off_pos - m_camera.transform.forward * m_data.dist;
		m_tgt_pos = result_pos;

		//移動開始
		m_camera.transform.position = m_tgt_pos;
	}

	/// <summary>
	/// Sets the target pan so pos is framed, plus the given offsets; a positive limit caps the
	/// change per call, so a target width of 3 and a computed 10 with limit 2 gives 5.
	/// </summary>
	public void ExecAutoMove(Vector3 pos, float offset_width = 0.0f, float offset_height = 0.0f, float limit_move_amount = 0.0f)
	{
		float width, height;
		CalcMoveAmount(out width, out height, pos);

		width += offset_width;
		height += offset_height;

		if (limit_move_amount > 0.0f)
		{
			float diff_width = width - m_tgt_data.width;
			float diff_height = height - m_tgt_data.height;
			width = m_tgt_data.width + Mathf.Clamp(diff_width, - limit_move_amount, limit_move_amount);
			height = m_tgt_data.height + Mathf.Clamp(diff_height, - limit_move_amount, limit_move_amount);
		}

		m_tgt_data.width = width;
		m_tgt_data.height = height;

		// Records the offsets used, including the accumulated adds, into the public default offset
		// fields.
		DEF_CAM_POS_OFFSET_HEIGHT = offset_height + m_add_height;
		DEF_CAM_POS_OFFSET_WIDTH = offset_width + m_add_width;
	}

	/// <summary>
	/// Converts the screen-space gap between the camera's own position and pos into world units
	/// along the camera's x and y axes.
	/// </summary>
	private void CalcMoveAmount(out float width, out float height, Vector3 pos)
	{
		width = 0.0f;
		height = 0.0f;

		pos += GetOffsetPos();

		//ズーム値を考慮で調整
		float ortho_size = m_camera.orthographicSize;
		// An orthographic view is 2 * size units tall, so size 10 on a 1000-pixel-high screen
		// gives 0.02 units per pixel; width is scaled by the aspect ratio.
		float size_width = (ortho_size * 2.0f / Screen.width) * m_camera.aspect;
		float size_height = (ortho_size * 2.0f / Screen.height);

		//カメラのワールドスクリーン位置
		Vector3 cam_screen_pos = m_camera.WorldToScreenPoint (m_camera.transform.position);

		//座標のワールドスクリーン位置
		Vector3 screen_pos = m_camera.WorldToScreenPoint (pos);

		//移動量を計算
		width = - ((cam_screen_pos.x - screen_pos.x) * size_width);
		height = - ((cam_screen_pos.y - screen_pos.y) * size_height);
	}

	/// <summary>
	/// Starts the follow rate at start_rate and lets ExecChangeRateSmoothly raise it by
	/// increment_rate per call until it passes tgt_rate.
	/// </summary>
	public void SetChangeRateSmoothly(float start_rate, float tgt_rate, float increment_rate)
	{
		m_tgt_data.rate = start_rate;
		m_smoothly_tgt_rate = tgt_rate;
		m_smoothly_increment_rate = increment_rate;
	}

	public void ExecChangeRateSmoothly()
	{
		// With start 0.01, target 0.3 and step 0.1, the rate goes 0.11, 0.21, 0.31 and is then
		// pinned at 0.3, which also ends the ramp.
		if (m_smoothly_tgt_rate > 0)
		{
			m_tgt_data.rate += m_smoothly_increment_rate;

			//intなので、フレーム数が余り等で不足する可能性があるので、近似値で替える。
			if (m_tgt_data.rate > m_smoothly_tgt_rate)
			{
				m_tgt_data.rate = m_smoothly_tgt_rate;
				m_smoothly_tgt_rate = 0.0f;
				m_smoothly_increment_rate = 0.0f;
			}
		}
	}

	/// <summary>
	/// Switches mode and immediately snaps the camera with a rate of 1.
	/// </summary>
	public void SetForceCamera(BTL_CAMERA id)
	{
		SetCamera(id);
		Exec_GAME(true);
	}

	/// <summary>
	/// For modes whose off_type disables pan or size, the previous target pan or size survives the
	/// switch instead of taking the table values.
	/// </summary>
	public void SetCamera(BTL_CAMERA id)
	{
		//サイズ、高さ、幅は固定
		float width = m_tgt_data.width;
		float height = m_tgt_data.height;
		float size = m_tgt_data.size;

		_SetCamera(id);

		switch (m_tgt_data.off_type)
		{
		default:
		case CAMERA_OFF_TYPE.NONE:
			break;
		case CAMERA_OFF_TYPE.XZ_OFF:
			m_tgt_data.width = width;
			m_tgt_data.height = height;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:
			m_tgt_data.size = size;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:
			m_tgt_data.width = width;
			m_tgt_data.height = height;
			m_tgt_data.size = size;
			break;
		}
	}

	private void _SetCamera(BTL_CAMERA id)
	{
		BtlCameraData data = DataTableManager.GetData<BtlCameraData> ((int)id);
		// Size limits change only when the entry sets update_min_max_size to 1; otherwise the
		// previous limits stay.
		if (data.update_min_max_size == 1) {
			m_max_camera_size = data.max_size;
			m_min_camera_size = data.min_size;
		}
		m_camera_distanse = data.dist;

		//カメラデータ更新
		m_tgt_data.Copy(data);

		//モード変更
		m_mode = id;
		m_frame = 0;
		m_cam_mot_idx = 0;
		// The start wait is reset here, so SetCameraForSkill must set it after switching.
		m_skill_start_wait = 0;

		//デフォルト値の設定
		PrepareByCameraMode ();

		//モーション更新
		if (m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE) {
			SetCameraAnimation(m_tgt_data.cam_mot_id[m_cam_mot_idx]);
		}

		// Subscribers run once and are then cleared; a handler added by PrepareByCameraMode for
		// SKILL_END therefore runs during this same switch.
		if (eventChangeCamera != null) {
			eventChangeCamera();
			eventChangeCamera = null;
		}
	}

	public void SetCameraForUpdateBtlLine()
	{
		// During a skill the line-update camera is deferred until EndSkill.
		if (IsSkillPlayMode()) {
			m_skill_after_update_line = true;
		}
		else {
			SetCamera(BTL_CAMERA.BATTLE_UPDATE_LINE);
		}
	}
	
	public void SetCameraForSkill(BTL_CAMERA id, int start_wait, Transform skill_owner_trans, Transform skill_tgt_trans = null)
	{
		m_skill_owner_trans = skill_owner_trans;
		m_skill_tgt_trans = skill_tgt_trans;

		// Removes any pending restore handler so it cannot run on the skill's own camera switch.
		eventChangeCamera -= RestoreSkillWork;

		if (id == BTL_CAMERA.NONE) {
			id = BTL_CAMERA.SKILL_NORMAL;
		}

		if (id == BTL_CAMERA.SKILL_NORMAL) {
			MoveTargetPos(skill_owner_trans.position);
		}
		else if (id == BTL_CAMERA.SKILL_RANGE) {
			MoveTargetPos(skill_owner_trans.position);
		}

		//移動ライン更新完了後にスキルが動いていた場合は、更新終了後通常スキルに復帰させる
		if (m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE)
		{
			m_skill_after_update_line = true;
		}

		SetCamera(id);
		m_skill_start_wait = start_wait;
	}

	public void ReadySkill(Vector3 hero_pos)
	{
		// The snapshot is taken only when none exists, so repeated readies keep the framing from
		// before the first one.
		SetSkillWork();

		MoveTargetPos(hero_pos);
		SetAddAngleX(SKILL_CAMERA_ANG_X);
	}

	/// <summary>
	/// A deferred line update takes priority and ramps the follow rate up from 0.01; a skill that
	/// is still waiting or playing keeps its camera; otherwise a saved snapshot leads to SKILL_END.
	/// </summary>
	public void EndSkill()
	{
		//移動ラインが描写済みでスキルが実行されていた場合は、移動ライン描画撮影を行う
		if (m_skill_after_update_line)
		{
			SetCamera(BTL_CAMERA.BATTLE_UPDATE_LINE);
			float inc_rate = m_tgt_data.rate / BtlDef.EXCEL_FRAME_RATE;
			SetChangeRateSmoothly(0.01f, m_tgt_data.rate, inc_rate);

			ClearSkillWork();
			m_skill_after_update_line = false;
		}
		else if (IsSkillReady() || IsSkillPlayMode()) {
			return;
		}
		else if (m_skill_work != null)
		{
			SetCamera(BTL_CAMERA.SKILL_END);
			//restoreはイベント登録で
		}
	}

	public void CancelSkill()
	{
		// In line-update mode only the snapshot is dropped; during skill play the camera recenters
		// on the target, or on the owner if there is no target.
		if (m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE) {
			m_skill_work = null;
		}
		else if (IsSkillPlayMode()) {
			//カメラの位置だけ戻す
			if (m_skill_tgt_trans != null)
			{
				MoveTargetPos(m_skill_tgt_trans.position);
			}
			else if (m_skill_owner_trans != null)
			{
				MoveTargetPos(m_skill_owner_trans.position);
			}
		}
		else if (m_skill_work != null)
		{
			SetCamera (BTL_CAMERA.SKILL_CANCEL);
		}
	}

	public bool IsSkillPlayMode()
	{
		return m_mode == BTL_CAMERA.SKILL_NORMAL ||
			   m_mode == BTL_CAMERA.SKILL_NORMAL_ACTION ||
			   m_mode == BTL_CAMERA.SKILL_RANGE ||
			   m_mode == BTL_CAMERA.SKILL_RANGE_ACTION ||
			   m_mode == BTL_CAMERA.SKILL_SHOOT ||
			   m_mode == BTL_CAMERA.SKILL_SHOOT_ACTION;
	}

	/// <summary>
	/// Replaces, rather than adds to, the accumulated pan offsets.
	/// </summary>
	public void SetCameraTargetPos(float width, float height, float off_width, float off_height)
	{
		m_add_height = height + off_height;
		m_add_width = width + off_width;
	}

	/// <summary>
	/// Inverts the placement in Exec_GAME by solving position = rotation * offset - forward * dist
	/// for the offset, and stores it in both data sets.
	/// </summary>
	public void SetInverseData()
	{
		m_tgt_pos = m_camera.transform.position;

		Vector3 tgt_pos = m_tgt_pos;
		Vector3 inverse_tgt_pos = (- tgt_pos) - m_camera.transform.forward * m_data.dist;
		Vector3 result_pos = Quaternion.Inverse(m_camera.transform.rotation) * inverse_tgt_pos;

		m_data.width = - result_pos.x;
		m_data.height = - result_pos.y;
		m_data.depth = - result_pos.z;
		m_tgt_data.width = - result_pos.x;
		m_tgt_data.height = - result_pos.y;
		m_tgt_data.depth = - result_pos.z;

		m_mode = m_inverse_next_mode;
		// Also turns off the automatic midpoint move of the battle-start modes.
		m_zoom_move_enable = false;
	}

	public bool CanMoveCamera()
	{
		if (m_tgt_data.lock_flag == 1 || !DragMovable) {
			return false;
		} else {
			return true;
		}
	}

	public void SetInitCamera()
	{
		BTL_CAMERA id = BTL_CAMERA.NONE;
		// PvP is checked before fort, so a battle that is both uses the PvP start camera.
		if (BtlMain.GetBtlMain().IsPvPBattle()) {
			id = BTL_CAMERA.BATTLE_INIT_PVP;
		} else {
			id = (BtlMain.GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_INIT_FORT : BTL_CAMERA.BATTLE_INIT);
		}

		SetForceCamera(id);
		Exec_GAME(true);
	}

	public void SetCameraAnimation(BTL_CAM_MOT_ID cam_mot_id)
	{
		// The motion id is used as an index into the clip name table.
		string name = CBtlCamMotionName.s_btl_cam_motion_name_tbl [(int)cam_mot_id];
		m_camera_anim_obj.animation.Play (name);
	}

	public void SetAddAngleX(float add_ang_x)
	{
		m_add_ang_x = add_ang_x;
	}

#region Private Method
	private void PrepareByCameraMode()
	{
		switch (m_mode)
		{
		case BTL_CAMERA.BATTLE_NORMAL:
			break;

		case BTL_CAMERA.BATTLE_INIT_PVP:
			ExecAutoMove(Vector3.zero, m_tgt_data.offset_width, m_tgt_data.offset_height);
			break;

		case BTL_CAMERA.BATTLE_WAIT_QUEST:
			//船隊戦の場合ラインが一つだけならスキップ
			if (BtlMain.GetBtlMain().IsShipBattle()) {
				bool is_multi_line = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_line_manager.HasMultiLine();
				if (!is_multi_line) {
					// With a single enemy line, the wait camera is skipped straight to the ready
					// camera.
					SetForceCamera(BTL_CAMERA.BATTLE_READY_QUEST);
				}
			}
			break;

		case BTL_CAMERA.BATTLE_START:
		case BTL_CAMERA.BATTLE_START_FORT:
			// Any pinch hands control to BATTLE_NORMAL; each time a start mode is prepared,
			// another handler is added.
			eventPinchMove += delegate(Vector2 arg1, Vector2 arg2, float arg3) {
				m_mode = BTL_CAMERA.BATTLE_NORMAL;										//モード変更
				m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;
			};

			m_zoom_size = GetBtlStartZoomSize();

			BtlPlayer a_player = BtlMain.GetBtlMain ().GetBtlPlayerAD(AD_TYPE.ATTACK);
			Vector3 start_attack_front_pos = a_player.m_ship_manager.CalcMyFrontLine();				//攻め開始地点
			Vector3 start_defense_front_pos = a_player.m_ship_manager.CalcEnemyFrontLine();				//守り開始地点
			// Distance between the two front lines at battle start, the baseline for the zoom
			// interpolation.
			m_initial_dist = Vector3.Distance(start_attack_front_pos, start_defense_front_pos);	//戦闘開始時の切り替え距離を算出
			m_initial_size = m_data.size;
			// The inverse mode becomes the start mode, so reading back a drag keeps the start
			// behavior.
			m_inverse_next_mode = m_mode;
			break;

		case BTL_CAMERA.SKILL_END:
			eventChangeCamera += RestoreSkillWork;
			break;
		}
	}

	private void ExecByBtlCameraMode()
	{
		switch (m_mode)
		{
		case BTL_CAMERA.BATTLE_NORMAL:
			break;

		case BTL_CAMERA.BATTLE_START:
		case BTL_CAMERA.BATTLE_START_FORT:
			//インバーズモードは実行されない
			if(BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE) {
				break;
			}
			if (BtlMain.GetBtlMain().m_skill_manager.m_skill_stop) {
				break;
			}

			//敵拡大処理
			BtlPlayer a_player = BtlMain.GetBtlMain ().GetBtlPlayerAD(AD_TYPE.ATTACK);

			//コスト撤退防止
			if (a_player.m_ship_manager.LiveCount < 1) {
				break;
			}

			BtlPlayer d_player = BtlMain.GetBtlMain ().GetBtlPlayerAD(AD_TYPE.DEFENSE);
			//コスト撤退防止
			if (d_player.m_ship_manager.LiveCount < 1) {
				break;
			}

			Vector3 my_front_pos = a_player.m_ship_manager.CalcMyFrontLine();
			Vector3 enemy_front_pos = d_player.m_ship_manager.CalcMyFrontLine();

			//現在のサイズが目標値になるまで計算
			if (m_data.size > m_zoom_size)
			{
				float dist = Vector3.Distance(my_front_pos, enemy_front_pos);
				// With a start distance of 40 and a current one of 10, the rate is 0.75, so sizes
				// 30 to 20 give 22.5; Mathf.Lerp clamps a negative rate to the start size.
				float rate = (1.0f - (dist / m_initial_dist));
				float size = Mathf.Lerp(m_initial_size, m_zoom_size, rate);
				// The target size only ever shrinks here.
				if (m_data.size > size)
				{
					m_tgt_data.size = size;
				}
			}

			//移動
			if (m_zoom_move_enable)
			{
				// Follows the midpoint between the fronts, moving at most 2 units per step on each
				// axis.
				Vector3 avg = Vector3.Lerp(my_front_pos, enemy_front_pos, 0.5f);
				ExecAutoMove(avg, 0.0f, 0.0f, 2.0f);
			}
			break;

		case BTL_CAMERA.BATTLE_UPDATE_LINE:
			//インバーズモードは実行されない
			if(BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE) {
				break;
			}
			if (BtlMain.GetBtlMain().m_skill_manager.m_skill_stop) {
				break;
			}

			BtlPlayer a_player_update = BtlMain.GetBtlMain ().GetBtlPlayerAD (AD_TYPE.ATTACK);
			//コスト撤退防止
			if (a_player_update.m_ship_manager.LiveCount < 1) {
				break;
			}
			BtlPlayer d_player_update = BtlMain.GetBtlMain ().GetBtlPlayerAD (AD_TYPE.DEFENSE);
			//コスト撤退防止
			if (d_player_update.m_ship_manager.LiveCount < 1) {
				break;
			}

			Vector3 my_front_pos_update = a_player_update.m_ship_manager.CalcMyFrontLine ();
			Vector3 enemy_front_pos_update = d_player_update.m_ship_manager.CalcMyFrontLine ();
			Vector3 avg_update = Vector3.Lerp (my_front_pos_update, enemy_front_pos_update, 0.5f);
			ExecAutoMove (avg_update, 0.0f, 0.0f, 2.0f);
			// Advances the rate ramp that EndSkill may have started.
			ExecChangeRateSmoothly ();
			break;

		case BTL_CAMERA.SKILL_SHOOT_ACTION:
			//弾着タイミングのカメラスキル
			if (m_skill_manager.m_skill_stop == false)
			{
				if (m_skill_tgt_trans) {
					ExecAutoMove (GetTargetPosition (m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height);
				}
			}
			break;

		default:
			// Other modes follow the table's target type, if they have one.
			if (m_tgt_data.target_type != CAMERA_TARGET_TYPE.NONE)
			{
				ExecAutoMove(GetTargetPosition(m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height);
			}
			break;
		}
	}

	private void SetSkillWork()
	{
		if (m_skill_work == null)
		{
			m_skill_work = new SkillWorkData();
			m_skill_work.height = m_data.height;
			m_skill_work.width = m_data.width;
			m_skill_work.size = m_data.size;
		}
	}

	/// <summary>
	/// Restores the snapshot if there is one; otherwise it freezes targets at the current values so
	/// nothing jumps.
	/// </summary>
	private void RestoreSkillWork()
	{
		if (m_skill_work != null)
		{
			//予備動作中はスキルオーナを注視しているが、移動時に移動先も見れるように予備動作前の値を復帰させる
			m_tgt_data.width = m_skill_work.width;
			m_tgt_data.height = m_skill_work.height;
			m_tgt_data.size = m_skill_work.size;
			ClearSkillWork();
		}
		else
		{
			//移動ラインが再描画される場合は、現在の値に復帰して滑らかに移動する
			m_tgt_data.width = m_data.width;
			m_tgt_data.height = m_data.height;
			m_tgt_data.size = m_data.size;
		}
	}

	private void ClearSkillWork()
	{
		m_skill_work = null;
	}

	private bool IsSkillReady()
	{
		// A skill is waiting when the skill manager is stopped but no skill is playing.
		return m_skill_manager.m_skill_stop && (! m_skill_manager.IsSkillPlaying());
	}

	private void MoveTargetPos(Vector3 target_pos)
	{
		StopCoroutine( _MoveTargetPos( Vector3.zero ) );
		StartCoroutine( _MoveTargetPos( target_pos ) );
	}

	/// <summary>
	/// Waits until the camera stops moving, clears the pan offsets, then frames target_pos.
	/// </summary>
	IEnumerator _MoveTargetPos(Vector3 target_pos)
	{
		while (IsMoving ()) {
			yield return null;
		}

		SetCameraTargetPos (0.0f, 0.0f, 0.0f, 0.0f);
		ExecAutoMove (target_pos, 0.0f, 0.0f);
	}

	private Vector3 GetTargetPosition(CAMERA_TARGET_TYPE type)
	{
		switch (type)
		{
		case CAMERA_TARGET_TYPE.NONE:
		default:
			return Vector3.zero;
		case CAMERA_TARGET_TYPE.ATTACK_INIT_POS:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.PLAYER).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_INIT_POS:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_END_LINE:
			return BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_ship_manager.CalcMyEndLine();
		case CAMERA_TARGET_TYPE.SKILL_TARGET:
			// These two cases read the transforms set by SetCameraForSkill.
			return m_skill_tgt_trans.position;
		case CAMERA_TARGET_TYPE.SKILL_OWNER:
			return m_skill_owner_trans.position;
		}
	}

	private float GetBtlStartZoomSize()
	{
		// Fort and monster battles keep the table size; other battles count the battle lines of
		// every player.
		if (BtlMain.GetBtlMain().IsFortBattle() || BtlMain.GetBtlMain().IsMonsterBattle()) {
			return m_tgt_data.size;
		}
		else
		{
			int max_line = 0;
			foreach (BtlPlayer player in BtlMain.GetBtlMain().m_player)
			{
				max_line += player.m_ship_manager.BtlLineCount;
			}
			return (MIN_ZOOM_SIZE + (ZOOM_SIZE_PER_LINE * (max_line - 1)));
		}
	}

	private float GetRate()
	{
		if (m_mode == BTL_CAMERA.SKILL_END) {
			// In SKILL_END the follow rate scales with the time speed.
			return ((float)m_tgt_data.rate * BtlDef.TIME_SPEED);
		}
		return ((float)m_tgt_data.rate);
	}

	private int GetChangeFrame()
	{
		int change_frame = m_tgt_data.time;

		//スキル実行中とスキル終了のカメラを倍速時に早くする。
		if (IsSkillPlayMode() || m_mode == BTL_CAMERA.SKILL_END) {
			switch (BtlDef.TIME_SPEED)
			{
			default:
			case 1:
				break;
			case 2:
				// Timeout 60 at speed 2 gives 30, and at speed 3 gives round(19.8) = 20; a start
				// wait of 10 then adds 10.
				change_frame = Mathf.RoundToInt(change_frame * 0.5f);
				break;
			case 3:
				change_frame = Mathf.RoundToInt(change_frame * 0.33f);
				break;
			}
		}

		return (change_frame + m_skill_start_wait);
	}
#endregion
#endregion

	public override void OnDrag(Vector2 delta)
	{
		// Listeners always receive the drag, but the base camera moves only when the mode allows
		// it.
		if (eventDrag != null) {
			eventDrag(delta);
		}
		if (CanMoveCamera()) {
			base.OnDrag(delta);

			Vector3 constrainOffset = CalculateConstrainOffset();
			// Any overshoot beyond the allowed range is pushed back and momentum is cleared so the
			// drag does not carry on.
			if (constrainOffset.sqrMagnitude > 0.00001f)
			{
				m_transform.position -= constrainOffset;
				m_momentum = Vector2.zero;
			}
		}
	}

	public override void OnPress(bool sw)
	{
		if (eventPress != null) {
			eventPress(sw);
		}
		if (CanMoveCamera()) {
			base.OnPress(sw);
		}
	}

	public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if (eventPinchMove != null) {
			eventPinchMove(fingerPos1, fingerPos2, delta);
		}
		base.OnPinchMove(fingerPos1, fingerPos2, delta);

		// Copies the new size into both data sets so easing does not pull the pinch zoom back.
		m_tgt_data.size = m_camera.orthographicSize;
		m_data.size = m_camera.orthographicSize;
	}

	void OnClick()
	{
		// Forwards the click to listeners, if any are registered.
		if (eventClick != null) {
			eventClick();
		}
	}

	void OnDragStart()
	{
		// Forwards the drag start to listeners, if any are registered.
		if (eventDragStart != null) {
			eventDragStart();
		}
	}
}
