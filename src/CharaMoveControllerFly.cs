/*
 * Movement controller for flying characters. Attack and defense routines other than the two
 * cannoneer ones (which do nothing) all run one shared flight step, and the stop routines set the
 * idle motion. Each flight step first moves horizontally toward a reserved point or target object,
 * choosing idle when that movement reports done and walk otherwise. It then adjusts height: toward
 * the target's height when the target has a mast state, else toward the deck cell underfoot or the
 * ocean surface. Height changes are eased and clamped, and every position write goes through
 * SetPosition, which also runs collision.
 */
using UnityEngine;

[System.Serializable]
public class CharaMoveControllerFly : CharaMoveController
{

	public CharaMoveControllerFly()
	{
	}

	public override void Load(CharaBase owner){
		base.Load (owner);
	}

	/// <summary>
	/// キャラの初期化(移動)
	/// </summary>
	public override void Init(){
		base.Init ();
	}

	/// <summary>
	/// Only the ship variant checks the boarded ship before idling.
	/// </summary>
	public override void ExecMove_AiStop_Ship(){
		CheckBoardingShipDead();
		m_owner.SetNextMotion(BTL_MOTION.IDLE);
	}
	public override void ExecMove_AiStop_Ocean(){
		m_owner.SetNextMotion(BTL_MOTION.IDLE);
	}
	public override void ExecMove_AiStop_Air(){
		m_owner.SetNextMotion(BTL_MOTION.IDLE);
	}
	public override void ExecMove_Attack_Ocean(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Attack_Air(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Attack_Ship(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Attack_Cannoneer (
) {
	}
	public override void ExecMove_Defense_Air(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Defense_MyShip(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Defense_Ocean(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Attack_Mast(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Defense_Mast(){
		ExecMove_Fly ();
	}
	public override void ExecMove_Defense_Cannoneer (
) {
	}

	/// <summary>
	/// 影の生成
	/// </summary>
	public override void SetupShadow(){
		// The shadow goes on the first PackedSprite found among the children; with none, m_shadow
		// is left unchanged.
		PackedSprite tmp_sp = m_owner.GetComponentInChildren<PackedSprite>();
		if(tmp_sp != null){
			//	影を追加
			m_owner.m_shadow = tmp_sp.gameObject.AddComponent<CharaShadowFly>();

			//	親を自分に
			m_owner.m_shadow.SetOwner(m_owner);

			//	サイズを自分の設定値に
			m_owner.m_shadow.SetSize(m_owner.m_cl_unit_type_data.shadow_size);
		}
	}

	/// <summary>
	/// ターゲット(座標or対象)への移動チェック
	/// </summary>
	private bool IsTargetMove(){
		// A valid reserved point is checked before the target object, and either one is enough to
		// start target movement.
		bool ok_flag = false;

		//	行動予約
		if(m_reserve_point.IsValid()){
			ok_flag = true;
		}
		else
		//	ターゲット
		if(m_owner.m_tgt_object != null){
			ok_flag = true;
		}

		return ok_flag;
	}

	/// <summary>
	/// マストへの移動チェック
	/// </summary>
	private bool IsMastMove(){
		// The null test short-circuits, so mast data is read only when a target exists.
		if(m_owner.m_tgt_object != null && m_owner.m_tgt_object.m_obj_mast_data.mast_state != MAST_STATE.NONE){
			return true;
		}
		return false;
	}

	/// <summary>
	/// 空中・海上共通移動
	/// </summary>
	private void ExecMove_Fly(){
		//	行動予約を達成したか
		bool tgt_move_flag = IsTargetMove();
		if(tgt_move_flag){
			Vector3 target_pos = GetTargetPos();
			float target_r = GetTargetRadius();
			
			float move_sp = m_owner.GetMoveSpeed(false);
			float attack_r = m_owner.GetAttackRange();
			// Chasing is requested only while the target, widened by its radius, lies outside
			// attack range.
			bool chase_flag = !m_owner.CheckAttackRange(m_owner.GetPosition(), target_pos, target_r);
			bool cont = CalcTargetMove(target_pos, attack_r, move_sp, chase_flag);
			// On a true result the reservation is cleared and the recalc timer reset, so later
			// steps follow m_tgt_object alone.
			if(cont){
				//	移動終了したので予約クリア
				if(m_reserve_point.IsValid()){
					m_reserve_point.Init();
					m_owner.m_tgt_recalc_timer = 0.0f;
				}
				
				m_owner.SetNextMotion(BTL_MOTION.IDLE);
			}
			else{
				m_owner.SetNextMotion(BTL_MOTION.WALK);
			}
		}
		
		//	マストか通常か
		bool mast_flag = IsMastMove();
		if(mast_flag){
			//	マストへ
			ExecMove_Fly_Mast();
		}
		else{
			//	通常移動
			ExecMove_Fly_Normal();
		}
	}

	/// <summary>
	/// マスト
	/// </summary>
	private void ExecMove_Fly_Mast(){
		float tgt_y = m_owner.m_tgt_object.GetPosition().y + m_owner.m_cl_unit_type_data.offset_y;
		Vector3 pos = m_owner.GetPosition();
		
		// The step is the height gap times FLY_Y_SPEED_RATE, capped by move speed times
		// MAST_MOVE_SPEED_RATE.
		float tmp = (tgt_y - pos.y) * BtlDef.FLY_Y_SPEED_RATE;

		float tmp2 = m_owner.GetMoveSpeed(false) * BtlDef.MAST_MOVE_SPEED_RATE;
		tmp = BtlFunc.Clampf(tmp, -tmp2, tmp2);
		pos.y += tmp;
		SetPosition(pos, true);
	}

	/// <summary>
	/// 自分の高さ計算
	/// </summary>
	private void ExecMove_Fly_Normal(){
		//	自分の足下情報取得
		bool foot_flag = false;
		int foot_cell_x = -1;
		int foot_pl_idx = -1;
		int foot_cell_y = 0;
		float tmp_bbox_h = 0.0f;
		foot_flag = CalcMyFootCellInfo(out foot_pl_idx, out foot_cell_x, out foot_cell_y,
							  out tmp_bbox_h);

		if(foot_flag){
			int opposite_pl_idx = BtlFunc.GetOppositePlIdx(m_owner.m_pl_idx);
			// Only on the opposing player's ship is the next cell checked; a higher cell centre
			// becomes the height to climb to.
			if(foot_pl_idx == opposite_pl_idx){
				int next_cell_y = m_owner.CalcNextCell(foot_pl_idx, foot_cell_x, foot_cell_y);

				if(next_cell_y != -1){
					Vector3 tmp_pos = m_owner.GetShipCellCenterPosition(foot_pl_idx, foot_cell_x, next_cell_y);
				
					//	次のセルの高さが取得出来る
					if(tmp_pos.y > tmp_bbox_h){
						//	ジャンプすべき高さ
						foot_cell_y = next_cell_y;
						tmp_bbox_h = tmp_pos.y;
					}
				}
			}
			
			//	見た目の都合で、足下座標よりも offset_y 分高く
			tmp_bbox_h += m_owner.m_cl_unit_type_data.offset_y;

			// The eased height is applied only when the foot cell is a ship cell; otherwise height
			// is left alone this step.
			ShipBase tmp_ship = BtlMain.GetBtlMain().m_player[foot_pl_idx].m_ship[foot_cell_x];
			if(tmp_ship.Grid.IsShip(foot_cell_y)){
				SetTargetYLerp(tmp_bbox_h);
			}
		}
		else{
			//	海
			tmp_bbox_h = BtlMain.GetBtlMain().GetOceanHeight() + BtlDef.DOWN_OCEAN_HEIGHT;
			//	見た目の都合で、足下座標よりも offset_y 分高く
			tmp_bbox_h += m_owner.m_cl_unit_type_data.offset_y;
			SetTargetYLerp(tmp_bbox_h);
		}
	}
	private void SetTargetYLerp(float tgt_y){
		Vector3 pos = m_owner.GetPosition();
		float tmp = (tgt_y - pos.y) * BtlDef.FLY_Y_SPEED_RATE;
		// Example: speed 2 caps each step at ±1, so a gap that scales to 3 moves only 1.
		float tmp2 = m_owner.GetMoveSpeed(false) * 0.5f;	//	0.5倍
		tmp = BtlFunc.Clampf(tmp, -tmp2, tmp2);
		pos.y += tmp;
		SetPosition(pos, true);
	}

	/// <summary>
	/// 親を世界にする
	/// </summary>
	public void SetParentWorld(){
		// Setting both indices to -1 marks the character as aboard no ship.
		m_owner.m_ship_pl_idx = -1;
		m_owner.m_ship_idx = -1;
		m_owner.transform.parent = BtlMain.GetBtlMain().m_btl_world.transform;
	}

	public override void SetPosition(Vector3 pos, bool jihatu){
		m_owner.SetForcePosition(pos);

		//	ベルトとか当ったり
		MoveCollision();
	}
	
	public override float GetGravity(){
		return BtlDef.GRAVITY;
	}
	/// <summary>
	/// アクティブ化
	/// </summary>
	public override void SetFight(){
		SetParentWorld();
	}
	/// <summary>
	/// 地形に当たった(継承先で自分流に)
	/// </summary>
	public override void HitOcean(){
		base.HitOcean ();
		// m_ocean is cleared after the base handling, whatever the base set.
		m_ocean = false;
	}
	/// <summary>
	/// マスト状態で攻撃可能か
	/// </summary>
	public override bool IsMastAttackOK(){
		// A flying character may attack in any mast state.
		return true;
	}
	/// <summary>
	/// 船(甲板、マスト棒 or マストガード)に当たった
	/// </summary>
	public override void HitShip(){
		base.HitShip ();
		
		//	親を世界にする
		SetParentWorld();
	}
}
