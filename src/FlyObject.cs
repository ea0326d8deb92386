/*
 * Runs one flying attack object in battle: it moves under its own speed, homing and gravity,
 * checks what it hits, drives up to three effects, and can spawn follow-on flying objects when it
 * ends. Load binds table data and a model for a fly id, and Init resets the per-flight state. Load
 * must run first, because Init writes into the effect arrays that Load allocates. SetFlyData then
 * starts a flight in the WAIT state, and each Exec call moves it through ExecWait, StartFly and
 * ExecPlay until SetLifeEnd or SetHitCount set END. m_fly_data is shared by every step, and
 * m_eff_idx/m_eff_uniq are the handles passed to the effect manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyObject : MonoBehaviour
{
	/// <summary>
	/// The effect arrays and every effect loop in this class use the literal 3, which matches this
	/// count.
	/// </summary>
	public const int FLY_EFFECT_COUNT = 3;
	/// <summary>
	/// Effect id played on a target whose passive blocks piercing, when this object is a piercing
	/// kind (see AttackFlyCollision).
	/// </summary>
	private const int EFF_PIRCE_GUARD = 272;
	/// <summary>
	/// Lifecycle state: WAIT while the launch delay counts down, PLAY while flying, END once
	/// finished. IsCalc and IsAttackCalc read it.
	/// </summary>
	public FLY_FLAG m_flag;
	public int m_attack_id;
	public AttackData m_attack_data;
	public int m_fly_id;
	public CModelBase m_model_base;
	/// <summary>
	/// Effect-manager handles, one per table effect slot. -1 marks an empty slot after Init.
	/// </summary>
	public int[] m_eff_idx;
	public int[] m_eff_uniq;
	public int m_owner_pl_idx;
	public BtlObject m_owner;
	/// <summary>
	/// Remaining flight time in seconds. ExecPlay counts it down, and the flight ends on the first
	/// frame that finds it at or below zero.
	/// </summary>
	public float m_life;
	/// <summary>
	/// Seconds spent in PLAY. AttackFlyCollision passes it to BtlFunc.IsAttackHitSec to decide
	/// which hit entries are active.
	/// </summary>
	public float m_sec;
	public float m_wait_time;
	public float m_wait_draw_off_time;
	/// <summary>
	/// Velocity in units per second. ExecPlay adds m_speed times the frame time to the position
	/// every frame.
	/// </summary>
	public Vector3 m_speed;
	public Vector3 m_accel;
	public Quaternion m_qua;
	/// <summary>
	/// Heading in degrees around Y. The heading vector is (sin, 0, cos), so 0 faces +Z and 90 faces
	/// +X.
	/// </summary>
	public float m_rot_y;
	public float m_scale;
	public int m_hit_count;
	public float m_homing_time;
	public float m_homing_wait;
	/// <summary>
	/// Largest turn in degrees that one homing step may make. It starts at the table's ho_kaku and
	/// is multiplied by ho_gensui before each step.
	/// </summary>
	public float m_now_ho_kaku;
	public float m_add_rot_y;
	/// <summary>
	/// Collision grace time in seconds. SetFlyData sets it to five table frames and ExecPlay counts
	/// it down; IsCollisionOK returns false until it reaches zero.
	/// </summary>
	public float m_coli_off_timer;
	public BtlObject m_tgt_btl_obj;
	public int m_attack_uniq;
	public Vector3 m_tgt_tap_pos;
	public float m_cam_mot_wait;
	public bool m_cam_mot_end;
	public AttackFlyData m_fly_data;
	/// <summary>
	/// Landing offset relative to m_hit_ship, with its angle in the next field.
	/// RevisionTargetPosition turns these into a world point that follows the ship.
	/// </summary>
	public Vector3 m_randing_offset_pos;
	public float m_randing_offset_roty;
	public Ship m_hit_ship;
	public int m_tap_pl_idx;
	public int m_tap_ship_idx;
	public int m_tap_cell_idx;
	/// <summary>
	/// When true, timing uses BtlFunc.GetFrameTime(true), and the object, its effects and its model
	/// are registered with the skill manager.
	/// </summary>
	public bool m_no_time_stop;
	/// <summary>
	/// The effect returned by the last SetEffect call in StartFly. When several slots are used,
	/// this is the one from the highest slot.
	/// </summary>
	public BtlEffect m_btl_effect;
	public Transform m_eff_node_trans;
	/// <summary>
	/// Reused for every hit query, so each query overwrites the values of the previous one.
	/// </summary>
	public HitBtlObjectGetData m_last_hit_get_data;
	
	/// <summary>
	/// Deactivates the object and loads its table row. A model is created only when mdl is not
	/// "none". The effect node is the object's own transform for "vector", a named model node
	/// otherwise, or null.
	/// </summary>
	public void Load(int owner_pl_idx, int fly_id, GameObject mdl_prefab)
	{
		gameObject.SetActive(false);
		m_fly_id = fly_id;
		m_owner_pl_idx = owner_pl_idx;
		m_eff_node_trans = null;
		m_fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
		if (m_fly_data.mdl != "none")
		{
			m_model_base = new CModelBase();
			m_model_base.Load(mdl_prefab, base.transform);
			if (m_fly_data.eff_node == "vector")
			{
				m_eff_node_trans = base.transform;
			}
			else if (m_fly_data.eff_node != "none")
			{
				m_eff_node_trans = m_model_base.GetNodeTransform(m_fly_data.eff_node);
			}
		}
		// Allocated once here. Init and SetFlyData only rewrite the contents.
		m_eff_idx = new int[3];
		m_eff_uniq = new int[3];
		m_last_hit_get_data = new HitBtlObjectGetData();
	}

	/// <summary>
	/// Reads m_fly_data.mdl before clearing it. Release therefore needs a loaded object, and a
	/// second call with no Load in between would dereference null.
	/// </summary>
	public void Release()
	{
		if (m_fly_data.mdl != "none")
		{
			m_model_base.Release();
			m_model_base = null;
		}
		m_fly_data = null;
		gameObject.SetActive(false);
		m_fly_id = 0;
		m_owner_pl_idx = -1;
	}

	/// <summary>
	/// Needs the arrays from Load. m_no_time_stop starts true here; SetFlyData overwrites it with
	/// the caller's value.
	/// </summary>
	public void Init()
	{
		m_flag = FLY_FLAG.NONE;
		for (int i = 0; i < 3; i++)
		{
			m_eff_idx[i] = -1;
			m_eff_uniq[i] = -1;
		}
		m_life = 0f;
		m_wait_time = 0f;
		m_wait_draw_off_time = 0f;
		m_speed = Vector3.zero;
		m_accel = Vector3.zero;
		m_qua = Quaternion.identity;
		m_rot_y = 0f;
		m_scale = 1f;
		m_hit_count = 0;
		m_homing_time = 0f;
		m_homing_wait = 0f;
		m_now_ho_kaku = 0f;
		m_add_rot_y = 0f;
		m_coli_off_timer = 0f;
		m_sec = 0f;
		m_tgt_btl_obj = null;
		m_attack_uniq = -1;
		m_cam_mot_wait = 0f;
		m_cam_mot_end = false;
		m_no_time_stop = true;
		m_randing_offset_pos = Vector3.zero;
		m_hit_ship = null;
		m_btl_effect = null;
		m_tap_pl_idx = -1;
		m_tap_ship_idx = -1;
		m_tap_cell_idx = -1;
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public Quaternion GetRotation()
	{
		return transform.rotation;
	}

	/// <summary>
	/// Falls back to the object position when no effect node was found or configured.
	/// </summary>
	public Vector3 GetEffNodePos()
	{
		if (m_eff_node_trans != null)
		{
			return m_eff_node_trans.position;
		}
		return GetPosition();
	}
	
	public Quaternion GetEffNodeRotation()
	{
		if (m_eff_node_trans != null)
		{
			return m_eff_node_trans.rotation;
		}
		return GetRotation();
	}

	/// <summary>
	/// Starts a flight: it fills the per-flight state, turns table frame counts into seconds and
	/// leaves the object in WAIT until the wait time runs out. A debug parameter can add frames to
	/// the wait.
	/// </summary>
	public void SetFlyData(BtlObject owner, int attack_id, Vector3 _pos, float _rot_y, bool no_time_stop, BtlObject tgt_object, Ship tgt_ship, Vector3 tgt_tap_pos, Vector3 offset_pos, float rot_y = 0)
	{
		m_owner = owner;
		m_attack_id = attack_id;
		m_attack_data = DataTableManager.GetData<AttackData>(m_attack_id);
		transform.position = _pos;
		m_rot_y = _rot_y;
		m_flag = FLY_FLAG.WAIT;
		m_life = BtlFunc.ChangeFrame2Sec(m_fly_data.life, BtlDef.EXCEL_FRAME_RATE);
		m_wait_time = BtlFunc.ChangeFrame2Sec(m_fly_data.wait + BtlDebugParam.DBGPRM.FLY_ADD_WAIT_TIME, BtlDef.EXCEL_FRAME_RATE);
		// Five table frames of collision grace, converted to seconds like the other table timings.
		m_coli_off_timer = BtlFunc.ChangeFrame2Sec(5, BtlDef.EXCEL_FRAME_RATE);
		m_cam_mot_wait = BtlFunc.ChangeFrame2Sec(m_fly_data.cam_mot_wait, BtlDef.EXCEL_FRAME_RATE);
		m_cam_mot_end = false;
		m_sec = 0f;
		m_hit_count = 0;
		m_tgt_btl_obj = tgt_object;
		m_tgt_tap_pos = tgt_tap_pos;
		m_no_time_stop = no_time_stop;
		gameObject.SetActive(true);
		// A new id for each flight. AttackFlyCollision combines it with the hit index through
		// GetAttackUniqHit.
		m_attack_uniq = BtlFunc.GetIncreaseAttackUniq();
		m_hit_ship = tgt_ship;
		m_randing_offset_pos = offset_pos;
		m_randing_offset_roty = rot_y;
		m_homing_time = 0f;
		m_now_ho_kaku = m_fly_data.ho_kaku;
		m_homing_wait = BtlFunc.ChangeFrame2Sec(m_fly_data.ho_wait, BtlDef.EXCEL_FRAME_RATE);
		// A target ship records which player, ship and grid cell were tapped. A GUIDE hit later
		// passes these values to the hero's move controller.
		if (tgt_ship != null)
		{
			m_tap_pl_idx = tgt_ship.m_pl_idx;
			m_tap_ship_idx = tgt_ship.m_index;
			m_tap_cell_idx = tgt_ship.Grid.GetCellIndex(tgt_tap_pos);
		}
		else
		{
			m_tap_pl_idx = -1;
			m_tap_ship_idx = -1;
			m_tap_cell_idx = -1;
		}
		// Runs after the state is set, so the model's renderers are already hidden before the
		// first frame.
		SetWaitDrawOff(m_fly_data.wait_draw_off);
		if (m_no_time_stop)
		{
			BtlMain.GetBtlMain().m_skill_manager.AddSkillFlyObject(this);
		}
	}

	/// <summary>
	/// Converts the delay to seconds. While it is positive and a model exists, every child renderer
	/// is disabled; ExecDrawOff turns them back on when the delay runs out.
	/// </summary>
	public void SetWaitDrawOff(int wait_draw_off_time)
	{
		m_wait_draw_off_time = BtlFunc.ChangeFrame2Sec(wait_draw_off_time, BtlDef.EXCEL_FRAME_RATE);
		if (m_wait_draw_off_time > 0f && m_model_base != null)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Ends the flight only while it is still waiting, unless the table sets force_cancel to 1. In
	/// that case it also ends a flight in PLAY or END.
	/// </summary>
	public void CancelWaitFlyData()
	{
		if (m_flag == FLY_FLAG.WAIT || m_fly_data.force_cancel == 1)
		{
			SetLifeEnd();
		}
	}

	/// <summary>
	/// The two state checks run one after the other. On the frame ExecWait calls StartFly and sets
	/// PLAY, ExecPlay also runs. For example, with a zero wait the first Exec both launches and
	/// moves the object.
	/// </summary>
	public void Exec()
	{
		if (m_flag == FLY_FLAG.WAIT)
		{
			ExecWait();
		}
		if (m_flag == FLY_FLAG.PLAY)
		{
			ExecPlay();
		}
		// Checked after movement, so a flight that ended this frame does not step the camera
		// motion.
		if (IsCalc())
		{
			ExecCameraMotion();
		}
	}

	/// <summary>
	/// The frame on which the wait falls to zero or below does not launch. StartFly runs on the
	/// next call that finds the wait already used up.
	/// </summary>
	public void ExecWait()
	{
		if (m_wait_time > 0f)
		{
			m_wait_time -= BtlFunc.GetFrameTime(m_no_time_stop);
			ExecDrawOff();
		}
		else if (m_flag == FLY_FLAG.WAIT)
		{
			StartFly();
		}
	}

	/// <summary>
	/// Shares the draw-off countdown with SetWaitDrawOff. It runs only from ExecWait and ExecPlay,
	/// so renderers come back only while the object is being updated.
	/// </summary>
	public void ExecDrawOff()
	{
		if (m_wait_draw_off_time > 0f)
		{
			m_wait_draw_off_time -= BtlFunc.GetFrameTime(m_no_time_stop);
			if (m_wait_draw_off_time <= 0.0 && m_model_base != null)
			{
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers)
				{
					renderer.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Moves the object onto the owner's wait node, or onto the owner's position when no node is
	/// set. With no owner, the position is left unchanged.
	/// </summary>
	public void SetPosition()
	{
		if (m_owner != null)
		{
			if (m_fly_data.wait_node != BTL_NODE.NONE)
			{
				transform.position = m_owner.GetNodePos(m_fly_data.wait_node);
			}
			else
			{
				transform.position =  m_owner.GetPosition();
			}
		}
	}

	/// <summary>
	/// Needs m_model_base, so ExecPlay calls it only when a model exists. Pitch comes from the
	/// speed: speed (3,4,0) has horizontal length 3, so atan2(4,3) is about 53.13 degrees, applied
	/// as -53.13 about X so the model's front points up.
	/// </summary>
	public void SetModelTrans()
	{
		Vector3 scale = Vector3.zero;
		scale.Set(m_fly_data.mdl_sx + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SX, m_fly_data.mdl_sy + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SY, m_fly_data.mdl_sz + BtlDebugParam.DBGPRM.FLY_ADD_MDL_SZ);
		Vector3 speed_xz = m_speed;
		speed_xz.y = 0f;
		float speed_xz_len = speed_xz.magnitude;
		float pitch = BtlFunc.BtlATan2(m_speed.y, speed_xz_len);
		Quaternion offset_rot = Quaternion.Euler(m_fly_data.rx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RX, m_fly_data.ry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RY, m_fly_data.rz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RZ);
		Quaternion model_rot = Quaternion.Euler(BtlFunc.RADtoDEG(-pitch), m_rot_y, 0f);
		model_rot *= offset_rot;
		// A TRS matrix's column 3 is its translation, so the model is placed exactly at the object
		// position. Rotation and scale do not shift it.
		Matrix4x4 matrix = Matrix4x4.TRS(transform.position, offset_rot, scale);
		m_model_base.m_mdl.transform.position = matrix.GetColumn(3);
		m_model_base.m_mdl.transform.rotation = model_rot;
		m_model_base.m_mdl.transform.localScale = scale;
	}

	/// <summary>
	/// Places effect slot fly_eff_idx at the node position plus the table offset, with no base
	/// rotation. Column 3 of node*base*offset*rot equals node + base_rot*ofs_pos, so the offset is
	/// not rotated here.
	/// </summary>
	public void SetParticleTransPos(int fly_eff_idx)
	{
		float ofs_x = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
		float ofs_y = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float ofs_z = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
		Vector3 ofs_pos = Vector3.zero;
		ofs_pos.Set(ofs_x, ofs_y, ofs_z);
		Quaternion base_rot = Quaternion.Euler(0f, 0f, 0f);
		float rot_x = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
		float rot_y = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
		float rot_z = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;
		Quaternion ofs_rot = Quaternion.Euler(rot_x, rot_y, rot_z);
		Vector3 node_pos = GetEffNodePos();
		Matrix4x4 ofs_rot_mtx = Matrix4x4.TRS(Vector3.zero, ofs_rot, Vector3.one);
		Matrix4x4 ofs_pos_mtx = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 base_rot_mtx = Matrix4x4.TRS(Vector3.zero, base_rot, Vector3.one);
		Matrix4x4 node_pos_mtx = Matrix4x4.TRS(node_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 world_mtx = node_pos_mtx * base_rot_mtx * ofs_pos_mtx * ofs_rot_mtx;
		Vector3 position = world_mtx.GetColumn(3);
		Quaternion rot = base_rot * ofs_rot;
		BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], position, rot);
	}
	
	/// <summary>
	/// Same composition as SetParticleTransPos, but the base rotation is the heading. For example,
	/// offset (0,0,2) at rot_y 90 becomes (2,0,0) added to the node position.
	/// </summary>
	public void SetParticleTransPosRotY(int fly_eff_idx)
	{
		float ofs_x = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
		float ofs_y = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float ofs_z = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
		Vector3 ofs_pos = Vector3.zero;
		ofs_pos.Set(ofs_x, ofs_y, ofs_z);
		Quaternion base_rot = Quaternion.Euler(0f, m_rot_y, 0f);
		float rot_x = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
		float rot_y = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
		float rot_z = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;
		Quaternion ofs_rot = Quaternion.Euler(rot_x, rot_y, rot_z);
		Vector3 node_pos = GetEffNodePos();
		Matrix4x4 ofs_rot_mtx = Matrix4x4.TRS(Vector3.zero, ofs_rot, Vector3.one);
		Matrix4x4 ofs_pos_mtx = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 base_rot_mtx = Matrix4x4.TRS(Vector3.zero, base_rot, Vector3.one);
		Matrix4x4 node_pos_mtx = Matrix4x4.TRS(node_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 world_mtx = node_pos_mtx * base_rot_mtx * ofs_pos_mtx * ofs_rot_mtx;
		Vector3 position = world_mtx.GetColumn(3);
		Quaternion rot = base_rot * ofs_rot;
		BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], position, rot);
	}

	/// <summary>
	/// Uses the heading and the pitch from the current speed as base rotation, the same pitch
	/// SetModelTrans gives the model. The effect therefore tilts along an arc.
	/// </summary>
	public void SetParticleTransPosRot(int fly_eff_idx)
	{
		float ofs_x = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
		float ofs_y = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float ofs_z = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
		Vector3 ofs_pos = Vector3.zero;
		ofs_pos.Set(ofs_x, ofs_y, ofs_z);
		Vector3 speed_xz = m_speed;
		speed_xz.y = 0f;
		float speed_xz_len = speed_xz.magnitude;
		float pitch = BtlFunc.BtlATan2(m_speed.y, speed_xz_len);
		Quaternion base_rot = Quaternion.Euler(BtlFunc.RADtoDEG(-pitch), m_rot_y, 0f);
		float rot_x = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
		float rot_y = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
		float rot_z = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;
		Quaternion ofs_rot = Quaternion.Euler(rot_x, rot_y, rot_z);
		Vector3 node_pos = GetEffNodePos();
		Matrix4x4 ofs_rot_mtx = Matrix4x4.TRS(Vector3.zero, ofs_rot, Vector3.one);
		Matrix4x4 ofs_pos_mtx = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 base_rot_mtx = Matrix4x4.TRS(Vector3.zero, base_rot, Vector3.one);
		Matrix4x4 node_pos_mtx = Matrix4x4.TRS(node_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 world_mtx = node_pos_mtx * base_rot_mtx * ofs_pos_mtx * ofs_rot_mtx;
		Vector3 position = world_mtx.GetColumn(3);
		Quaternion rot = base_rot * ofs_rot;
		BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], position, rot);
	}

	/// <summary>
	/// Uses the effect node's own world rotation as base rotation. ExecPlay chooses it only for
	/// MATRIX node types when an effect node transform exists.
	/// </summary>
	public void SetParticleTransMatrix(int fly_eff_idx)
	{
		float ofs_x = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
		float ofs_y = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float ofs_z = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
		Vector3 ofs_pos = Vector3.zero;
		ofs_pos.Set(ofs_x, ofs_y, ofs_z);
		float rot_x = m_fly_data.prx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRX;
		float rot_y = m_fly_data.pry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRY;
		float rot_z = m_fly_data.prz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PRZ;
		Quaternion ofs_rot = Quaternion.Euler(rot_x, rot_y, rot_z);
		Vector3 node_pos = GetEffNodePos();
		Quaternion node_rot = GetEffNodeRotation();
		Matrix4x4 ofs_rot_mtx = Matrix4x4.TRS(Vector3.zero, ofs_rot, Vector3.one);
		Matrix4x4 ofs_pos_mtx = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 node_rot_mtx = Matrix4x4.TRS(Vector3.zero, node_rot, Vector3.one);
		Matrix4x4 node_pos_mtx = Matrix4x4.TRS(node_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 world_mtx = node_pos_mtx * node_rot_mtx * ofs_pos_mtx * ofs_rot_mtx;
		Vector3 position = world_mtx.GetColumn(3);
		Quaternion rot = node_rot * ofs_rot;
		BtlMain.GetBtlMain().m_effect_manager.SetPosRot(m_fly_data.eff_id[fly_eff_idx], m_eff_idx[fly_eff_idx], m_eff_uniq[fly_eff_idx], position, rot);
	}
	
	/// <summary>
	/// Each frame, in order: count down timers, update speed (homing and gravity), move, sweep-test
	/// the path, test attack hits, then place the model and effects. For example, speed (0,0,10)
	/// with a 0.02 s frame moves 0.2 along Z.
	/// </summary>
	public void ExecPlay()
	{
		if (m_life > 0f)
		{
			BtlFunc.PROFILE_START("FLY OBJECT 1", BtlFunc.PROFILE_LV_DETAIL);
			m_life -= BtlFunc.GetFrameTime(m_no_time_stop);
			m_sec += BtlFunc.GetFrameTime(m_no_time_stop);
			m_coli_off_timer -= BtlFunc.GetFrameTime(m_no_time_stop);
			CalcFlySpeed();
			ExecDrawOff();
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
			BtlFunc.PROFILE_START("FLY OBJECT 2", BtlFunc.PROFILE_LV_DETAIL);
			// Position advances before collision, so CalcMoveCollision tests the segment just
			// travelled, from old_pos to new_pos.
			Vector3 new_pos = transform.position + m_speed * BtlFunc.GetFrameTime(m_no_time_stop);
			Vector3 old_pos = transform.position;
			transform.position = new_pos;
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
			BtlFunc.PROFILE_START("FLY OBJECT 3", BtlFunc.PROFILE_LV_DETAIL);
			// SetHitCount may end the flight here. The steps below still run on this frame.
			CalcMoveCollision(new_pos, old_pos);
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
			BtlFunc.PROFILE_START("FLY OBJECT 4", BtlFunc.PROFILE_LV_DETAIL);
			AttackFlyCollision();
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
			BtlFunc.PROFILE_START("FLY OBJECT 5", BtlFunc.PROFILE_LV_DETAIL);
			// Without a model, a TARGET_BOM or TARGET_TAP object with a hit ship is pinned to its
			// landing point every frame, so it moves with the ship.
			if (m_model_base != null)
			{
				SetModelTrans();
			}
			else if (m_fly_data.fly_type == FLY_TYPE.TARGET_BOM || m_fly_data.fly_type == FLY_TYPE.TARGET_TAP)
			{
				if (m_hit_ship != null)
				{
					transform.position = RevisionTargetPosition();
				}
			}
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
			BtlFunc.PROFILE_START("FLY OBJECT 6", BtlFunc.PROFILE_LV_DETAIL);
			// Slots with eff_id 0 are skipped. The node type chooses the placement: MATRIX kinds
			// follow the node rotation, or the speed pitch and heading when there is no node;
			// POS_ROT kinds use the heading only; all others use position only.
			for (int i = 0; i < 3; i++)
			{
				if (m_fly_data.eff_id[i] != 0)
				{
					if (m_fly_data.eff_node_type == BTL_NODE_TYPE.MATRIX || m_fly_data.eff_node_type == BTL_NODE_TYPE.MATRIX_SET)
					{
						if (m_eff_node_trans == null)
						{
							SetParticleTransPosRot(i);
						}
						else
						{
							SetParticleTransMatrix(i);
						}
					}
					else if (m_fly_data.eff_node_type == BTL_NODE_TYPE.POS_ROT || m_fly_data.eff_node_type == BTL_NODE_TYPE.POS_SET_ROT)
					{
						SetParticleTransPosRotY(i);
					}
					else
					{
						SetParticleTransPos(i);
					}
				}
			}
			BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_DETAIL);
		}
		else
		{
			// The countdown happens inside the branch above, so the flight ends one frame later.
			// For example, life 0.05 with 0.033 s frames goes 0.017, then -0.016 (still moving),
			// then ends.
			SetLifeEnd();
		}
	}

	/// <summary>
	/// Starts the table's camera animation once, after its delay, and only for a player owner. It
	/// needs m_owner to be non-null whenever cam_mot_id is set. For other owners m_cam_mot_end
	/// stays false, so the check repeats every frame.
	/// </summary>
	public void ExecCameraMotion()
	{
		if (m_fly_data.cam_mot_id != BTL_CAM_MOT_ID.NONE && !m_cam_mot_end)
		{
			if (m_cam_mot_wait > 0f)
			{
				m_cam_mot_wait -= BtlFunc.GetFrameTime(m_no_time_stop);
			}
			else if (BtlFunc.IsPlayer(m_owner.m_pl_idx))
			{
				BtlMain.GetBtlMain().m_btl_camera.SetCameraAnimation(m_fly_data.cam_mot_id);
				m_cam_mot_end = true;
			}
		}
	}
	
	/// <summary>
	/// Ends the flight on timeout or cancel. Time-based bomb kinds spawn their follow-on flying
	/// objects from the current position.
	/// </summary>
	public void SetLifeEnd()
	{
		m_flag = FLY_FLAG.END;
		gameObject.SetActive(false);
		EndEffect();
		if (m_fly_data.bom_type == BOM_TYPE.TIME || m_fly_data.bom_type == BOM_TYPE.BOM_TIME || m_fly_data.bom_type == BOM_TYPE.BOM_TIME_HIT)
		{
			SetFlyBom(m_fly_data.bom_at_id);
		}
		EndSkillCamera();
	}

	/// <summary>
	/// Does nothing in TestDefine.TEST_MODE. Otherwise it sends an end request for all three slots,
	/// whether or not an effect was started in them.
	/// </summary>
	public void EndEffect()
	{
		if (TestDefine.TEST_MODE)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			BtlMain.GetBtlMain().m_effect_manager.EndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_fade);
		}
	}

	/// <summary>
	/// With no target it triggers a debug break and returns the world origin.
	/// </summary>
	public Vector3 GetTargetPos(BtlObject tgt_obj, OBJ_PART_TYPE tgt_part_type)
	{
		if (tgt_obj != null)
		{
			return tgt_obj.GetPartPos(tgt_part_type);
		}
		BtlFunc.DEBUG_BREAK();
		return Vector3.zero;
	}
	
	/// <summary>
	/// Builds speed in the heading frame: tate is forward, yoko is sideways and takasa is vertical.
	/// For example, rot_y 90, tate 10, yoko 2 gives sin 1 and cos 0, so x = 10 and z = -2.
	/// </summary>
	public void CalcFlySpeedNormal(out Vector3 speed, Vector3 my_pos, float tate, float yoko, float takasa, float rot_y)
	{
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		speed.x = tate * sin_y + yoko * cos_y;
		speed.y = takasa;
		speed.z = tate * cos_y - yoko * sin_y;
	}
	
	/// <summary>
	/// rot_y is passed by reference but never changed here. A negative ay picks the thrown-arc
	/// branch; otherwise the object aims in a straight line along the current heading.
	/// </summary>
	public void CalcFlySpeedTarget(out Vector3 speed, ref float rot_y, BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type, float tate, float takasa, float ay)
	{
		Vector3 targetPos = GetTargetPos(tgt_obj, tgt_part_type);
		if (ay >= 0f)
		{
			float near_dist = 10f;
			Vector3 to_target = targetPos - my_pos;
			float dist = to_target.magnitude;
			// Within 10 units the vertical gap is dropped, so a close target is approached level.
			if (dist < near_dist)
			{
				to_target.y = 0f;
			}
			Vector3 dir = to_target.normalized;
			Vector3 dir_speed = dir * tate;
			float speed_y = dir_speed.y;
			dir_speed.y = 0f;
			float speed_xz = dir_speed.magnitude;
			float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
			float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
			// Only the length of the horizontal aim is kept, and it is laid along the current
			// heading. This method changes climb and speed, not direction.
			speed.x = speed_xz * sin_y;
			speed.y = speed_y;
			speed.z = speed_xz * cos_y;
			float elevation = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(speed.y, tate));
			float max_elevation = 30f;
			float max_elevation_rad = BtlFunc.DEGtoRAD(max_elevation);
			// Climb is capped at 30 degrees against tate. For example, tate 10 aimed straight up
			// gives speed.y 10, which is 45 degrees, so speed.y becomes tan(30) * 10, about 5.77.
			if (elevation > max_elevation)
			{
				speed.y = BtlFunc.BtlTan(max_elevation_rad) * tate;
			}
			if (dist >= near_dist)
			{
				float target_ang = BtlFunc.CalcTargetAngleXZ(to_target);
				float gap = BtlFunc.CalcKakudoGap(rot_y, target_ang);
				// A far target more than 90 degrees off the heading gets no horizontal speed, so
				// the object only moves vertically.
				if (gap > 90f || gap < -90f)
				{
					speed.x = 0f;
					speed.z = 0f;
				}
			}
		}
		else
		{
			float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
			float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
			speed.x = tate * sin_y;
			speed.z = tate * cos_y;
			// Vertical speed comes from BtlFunc.CalcHoubutu, using the forward speed, the negative
			// ay and both positions.
			speed.y = BtlFunc.CalcHoubutu(tate, ay, my_pos, targetPos);
		}
	}
	
	/// <summary>
	/// The naname flag, set in StartFly for fort or monster battles, routes to straight aiming with
	/// ay 0. Otherwise the object flies flat along the heading at takasa, and the target is not
	/// used.
	/// </summary>
	public void CalcFlySpeedTargetXZ(out Vector3 speed, ref float rot_y, BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type, float tate, float takasa, bool is_naname)
	{
		if (is_naname)
		{
			CalcFlySpeedTarget(out speed, ref rot_y, tgt_obj, my_pos, tgt_part_type, tate, takasa, 0f);
			return;
		}
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		speed.x = tate * sin_y;
		speed.y = takasa;
		speed.z = tate * cos_y;
	}
	
	/// <summary>
	/// rot_x is the elevation to the target, negative when the target is higher. speed.y scales
	/// tate by the height-to-distance slope: dy 5 over dist_xz 20 with tate 8 gives 2. A zero
	/// horizontal distance gives 0.
	/// </summary>
	public void CalcFlySpeedTargetRotX(out Vector3 speed, ref float rot_y, out float rot_x, BtlObject tgt_obj, Vector3 my_pos, OBJ_PART_TYPE tgt_part_type, float tate, float takasa)
	{
		Vector3 targetPos = GetTargetPos(tgt_obj, tgt_part_type);
		float dx = targetPos.x - my_pos.x;
		float dy = targetPos.y - my_pos.y;
		float dz = targetPos.z - my_pos.z;
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		float dist_xz = BtlFunc.BtlSqrt(dx * dx + dz * dz);
		rot_x = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(-dy, dist_xz));
		float speed_y = 0f;
		if (dist_xz > 0f)
		{
			float slope = dy / dist_xz;
			speed_y = tate * slope;
		}
		speed.x = tate * sin_y;
		speed.y = speed_y;
		speed.z = tate * cos_y;
	}
	
	/// <summary>
	/// Aims an arc at a point offset from my_pos in the heading frame, at my_pos's height. For
	/// example, offset_tate 5 at rot_y 0 gives a target 5 units ahead along Z.
	/// </summary>
	public void CalcFlySpeedTargetPos(out Vector3 speed, Vector3 my_pos, float offset_tate, float offset_yoko, float tate, float ay, float rot_y)
	{
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		Vector3 offset = Vector3.zero;
		offset.x = offset_tate * sin_y + offset_yoko * cos_y;
		offset.z = offset_tate * cos_y - offset_yoko * sin_y;
		Vector3 tgtPos = my_pos + offset;
		float speed_y = BtlFunc.CalcHoubutu(tate, ay, my_pos, tgtPos);
		speed.x = tate * sin_y;
		speed.y = speed_y;
		speed.z = tate * cos_y;
	}
	
	/// <summary>
	/// Same as CalcFlySpeedNormal without a sideways part.
	/// </summary>
	public void CalcFlySpeedTargetOwner(out Vector3 speed, float tate, float takasa, float rot_y)
	{
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		speed.x = tate * sin_y;
		speed.y = takasa;
		speed.z = tate * cos_y;
	}
	
	/// <summary>
	/// Moves the object straight to the landing point, which follows the ship when there is one,
	/// and gives it zero speed.
	/// </summary>
	public void CalcFlySpeedTargetBom(out Vector3 speed, Vector3 tgt_tap_pos, Ship hit_ship)
	{
		if (hit_ship != null)
		{
			transform.position = RevisionTargetPosition();
		}
		else
		{
			transform.position = tgt_tap_pos;
		}
		speed = Vector3.zero;
	}
	
	/// <summary>
	/// tgt_tap_pos is a copy, so shifting it by the heading-frame offset leaves m_tgt_tap_pos
	/// unchanged.
	/// </summary>
	public void CalcFlySpeedTargetTap(out Vector3 speed, Vector3 my_pos, Vector3 tgt_tap_pos, float offset_tate, float offset_yoko, float tate, float ay, float rot_y)
	{
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		tgt_tap_pos.x += offset_tate * sin_y + offset_yoko * cos_y;
		tgt_tap_pos.z += offset_tate * cos_y - offset_yoko * sin_y;
		Vector3 tgtPos = tgt_tap_pos;
		float speed_y = BtlFunc.CalcHoubutu(tate, ay, my_pos, tgtPos);
		speed.x = tate * sin_y;
		speed.y = speed_y;
		speed.z = tate * cos_y;
	}

	/// <summary>
	/// Only a CharaHero owner has these nodes: "weapon_l" is node slot 3 and "weapon_r" is slot 2.
	/// Any other owner or name gives null.
	/// </summary>
	private Transform GetOwnerNodeTrans(string node)
	{
		CharaHero hero = m_owner as CharaHero;
		Transform result = null;
		if (hero != null)
		{
			if (node == "weapon_l")
			{
				result = hero.m_model_base.m_node_trans[3];
			}
			else if (node == "weapon_r")
			{
				result = hero.m_model_base.m_node_trans[2];
			}
		}
		return result;
	}

	/// <summary>
	/// Returns base_pos + base_qua * offset_pos, read from column 3 of the composed matrix.
	/// </summary>
	private Vector3 GetOffsetPos(Vector3 base_pos, Vector3 offset_pos, Quaternion base_qua)
	{
		Matrix4x4 offset_mtx = Matrix4x4.TRS(offset_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 rot_mtx = Matrix4x4.TRS(Vector3.zero, base_qua, Vector3.one);
		Matrix4x4 base_mtx = Matrix4x4.TRS(base_pos, Quaternion.identity, Vector3.one);
		Matrix4x4 world_mtx = base_mtx * rot_mtx * offset_mtx;
		Vector3 result = world_mtx.GetColumn(3);
		return result;
	}

	/// <summary>
	/// The offset is scaled by the owner's scale first. With an attach node it is rotated by that
	/// node's rotation. Without one it is rotated by the yaw: position (1,0,1), offset (0,1,2) and
	/// rot_y 90 give (3,1,1). If an attach node is named but not found, the current position is
	/// returned with no offset.
	/// </summary>
	private Vector3 GetFlyStartPos(AttackFlyData fly_data, Vector3 offset_pos, float rot_y)
	{
		Vector3 start_pos = GetPosition();
		if (m_owner != null)
		{
			offset_pos *= m_owner.GetScale();
		}
		if (fly_data.fly_attach_node != "none")
		{
			Transform ownerNodeTrans = GetOwnerNodeTrans(fly_data.fly_attach_node);
			if (ownerNodeTrans != null)
			{
				Quaternion rotation = ownerNodeTrans.rotation;
				Vector3 position = ownerNodeTrans.position;
				start_pos = GetOffsetPos(position, offset_pos, rotation);
			}
		}
		else
		{
			Quaternion base_qua = Quaternion.Euler(0f, rot_y, 0f);
			Vector3 position = GetPosition();
			start_pos = GetOffsetPos(position, offset_pos, base_qua);
		}
		return start_pos;
	}

	/// <summary>
	/// Switches to PLAY and fixes the start position, the initial speed for the fly type and the
	/// effects. The heading is changed first, so every calculation below uses the adjusted angle.
	/// </summary>
	public void StartFly()
	{
		m_flag = FLY_FLAG.PLAY;
		// Keeps the heading before the added angles. SetStartOwnerRotY turns the owner to this
		// value, not to the adjusted one.
		float rot_y = m_rot_y;
		m_rot_y += m_fly_data.add_ang + m_add_rot_y + BtlDebugParam.DBGPRM.FLY_ADD_ANG;
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(m_rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(m_rot_y));
		float tate = m_fly_data.tate + BtlDebugParam.DBGPRM.FLY_ADD_TATE;
		float yoko = m_fly_data.yoko + BtlDebugParam.DBGPRM.FLY_ADD_YOKO;
		float takasa = m_fly_data.takasa + BtlDebugParam.DBGPRM.FLY_ADD_TAKASA;
		float mdl_ofs_x = m_fly_data.mx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MX;
		float mdl_ofs_y = m_fly_data.my + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MY;
		float mdl_ofs_z = m_fly_data.mz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_MZ;
		float eff_ofs_x = m_fly_data.px + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PX;
		float eff_ofs_y = m_fly_data.py + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PY;
		float eff_ofs_z = m_fly_data.pz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_PZ;
		// BOM kinds keep the spawn position given to SetFlyData, for example the parent's position
		// from SetFlyBom, instead of snapping to the owner.
		if (m_fly_data.bom_type != BOM_TYPE.BOM)
		{
			SetPosition();
		}
		Vector3 start_offset = Vector3.zero;
		start_offset.x = mdl_ofs_x;
		start_offset.y = mdl_ofs_y;
		start_offset.z = mdl_ofs_z;
		Vector3 fly_offset_pos = GetFlyStartPos(m_fly_data, start_offset, m_rot_y);
		transform.position = fly_offset_pos;
		m_accel.Set(m_fly_data.ax + BtlDebugParam.DBGPRM.FLY_ADD_GX, m_fly_data.ay + BtlDebugParam.DBGPRM.FLY_ADD_GY, m_fly_data.az + BtlDebugParam.DBGPRM.FLY_ADD_GZ);
		if (m_fly_data.fly_type == FLY_TYPE.NORMAL)
		{
			CalcFlySpeedNormal(out m_speed, fly_offset_pos, tate, yoko, takasa, m_rot_y);
		}
		else if (m_fly_data.fly_type == FLY_TYPE.TARGET || m_fly_data.fly_type == FLY_TYPE.TARGET_XZ)
		{
			// TARGET and TARGET_XZ with no target fall back to plain heading-based speed.
			if (m_tgt_btl_obj == null)
			{
				CalcFlySpeedNormal(out m_speed, fly_offset_pos, tate, yoko, takasa, m_rot_y);
			}
			else if (m_fly_data.fly_type == FLY_TYPE.TARGET)
			{
				CalcFlySpeedTarget(out m_speed, ref m_rot_y, m_tgt_btl_obj, fly_offset_pos, m_fly_data.tgt_part_type, tate, takasa, m_fly_data.ay);
			}
			else if (m_fly_data.fly_type == FLY_TYPE.TARGET_XZ)
			{
				bool is_naname = BtlMain.GetBtlMain().m_is_fort_battle || BtlMain.GetBtlMain().IsMonsterBattle();
				CalcFlySpeedTargetXZ(out m_speed, ref m_rot_y, m_tgt_btl_obj, fly_offset_pos, m_fly_data.tgt_part_type, tate, takasa, is_naname);
			}
		}
		else if (m_fly_data.fly_type == FLY_TYPE.TARGET_POS)
		{
			CalcFlySpeedTargetPos(out m_speed, fly_offset_pos, m_fly_data.tgt_offset_tate, m_fly_data.tgt_offset_yoko, tate, m_accel.y, m_rot_y);
		}
		else if (m_fly_data.fly_type == FLY_TYPE.TARGET_OWNER)
		{
			CalcFlySpeedTargetOwner(out m_speed, tate, takasa, m_rot_y);
		}
		else if (m_fly_data.fly_type == FLY_TYPE.TARGET_BOM)
		{
			CalcFlySpeedTargetBom(out m_speed, m_tgt_tap_pos, m_hit_ship);
		}
		else if (m_fly_data.fly_type == FLY_TYPE.TARGET_TAP)
		{
			CalcFlySpeedTargetTap(out m_speed, fly_offset_pos, m_tgt_tap_pos, m_fly_data.tgt_offset_tate, m_fly_data.tgt_offset_yoko, tate, m_accel.y, m_rot_y);
		}
		else
		{
			// Any other fly type triggers a debug break and gets the same speed as
			// CalcFlySpeedNormal.
			BtlFunc.DEBUG_BREAK();
			m_speed.x = tate * sin_y + yoko * cos_y;
			m_speed.y = takasa;
			m_speed.z = tate * cos_y - yoko * sin_y;
		}
		SetStartOwnerRotY(rot_y);
		float global_z = m_fly_data.global_z;
		for (int i = 0; i < 3; i++)
		{
			if (m_fly_data.eff_id[i] != 0)
			{
				Vector3 pos = fly_offset_pos;
				CalcFlyEffectNodePos(ref pos, m_fly_data.eff_node);
				// The effect offset is turned by the heading (pz forward, px sideways). global_z
				// is then added straight to world Z, without rotation.
				pos.x += eff_ofs_z * sin_y + eff_ofs_x * cos_y;
				pos.y += eff_ofs_y;
				pos.z += eff_ofs_z * cos_y - eff_ofs_x * sin_y + global_z;
				// With no effect node the object itself moves to the effect position. A position
				// exactly at the origin ends StartFly here, which skips later slots and the skill
				// registration.
				if (m_fly_data.eff_node == "none")
				{
					transform.position = pos;
					if (pos == Vector3.zero)
					{
						return;
					}
				}
				Vector3 speed_xz = m_speed;
				speed_xz.y = 0f;
				float speed_xz_len = speed_xz.magnitude;
				float pitch = BtlFunc.BtlATan2(m_speed.y, speed_xz_len);
				Quaternion offset_rot = Quaternion.Euler(m_fly_data.rx + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RX, m_fly_data.ry + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RY, m_fly_data.rz + BtlDebugParam.DBGPRM.FLY_ADD_OFS_RZ);
				Quaternion eff_rot = Quaternion.Euler(BtlFunc.RADtoDEG(-pitch), m_rot_y, 0f);
				eff_rot *= offset_rot;
				// Column 3 is just pos, so eff_pos equals pos. eff_rot uses the same
				// pitch-from-speed plus table offset as SetModelTrans.
				Matrix4x4 matrix = Matrix4x4.TRS(pos, eff_rot, Vector3.one);
				Vector3 eff_pos = matrix.GetColumn(3);
				m_btl_effect = BtlMain.GetBtlMain().m_effect_manager.SetEffect(ref m_eff_idx[i], ref m_eff_uniq[i], m_fly_data.eff_id[i], eff_pos, eff_rot, false, false, false, false);
				Vector3 eff_scale = Vector3.zero;
				eff_scale.Set(m_fly_data.eff_sx + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SX, m_fly_data.eff_sy + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SY, m_fly_data.eff_sz + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SZ);
				// Needs a non-null owner. Effect size grows with the owner's hit range rate, so a
				// rate of 2 doubles every axis.
				float hitRangeRate = m_owner.GetHitRangeRate();
				eff_scale *= hitRangeRate;
				BtlMain.GetBtlMain().m_effect_manager.SetOffsetScale(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], eff_scale);
				BtlMain.GetBtlMain().m_effect_manager.SetPlaySpeed(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_speed + BtlDebugParam.DBGPRM.FLY_ADD_EFF_SPEED);
			}
		}
		// Only the last effect stored in m_btl_effect is registered with the skill manager, along
		// with the model's animation and object.
		if (m_no_time_stop)
		{
			if (m_btl_effect != null)
			{
				BtlMain.GetBtlMain().m_skill_manager.AddSkillParticle(m_btl_effect.m_ps);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_btl_effect.m_anim);
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_btl_effect.gameObject);
			}
			if (m_model_base != null && m_model_base.m_mdl != null)
			{
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(m_model_base.m_mdl.GetComponent<Animation>());
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_model_base.m_mdl.gameObject);
			}
		}
	}

	/// <summary>
	/// When eff_node is not "none", pos becomes the node position, or the object position if no
	/// node transform was found.
	/// </summary>
	private void CalcFlyEffectNodePos(ref Vector3 pos, string eff_node)
	{
		if (eff_node != "none")
		{
			pos = GetEffNodePos();
		}
	}
	
	/// <summary>
	/// Only when the table sets start_owner_rot_y to 1 and an owner exists.
	/// </summary>
	private void SetStartOwnerRotY(float rot_y)
	{
		if (m_fly_data.start_owner_rot_y == 1 && m_owner != null)
		{
			m_owner.transform.rotation = Quaternion.Euler(0f, rot_y, 0f);
		}
	}
	
	/// <summary>
	/// Homing runs only when ho_wait plus its debug value is positive. It has three phases: the
	/// initial wait, then a wait between steps, then a steering step that also restarts the step
	/// timer, even when there is no target.
	/// </summary>
	public void CalcFlySpeed()
	{
		float rot_y = m_rot_y;
		Vector3 dir = Vector3.zero;
		float sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		dir.Set(sin_y, 0f, cos_y);
		if (m_fly_data.ho_wait + BtlDebugParam.DBGPRM.FLY_ADD_HO_FRAME > 0)
		{
			if (m_homing_wait > 0f)
			{
				m_homing_wait -= BtlFunc.GetFrameTime(m_no_time_stop);
			}
			else if (m_homing_time > 0f)
			{
				m_homing_time -= BtlFunc.GetFrameTime(m_no_time_stop);
			}
			else
			{
				if (m_tgt_btl_obj != null)
				{
					Vector3 to_target = default(Vector3);
					to_target = (m_tgt_btl_obj.GetPosition() - base.transform.position);
					to_target.y = 0f;
					// The angle to the target is the clamped arccos of the normalized dot product
					// with the flat heading. The sign of cross.y chooses the turn: a positive
					// value means the target is toward +rot_y (right, seen from above).
					float dot = Vector3.Dot(dir, to_target);
					float cos_val = BtlFunc.Clampf(dot / (dir.magnitude * to_target.magnitude), -1f, 1f);
					float ang_rad = BtlFunc.BtlACos(cos_val);
					float ang_deg = BtlFunc.RADtoDEG(ang_rad);
					Vector3 cross = Vector3.Cross(dir, to_target);
					// The decay is applied before the turn, so the first step is already reduced.
					// For example, ho_kaku 20 with gensui 0.9 allows 18, then 16.2, then about
					// 14.6 degrees. Each turn is also capped by the remaining angle, so it does
					// not overshoot.
					m_now_ho_kaku *= m_fly_data.ho_gensui + BtlDebugParam.DBGPRM.FLY_ADD_HO_GENSUI;
					if (cross.y > 0f)
					{
						rot_y += BtlFunc.Minf(ang_deg, m_now_ho_kaku);
					}
					else
					{
						rot_y -= BtlFunc.Minf(ang_deg, m_now_ho_kaku);
					}
				}
				m_homing_time = BtlFunc.ChangeFrame2Sec(m_fly_data.ho_frame + BtlDebugParam.DBGPRM.FLY_ADD_HO_FRAME, BtlDef.EXCEL_FRAME_RATE);
			}
		}
		Vector3 new_speed = Vector3.zero;
		float new_sin_y = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(rot_y));
		float new_cos_y = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(rot_y));
		float tate = m_fly_data.tate + BtlDebugParam.DBGPRM.FLY_ADD_TATE;
		float yoko = m_fly_data.yoko + BtlDebugParam.DBGPRM.FLY_ADD_YOKO;
		// While homing strength remains, horizontal speed is rebuilt from tate and yoko at the new
		// heading, so its length stays the same. Otherwise ax and az are added to the previous
		// horizontal speed on each call.
		if (m_now_ho_kaku > 0f)
		{
			new_speed.x = tate * new_sin_y + yoko * new_cos_y;
			new_speed.z = tate * new_cos_y - yoko * new_sin_y;
		}
		else
		{
			new_speed.x = m_speed.x + m_fly_data.ax + BtlDebugParam.DBGPRM.FLY_ADD_AX;
			new_speed.z = m_speed.z + m_fly_data.az + BtlDebugParam.DBGPRM.FLY_ADD_AZ;
		}
		// Gravity is scaled by frame time. For example, ay -9.8 over a 0.02 s frame lowers speed.y
		// by 0.196.
		new_speed.y = m_speed.y + (m_fly_data.ay + BtlDebugParam.DBGPRM.FLY_ADD_AY) * BtlFunc.GetFrameTime(m_no_time_stop);
		m_speed = new_speed;
		m_rot_y = rot_y;
	}

	/// <summary>
	/// Counts one hit. The flight ends when forced or when the count reaches a nonzero table
	/// hit_count (for example, the third hit when hit_count is 3). A hit_count of 0 ends only by
	/// force. The ocean flag selects the ocean bomb fields.
	/// </summary>
	public void SetHitCount(bool force, bool ocean)
	{
		m_hit_count++;
		BOM_TYPE bom_type = BOM_TYPE.NONE;
		int bom_at_id = 0;
		if (ocean)
		{
			bom_at_id = m_fly_data.bom_at_id_o;
			bom_type = m_fly_data.bom_type_o;
		}
		else
		{
			bom_at_id = m_fly_data.bom_at_id;
			bom_type = m_fly_data.bom_type;
		}
		// The ocean bomb type is checked for ocean and non-ocean hits alike. When it is BOM, a
		// forced end becomes an ordinary count.
		if (force && m_fly_data.bom_type_o == BOM_TYPE.BOM)
		{
			force = false;
		}
		if (force || (m_fly_data.hit_count  != 0 && m_hit_count >= m_fly_data.hit_count))
		{
			m_flag = FLY_FLAG.END;
			gameObject.SetActive(false);
			for (int i = 0; i < 3; i++)
			{
				// Only effects that have not ended yet get an end request.
				if (m_fly_data.eff_id[i] != 0 && !BtlMain.GetBtlMain().m_effect_manager.IsEndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i]))
				{
					BtlMain.GetBtlMain().m_effect_manager.EndEffect(m_fly_data.eff_id[i], m_eff_idx[i], m_eff_uniq[i], m_fly_data.eff_fade);
				}
			}
			// Only hit-triggered bomb kinds spawn here. Time-based kinds spawn in SetLifeEnd.
			if (bom_type == BOM_TYPE.HIT || bom_type == BOM_TYPE.HIT_VECTOR || bom_type == BOM_TYPE.HIT_YUKA || bom_type == BOM_TYPE.BOM_HIT_YUKA || bom_type == BOM_TYPE.BOM_TIME_HIT)
			{
				SetFlyBom(bom_at_id);
			}
			EndSkillCamera();
		}
	}

	/// <summary>
	/// Shakes the hit ship at the landing point and plays the attack's hit sound, unless that sound
	/// is "NONE". It needs a positive yure and a hit ship.
	/// </summary>
	public void SetShipShakePower(AttackHitData hit_data)
	{
		if (hit_data.yure > 0f && m_hit_ship != null)
		{
			m_hit_ship.SetVeloShakePosPow(RevisionTargetPosition(), hit_data.yure);
			if (m_attack_data.hit_se != "NONE")
			{
				SeManager.PlaySE(m_attack_data.hit_se);
			}
		}
	}
	
	/// <summary>
	/// Pushes the hit ship along the object's heading with the table's osi strength.
	/// </summary>
	public void SetShipPushPower(AttackHitData hit_data)
	{
		if (hit_data.osi > 0f && m_hit_ship != null)
		{
			m_hit_ship.SetOsiPow(m_rot_y, hit_data.osi);
		}
	}
	
	public bool IsCollisionOK()
	{
		if (m_coli_off_timer > 0f)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// True in WAIT or PLAY; IsAttackCalc is true only in PLAY.
	/// </summary>
	public bool IsCalc()
	{
		if (m_flag == FLY_FLAG.PLAY || m_flag == FLY_FLAG.WAIT)
		{
			return true;
		}
		return false;
	}
	
	public bool IsAttackCalc()
	{
		if (m_flag == FLY_FLAG.PLAY)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns the stored landing offset by (offset angle - current ship angle) with
	/// BtlFunc.AffineTransformation and adds it to the ship's position. Height comes from the tap
	/// position. Without a ship the result is the origin.
	/// </summary>
	public Vector3 RevisionTargetPosition()
	{
		if (m_hit_ship != null)
		{
			float shipRotY = m_hit_ship.GetShipRotY();
			Vector3 shipPosition = m_hit_ship.GetShipPosition();
			float ry = m_randing_offset_roty - shipRotY;
			float ax = 0f;
			float az = 0f;
			BtlFunc.AffineTransformation(ref ax, ref az, m_randing_offset_pos.x, m_randing_offset_pos.z, ry);
			shipPosition.x += ax;
			shipPosition.z += az;
			shipPosition.y = m_tgt_tap_pos.y;
			return shipPosition;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Skipped when the table sets no_kabe_coli to 1. It sweeps the segment old_pos to now_pos: an
	/// ocean hit ends the flight with ocean bombs, and a ship hit with valid ids ends it and
	/// applies shake and push for each hit entry.
	/// </summary>
	public void CalcMoveCollision(Vector3 now_pos, Vector3 old_pos)
	{
		if (m_fly_data.no_kabe_coli == 1)
		{
			return;
		}
		int attack_uniq = -1;
		int hit_idx = -1;
		COLLISION_HIT_TYPE hit_type = BtlFunc.CalcMoveCollision(ref attack_uniq, ref hit_idx, now_pos, old_pos, 0f);
		switch (hit_type)
		{
		case COLLISION_HIT_TYPE.NO_HIT:
			break;
		case COLLISION_HIT_TYPE.OCEAN:
			SetHitCount(true, true);
			break;
		case COLLISION_HIT_TYPE.SHIP:
			if (attack_uniq != -1 && hit_idx != -1)
			{
				SetHitCount(true, false);
				if (m_attack_id != 0)
				{
					for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
					{
						if (m_attack_data.hit[i] != 0)
						{
							AttackHitData attackHitData = DataTableManager.GetData<AttackHitData>(m_attack_data.hit[i]);
							SetShipShakePower(attackHitData);
							SetShipPushPower(attackHitData);
						}
					}
				}
			}
			break;
		default:
			BtlFunc.DEBUG_BREAK();
			break;
		}
	}
	
	/// <summary>
	/// Spawns every flying object of the bomb attack at the current position. Each one inherits the
	/// heading, time-stop mode, targets and landing offset. An id of 0 means no bomb.
	/// </summary>
	public void SetFlyBom(int bom_at_id)
	{
		if (bom_at_id != 0)
		{
			AttackData attackData = DataTableManager.GetData<AttackData>(bom_at_id);
			for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
			{
				if (attackData.fly[i] != 0)
				{
					BtlMain.GetBtlMain().m_fly_manager.SetFlyObject(m_owner_pl_idx, m_owner, bom_at_id, attackData.fly[i], GetPosition(), m_rot_y, m_no_time_stop, m_tgt_btl_obj, m_hit_ship, m_tgt_tap_pos, m_randing_offset_pos, m_randing_offset_roty);
				}
			}
		}
	}

	/// <summary>
	/// Collects prefab paths for the attack's flying objects and one level of their bombs, both
	/// ordinary and ocean. Bombs of bombs are not followed, and the same path can appear more than
	/// once.
	/// </summary>
	public static List<string> GetFlyMdlPath(int attack)
	{
		List<string> list = new List<string>();
		if (attack != 0)
		{
			AttackData attackData = DataTableManager.GetData<AttackData>(attack);
			for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
			{
				if (attackData.fly[i] != 0)
				{
					AttackFlyData attackFlyData = DataTableManager.GetData<AttackFlyData>(attackData.fly[i]);
					string mdl = attackFlyData.mdl;
					if (!string.IsNullOrEmpty(mdl) && mdl != "none")
					{
						list.Add(GetMdlPath(mdl));
					}
					if (attackFlyData.bom_at_id != 0)
					{
						AttackData bomAttackData = DataTableManager.GetData<AttackData>(attackFlyData.bom_at_id);
						for (int j = 0; j < BtlDef.ATTACK_FLY_ONE_MAX; j++)
						{
							if (bomAttackData.fly[j] != 0)
							{
								AttackFlyData bomFlyData = DataTableManager.GetData<AttackFlyData>(bomAttackData.fly[j]);
								string bomMdl = bomFlyData.mdl;
								if (!string.IsNullOrEmpty(bomMdl) && bomMdl != "none")
								{
									list.Add(GetMdlPath(bomMdl));
								}
							}
						}
					}
					if (attackFlyData.bom_at_id_o != 0)
					{
						AttackData oceanBomAttackData = DataTableManager.GetData<AttackData>(attackFlyData.bom_at_id_o);
						for (int k = 0; k < BtlDef.ATTACK_FLY_ONE_MAX; k++)
						{
							if (oceanBomAttackData.fly[k] != 0)
							{
								AttackFlyData oceanBomFlyData = DataTableManager.GetData<AttackFlyData>(oceanBomAttackData.fly[k]);
								string oceanBomMdl = oceanBomFlyData.mdl;
								if (!string.IsNullOrEmpty(oceanBomMdl) && oceanBomMdl != "none")
								{
									list.Add(GetMdlPath(oceanBomMdl));
								}
							}
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// For example, mdl_name "rock" gives BtlDef.FLYOBJ_MDL_PATH followed by "rock.prefab".
	/// </summary>
	public static string GetMdlPath(string mdl_name)
	{
		return string.Format("{0}{1}.prefab", BtlDef.FLYOBJ_MDL_PATH, mdl_name);
	}

	private void EndSkillCamera()
	{
		if (BtlFunc.IsPlayer(m_owner_pl_idx))
		{
			BtlMain.GetBtlMain().m_btl_camera.EndSkill();
		}
	}

	/// <summary>
	/// Returns false for a null or dead target, or when CheckAndSetDamageData refuses. Otherwise it
	/// computes the knockback angle, applies damage and returns true. A GUIDE hit on a hero also
	/// sends it toward the stored tap location.
	/// </summary>
	private bool CalcAttackHitTarget(AttackData attack_data, AttackHitData hit_data, BtlObject tgt_object, Vector3 atk_pos, float atk_rot_y, BtlObject main_tgt_object, int attack_uniq)
	{
		bool is_hit = false;
		if (tgt_object == null)
		{
			return false;
		}
		if (!tgt_object.IsLive())
		{
			return false;
		}
		if (tgt_object.CheckAndSetDamageData(attack_data, hit_data, attack_uniq))
		{
			float huki_rot_y = atk_rot_y;
			float sp_yure = 1f;
			BtlFunc.CalcHukitobiInfo(out huki_rot_y, out sp_yure, hit_data.huki_rot_type, m_rot_y, atk_pos, hit_data.radius, tgt_object.GetPosition(), tgt_object.m_radius);
			tgt_object.Damage(m_owner, m_owner.GetAttackType(), attack_data, hit_data, m_owner.m_attack_param, m_owner.m_passive_param, huki_rot_y);
			is_hit = true;
			if (hit_data.damage_type == DAMAGE_TYPE.GUIDE)
			{
				CharaHero hero = tgt_object as CharaHero;
				if (hero != null)
				{
					hero.m_move_controller.SetTargetPoint(m_tap_pl_idx, m_tap_ship_idx, m_tgt_tap_pos, false);
				}
			}
		}
		return is_hit;
	}

	private Vector3 GetFlyTargetPosition(BtlObject tgt_object)
	{
		if (tgt_object == null)
		{
			return Vector3.zero;
		}
		return tgt_object.GetPartPos(m_fly_data.tgt_part_type);
	}

	/// <summary>
	/// Checks each hit entry whose time window includes m_sec. Targets are found with the reused
	/// query, and each target is damaged through CalcAttackHitTarget. A hit then counts once for
	/// that entry and applies push and shake.
	/// </summary>
	private void AttackFlyCollision()
	{
		bool is_hit = false;
		bool pierce_invalid = false;
		for (int i = 0; i < BtlDef.ATTACK_HIT_ONE_MAX; i++)
		{
			if (m_attack_data.hit[i] != 0)
			{
				AttackHitData attackHitData = DataTableManager.GetData<AttackHitData>(m_attack_data.hit[i]);
				is_hit = false;
				pierce_invalid = false;
				if (attackHitData.node != BTL_NODE.NONE)
				{
					BtlFunc.DEBUG_WARNING("飛び道具のモデルノード位置取得はまだ実装していません");
				}
				if (BtlFunc.IsAttackHitSec(attackHitData, m_sec))
				{
					Vector3 position = GetPosition();
					Vector3 atk_pos = BtlFunc.CalcAttackPosition(m_tgt_btl_obj, m_attack_data.atk_tgt, attackHitData, position, m_rot_y);
					m_last_hit_get_data.attack_data = m_attack_data;
					m_last_hit_get_data.hit_data = attackHitData;
					m_last_hit_get_data.my_object = m_owner;
					m_last_hit_get_data.atk_pos = atk_pos;
					m_last_hit_get_data.tgt_object = m_tgt_btl_obj;
					m_last_hit_get_data.tgt_pos = GetFlyTargetPosition(m_tgt_btl_obj);
					m_last_hit_get_data.hit_rate = m_owner.GetHitRangeRate();
					m_last_hit_get_data.except_chara_idx = m_owner.GetExceptCharaIdx(m_attack_data.atk_tgt);
					m_last_hit_get_data.except_shipobj_idx = m_owner.GetExceptShipObjIdx(m_attack_data.atk_tgt);
					BtlObject[] hit_objects;
					BtlObject main_object;
					BtlTargetSearch.CalcAttackHitBtlObject(out hit_objects, out main_object, m_last_hit_get_data);
					// The per-flight unique id is combined with the hit index, so each hit entry
					// has its own id.
					int attack_uniq = BtlFunc.GetAttackUniqHit(m_last_hit_get_data.attack_data, m_attack_uniq, i);
					foreach (BtlObject tgt_object in hit_objects)
					{
						if (CalcAttackHitTarget(m_attack_data, attackHitData, tgt_object, atk_pos, m_rot_y, main_object, attack_uniq))
						{
							is_hit = true;
							// A target that blocks piercing stops the target loop for this entry.
							// A piercing kind also shows the guard effect on it.
							if (tgt_object.m_passive_param.pierce_invalid)
							{
								pierce_invalid = true;
								if (IsPierceFly(m_fly_data))
								{
									tgt_object.SetEffectPlay(EFF_PIRCE_GUARD, m_rot_y, m_owner.IsNoTimeStop(), false, -1f);
								}
								break;
							}
						}
					}
				}
				if (!is_hit)
				{
					continue;
				}
				// Forcing an end happens only when piercing was blocked and
				// IsPierceInvalidForceOff agrees.
				bool force = false;
				if (pierce_invalid)
				{
					force = IsPierceInvalidForceOff(m_fly_data, attackHitData);
				}
				SetHitCount(force, false);
				SetShipPushPower(attackHitData);
				SetShipShakePower(attackHitData);
			}
		}
	}

	/// <summary>
	/// Piercing means more than one hit allowed, no ordinary or ocean bomb, and a bomb type other
	/// than BOM. For example, hit_count 3 with both bomb ids 0 qualifies.
	/// </summary>
	public static bool IsPierceFly(AttackFlyData fly_data)
	{
		if (fly_data == null)
		{
			return false;
		}
		if (fly_data.hit_count > 1 && fly_data.bom_at_id_o == 0 && fly_data.bom_at_id == 0 && fly_data.bom_type != BOM_TYPE.BOM)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches the negative-ay arc branch in CalcFlySpeedTarget.
	/// </summary>
	public static bool IsHoubutuFly(AttackFlyData fly_data)
	{
		if (fly_data == null)
		{
			return false;
		}
		if (fly_data.ay < 0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false for BOM kinds and for hit targets whose name string contains "MIKATA".
	/// Otherwise a blocked pierce forces the flight to end.
	/// </summary>
	public static bool IsPierceInvalidForceOff(AttackFlyData fly_data, AttackHitData hit_data)
	{
		if (fly_data.bom_type == BOM_TYPE.BOM)
		{
			return false;
		}
		string hitTgtString = BtlFunc.GetHitTgtString(hit_data.hit_target);
		if (hitTgtString.Contains("MIKATA"))
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Straight-line estimate: tate times the life in seconds, ignoring acceleration and homing.
	/// For example, if the life converts to 2 seconds, tate 10 gives 20.
	/// </summary>
	public static float GetFlyingDistance(AttackFlyData fly_data)
	{
		float distance = fly_data.tate * BtlFunc.ChangeFrame2Sec(fly_data.life, BtlDef.EXCEL_FRAME_RATE);
		return distance;
	}
}
