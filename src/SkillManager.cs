/*
 * Runs the skill time stop in battle. StopAndForcus prepares a hero's skill (dimming, UI, camera)
 * and calls AddSkillPlayer, which stops the battle through BtlMain and marks the hero MOTION_ONLY.
 * PlaySkill starts a countdown that ExecNoTimeStop, driven by Exec each frame, uses to end the
 * skill through EndSkill. While a skill is active, objects, animations, particle systems,
 * projectiles and effects are registered in lists so they stay on the skill camera layer or keep
 * moving, and CancelSkill resets them. Load must run before the other methods, since it creates
 * the lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour {
	/// <summary>
	/// Skill camera; Exec copies the battle camera's orthographic size into it every frame.
	/// </summary>
	public		Camera				m_camera;
	public		List<GameObject>	m_skill_obj_list;
	/// <summary>
	/// Objects chosen as skill targets; CheckSkillTargetOK only tests whether this list is
	/// non-empty.
	/// </summary>
	public		List<BtlObject>		m_skill_tgt_obj_list;
	public		UISprite			m_black_wall;
	/// <summary>
	/// True from AddSkillPlayer until m_skill_heroes becomes empty in RemoveSkillPlayer.
	/// </summary>
	public		bool				m_skill_stop;
	/// <summary>
	/// Hero whose skill currently holds the time stop, or null. PlaySkill, the countdown and
	/// SetSkillRotY act only on this hero.
	/// </summary>
	public		CharaHero			m_stop_skill_hero;
	public		List<CharaHero>		m_skill_heroes;
	/// <summary>
	/// Objects whose m_no_time_stop_type was changed, kept so ClearNoStopTimeObject can put each
	/// back to NONE.
	/// </summary>
	public		List<BtlObject>		m_no_stop_obj_list;
	public		List<FlyObject>		m_no_stop_fly_list;
	public		List<EffPlayStock>	m_no_stop_eff_list;
	public		AnimationTimeScale	m_skill_anim_time_scale;
	public		ParticleSystemTimeScale	m_skill_ps_time_scale;
	/// <summary>
	/// Seconds left before the running skill ends; 0 or less means no countdown. SetNoTimeStop sets
	/// it, SetNoTimeStopHit shortens it and CancelSkill zeroes it.
	/// </summary>
	public		float				m_no_time_stop_timer;
	public		DrawLine			m_skill_attack_range;
	/// <summary>
	/// Phase of the pulsing range-line colour, advanced in ExecSkillAttackRange and reset to 0 each
	/// time the line is shown.
	/// </summary>
	public		float				m_skill_attack_range_counter;

	/// <summary>
	/// Collider that is enabled only while a hero holds the stop, placed at that hero's height.
	/// </summary>
	public		BoxCollider			m_skill_ground;

	public void Load(){
		m_skill_obj_list = new List<GameObject>();
		m_skill_tgt_obj_list = new List<BtlObject>();
		m_skill_heroes = new List<CharaHero>();
		m_no_stop_obj_list = new List<BtlObject>();
		m_no_stop_fly_list = new List<FlyObject>();
		m_no_stop_eff_list = new List<EffPlayStock>();
		// The line component starts hidden; ExecSkillAttackRange animates its colour only while it
		// is enabled.
		m_skill_attack_range = gameObject.AddComponent<DrawLine>();
		m_skill_attack_range.Hide();
		// Dark green base colour (green 100/255); the pulse scales these channels each frame.
		m_skill_attack_range.m_line_color = new Color(0.0f,100.0f/255.0f,0.0f,1.0f);
		m_skill_attack_range_counter = 0.0f;

		//カメラを再Enableするのは、AddComponentしたスクリプトのStart処理を読んだあとに
		//再Enableされたカメラが、カメラ適用外になっている（バグ？）対策
		if(m_camera != null){
			m_camera.gameObject.SetActive(false);
			m_camera.gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Clears the stop flag, stopping hero and timer; the lists created by Load are left as they
	/// are.
	/// </summary>
	public void Init(){
		m_skill_stop = false;
		m_stop_skill_hero = null;
		m_no_time_stop_timer = 0.0f;
	}


	public void Exec(){
		// Copying the size every frame keeps skill-layer objects drawn at the same zoom as the
		// battle view.
		m_camera.orthographicSize = BtlMain.GetBtlMain().m_btl_camera.m_camera.orthographicSize;
		// The countdown runs before the range-line update and may end the skill in this same
		// frame.
		ExecNoTimeStop();
		ExecSkillAttackRange();
	}


	/// <summary>
	/// Moves the object, and every child that has a Renderer or ParticleSystem, to the skill camera
	/// layer when flag is true, or to layer 0 when false. The earlier layer is not stored, so
	/// clearing always gives layer 0; children with neither component keep their layer.
	/// </summary>
	public void SetSkillCameraObject( GameObject go, bool flag ){
		if( flag )	go.layer = (int)BTL_LAYER.SKILL_CAMERA_OBJECT;
		else		go.layer = 0;

		Renderer[] meshs = go.GetComponentsInChildren<Renderer>();
		foreach( Renderer mesh in meshs ){
			if( flag )	mesh.gameObject.layer = (int)BTL_LAYER.SKILL_CAMERA_OBJECT;
			else		mesh.gameObject.layer = 0;
		}

		ParticleSystem[] ps_list = go.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem ps in ps_list ){
			if( flag )	ps.gameObject.layer = (int)BTL_LAYER.SKILL_CAMERA_OBJECT;
			else		ps.gameObject.layer = 0;
		}
	}


	/// <summary>
	/// Registers the object so ClearSkillObject can move it back to layer 0 later.
	/// </summary>
	public void AddSkillCameraObject( GameObject go ){
		m_skill_obj_list.Add( go );
		SetSkillCameraObject( go, true );
	}


	public void ClearSkillObject(){
		foreach( var obj in m_skill_obj_list ){
			// Objects destroyed during the skill compare equal to null in Unity and are skipped.
			if( obj != null ){
				SetSkillCameraObject( obj, false );
			}
		}
		m_skill_obj_list.Clear();
	}


	public void AddSkillTgtBtlObject( BtlObject obj ){
		m_skill_tgt_obj_list.Add( obj );
	}


	public void ClearSkillTgtObject(){
		m_skill_tgt_obj_list.Clear();
	}


	/// <summary>
	/// Puts every registered object back to NO_TIME_STOP_TYPE.NONE, skipping destroyed ones, then
	/// empties the list.
	/// </summary>
	public void ClearNoStopTimeObject(){
		foreach( var obj in m_no_stop_obj_list ){
			if( obj != null ){
				obj.m_no_time_stop_type = NO_TIME_STOP_TYPE.NONE;
			}
		}
		m_no_stop_obj_list.Clear();
	}


	public void ClearNoStopTimeFlyObject(){
		foreach( var obj in m_no_stop_fly_list ){
			if( obj != null ){
				obj.m_no_time_stop = false;
			}
		}
		m_no_stop_fly_list.Clear();
	}


	public void ClearNoStopTimeEffectPlay(){
		foreach( var obj in m_no_stop_eff_list ){
			if( obj != null ){
				obj.no_time_stop = false;
			}
		}
		m_no_stop_eff_list.Clear();
	}


	/// <summary>
	/// Starts the time stop for hero. If another hero already holds it, that skill is ended first,
	/// so its registered objects are released before the new hero joins m_skill_heroes, gets
	/// MOTION_ONLY and the battle is stopped.
	/// </summary>
	public void AddSkillPlayer( CharaHero hero ){
		if( m_stop_skill_hero != null ){
			EndSkill( m_stop_skill_hero );
			RemoveSkillPlayer( m_stop_skill_hero );
		}

		m_skill_anim_time_scale.SetFlag( true );
		m_skill_stop = true;

		m_skill_heroes.Add( hero );
		m_stop_skill_hero = hero;

		AddNoStopTimeObject( hero, NO_TIME_STOP_TYPE.MOTION_ONLY );
		BtlMain.GetBtlMain().SetStop();

		// The ground collider's center takes only the hero's height; x and z stay 0.
		Vector3 ground_center = Vector3.zero;
		ground_center.y = hero.GetPosition().y;
		m_skill_ground.center = ground_center;
		m_skill_ground.gameObject.SetActive( true );
	}


	/// <summary>
	/// Removing a hero that is not listed, or null, leaves the list unchanged; the stop ends only
	/// when no hero remains.
	/// </summary>
	public void RemoveSkillPlayer( CharaHero hero ){
		if( m_stop_skill_hero == hero ){
			m_stop_skill_hero = null;
		}

		m_skill_heroes.Remove( hero );

		if( m_skill_heroes.Count <= 0 ){
			m_skill_stop = false;
			m_skill_ground.gameObject.SetActive( false );
			BtlMain.GetBtlMain().ResetStop();
		}
	}


	public void PlaySkill( CharaHero hero ){
		// Calls for any hero other than the stopping hero are ignored.
		if( hero == m_stop_skill_hero ){

			//スキル演出中のみ存在するもの
			Animation[] anim_list = m_stop_skill_hero.GetComponentsInChildren<Animation>();
			// Animations under the hero are appended without a duplicate check, unlike
			// AddSkillAnimation.
			m_skill_anim_time_scale.m_anim_list.AddRange( anim_list );
			m_skill_ps_time_scale.SetFlag( true );

			// Starts the countdown from the hero's frame count; ExecNoTimeStop ends the skill when
			// it runs out.
			SetNoTimeStop( hero.GetActiveSkillStopClearFrame() );	//リザルト遷移、スキルカットインに影響されない時間
		}
	}


	/// <summary>
	/// Ends the skill by running the full CancelSkill reset.
	/// </summary>
	public void EndSkill( CharaHero hero ){
		CancelSkill();
	}


	public void CancelSkill(){
		m_no_time_stop_timer = 0.0f;
		m_skill_anim_time_scale.m_anim_list.Clear();
		m_skill_anim_time_scale.SetFlag( false );
		// SetPlayParticle is called while m_ps_list still holds this skill's particle systems; the
		// list is cleared only afterwards.
		m_skill_ps_time_scale.SetPlayParticle();
		m_skill_ps_time_scale.m_ps_list.Clear();
		m_skill_ps_time_scale.SetFlag( false );
		ClearSkillObject();
		ClearSkillTgtObject();
		ClearNoStopTimeObject();
		ClearNoStopTimeFlyObject();
		ClearNoStopTimeEffectPlay();
		// Passing the stopping hero clears m_stop_skill_hero and, if no hero remains, lifts the
		// battle stop.
		RemoveSkillPlayer( m_stop_skill_hero );
		BtlUI.Instance.skillInfo.ResetSkillCutin();
		SetBlackWallColor( 0.0f );
	}


	public void SetBlackWallColor( float alpha ){
		Color col = Color.black;
		col.a = alpha;
		m_black_wall.color = col;
		// Reads back the stored alpha; at 0.01 or less the sprite is disabled rather than drawn
		// fully transparent. Example: 0.7 enables it, 0.0 disables it.
		if( m_black_wall.color.a <= 0.01f )	m_black_wall.enabled = false;
		else								m_black_wall.enabled = true;
	}


	public bool CheckStopSkillCharacter( CharaHero hero ){
		if( m_stop_skill_hero == hero ){
			return true;
		}
		return false;
	}


	/// <summary>
	/// A null array is ignored; each element goes through the single-item overload, which skips
	/// null and already-listed entries.
	/// </summary>
	public void AddSkillParticle( ParticleSystem[] ps ){
		if( ps == null )	return;

		foreach( var particle in ps ){
			AddSkillParticle( particle );
		}
	}


	public void AddSkillAnimation( Animation[] anim ){
		if( anim == null )	return;

		foreach( var animation in anim ){
			AddSkillAnimation( animation );
		}
	}


	public void AddSkillParticle( ParticleSystem ps ){
		if( ps == null )	return;

		// The Contains check keeps each particle system in the list only once.
		if( m_skill_ps_time_scale.m_ps_list.Contains( ps ) )	return;

		m_skill_ps_time_scale.m_ps_list.Add( ps );
	}


	public void AddSkillAnimation( Animation anim ){
		if( anim == null )	return;

		if( m_skill_anim_time_scale.m_anim_list.Contains( anim ) )	return;

		m_skill_anim_time_scale.m_anim_list.Add( anim );
	}


	public void AddSkillFlyObject( FlyObject fly ){
		if( fly == null )	return;

		if( m_no_stop_fly_list.Contains( fly ) )	return;

		m_no_stop_fly_list.Add( fly );
	}


	public void AddSkillBtlEffect( EffPlayStock eff ){
		if( eff == null )	return;

		if( m_no_stop_eff_list.Contains( eff ) )	return;

		m_no_stop_eff_list.Add( eff );
	}


	/// <summary>
	/// Sets the object's no-stop type and records it for ClearNoStopTimeObject. Unlike the
	/// projectile and effect lists there is no duplicate check, so an object can be listed twice.
	/// </summary>
	public void AddNoStopTimeObject( BtlObject btl_obj, NO_TIME_STOP_TYPE type ){
		if( btl_obj == null )	return;

		btl_obj.m_no_time_stop_type = type;
		m_no_stop_obj_list.Add( btl_obj );
	}


	/// <summary>
	/// Converts the frame count to seconds with BtlDef.EXCEL_FRAME_RATE and replaces whatever time
	/// was left.
	/// </summary>
	public void SetNoTimeStop( int frame ){
		m_no_time_stop_timer= BtlFunc.ChangeFrame2Sec( frame, BtlDef.EXCEL_FRAME_RATE );
	}


	/// <summary>
	/// Counts down by BtlFunc.GetFrameTime(true) only while positive. Example: with 0.05 s left and
	/// frames of about 0.0167 s, the third call reaches 0 or below and ends the stopping hero's
	/// skill once; later calls do nothing until the timer is set again.
	/// </summary>
	public void ExecNoTimeStop(){
		if( m_no_time_stop_timer > 0.0f ){

			m_no_time_stop_timer -= BtlFunc.GetFrameTime( true );
			if( m_no_time_stop_timer <= 0.0f ){
				if( m_stop_skill_hero != null ){
					EndSkill( m_stop_skill_hero );
					RemoveSkillPlayer( m_stop_skill_hero );
				}
			}
		}
	}

	/// <summary>
	/// On a hit, shortens the countdown to the hero's damage-frame time when that is smaller.
	/// Example: 2.0 s left with a damage time of 0.5 s leaves 0.5 s; 0.3 s left stays 0.3 s.
	/// </summary>
	public void SetNoTimeStopHit(){
		
		if ( m_stop_skill_hero == null ) {
			return;
		}
		
		int damage_frame = m_stop_skill_hero.GetActiveSkillStopClearDamageFrame();
		float damage_time	= BtlFunc.ChangeFrame2Sec( damage_frame, BtlDef.EXCEL_FRAME_RATE );
		
		if ( m_no_time_stop_timer > damage_time ) {
			// The 0.001 floor keeps the timer positive, so ExecNoTimeStop still reaches its end
			// branch; a timer of exactly 0 would fail its check and the skill would not end there.
			m_no_time_stop_timer = BtlFunc.Clampf( damage_time, 0.001f, 100.0f );
		}
	}


	public bool IsSkillStopMode(){
		return m_skill_stop;
	}


	public bool IsSkillPlaying(){
		//一瞬、SkillがOffになってから再度ONになる場合がある
		//IsSkillの代わり、スキル演出中であるかの条件に使用

		//スキルエンド後もNoTimeStopTimerは効果してる
		//リザルトへの遷移、スキルカットインへの影響監視を担当
		if( m_no_time_stop_timer > 0.0f )	return true;

		return false;
	}


	/// <summary>
	/// Resetting the counter restarts the pulse from phase 0 each time the line is shown.
	/// </summary>
	public void SetSkillAttackRangeLine( Vector3 start_pos, Vector3 end_pos, float line_width ){
		m_skill_attack_range_counter = 0.0f;
		m_skill_attack_range.Show( start_pos, end_pos, line_width );
	}


	public void HideSkillAttackRangeLine(){
		m_skill_attack_range.Hide();
	}


	public void ExecSkillAttackRange(){
		if( m_skill_attack_range.enabled ){
			// Brightness is alpha_base plus alpha_range times BtlSin of the counter, and the
			// counter grows by speed times BtlFunc.GetFrameTimeConst() each frame.
			float speed = 3.0f;
			float alpha_base = 0.5f;
			float alpha_range = 0.2f;
			m_skill_attack_range_counter += BtlFunc.GetFrameTimeConst() * speed;
			float alpha = alpha_base + alpha_range * BtlFunc.BtlSin(m_skill_attack_range_counter);

			if( m_skill_attack_range.m_mat != null ){
				if( m_skill_attack_range.m_mat.HasProperty( "_Color" ) ){
					Color col = m_skill_attack_range.m_mat.color;
					// Each base colour channel is scaled by alpha and clamped to 0..1 with alpha
					// fixed at 1, so the line pulses in brightness, not transparency. Example:
					// alpha 0.5 gives green about 0.196, with red and blue at 0.
					col.r = BtlFunc.Clampf( m_skill_attack_range.m_line_color.r * alpha, 0.0f, 1.0f );
					col.g = BtlFunc.Clampf( m_skill_attack_range.m_line_color.g * alpha, 0.0f, 1.0f );
					col.b = BtlFunc.Clampf( m_skill_attack_range.m_line_color.b * alpha, 0.0f, 1.0f );
					col.a = 1.0f;
					m_skill_attack_range.m_mat.SetColor( "_Color", col );
				}
			}
		}
	}


	/// <summary>
	/// False when no hero holds the stop; otherwise CharaSkillController decides from the active
	/// skill and its attack data.
	/// </summary>
	public bool IsRotSkillOK(){
		if( m_stop_skill_hero == null ){
			return false;
		}

		ClHeroSkillData skill_data = m_stop_skill_hero.m_skill_controller.GetActiveSkill();
		AttackData attack_data = m_stop_skill_hero.m_skill_controller.GetActiveSkillAttackData();
		return CharaSkillController.IsRotSkillOK( skill_data, attack_data );
	}


	/// <summary>
	/// Turns the stopping hero about the y axis toward the touched point, then turns on its dynamic
	/// attack range.
	/// </summary>
	public void SetSkillRotY( Vector3 touch_pos ){
		if( m_stop_skill_hero == null ){
			return;
		}

		//スキルターゲット省略時は使用者、スキルターゲットがあるなら発射口から指定位置へ向く
		Vector3 center_pos = Vector3.zero;

		bool is_active_skill = m_stop_skill_hero.m_skill_controller.IsCannoneerActiveSkill();
		float rot_y = 0.0f;
		if( is_active_skill ){
			//発射口
			Ship ship = BtlMain.GetBtlMain().GetShip( m_stop_skill_hero.m_pl_idx, m_stop_skill_hero.m_my_ship_idx );
			ShipObject basic_fac = ship.GetBasicFacility();
			// If the ship has no basic facility, rot_y stays 0 and the hero faces 0 degrees.
			if( basic_fac != null ){
				center_pos = basic_fac.GetPosition();
				rot_y = BtlFunc.CalcTargetDeg( center_pos, touch_pos );
				basic_fac.ChangeMuzzleDirection( rot_y );
			}
		}
		else{
			//使用者
			center_pos = m_stop_skill_hero.GetPosition();
			rot_y = BtlFunc.CalcTargetDeg( center_pos, touch_pos );
		}

		// Applied in both branches; in the cannoneer case the hero takes the same angle as the
		// muzzle.
		m_stop_skill_hero.transform.rotation = Quaternion.Euler( 0.0f, rot_y, 0.0f );

		bool is_skill_attack_range = true;
		m_stop_skill_hero.SkillAttackRange( is_skill_attack_range );
	}


	public bool CheckSkillTargetOK() {
		if( m_skill_tgt_obj_list.Count > 0 )			return true;
		return false;
	}


	/// <summary>
	/// ClearSkillObject runs first so objects left on the skill layer by an earlier skill return to
	/// layer 0 before the new hero is set up.
	/// </summary>
	public void StopAndForcus( CharaHero hero ){
		//SkillAttackRangeを残すため、StopObjAndForcusとClearStopObjAndForcusは順番をまもる
		ClearSkillObject();
	
		//スキルカーソルを表示
		BtlMain.GetBtlMain().m_sprite_manager.SetSkillCursorForcus( hero.m_skill_controller.m_skill_cursor_idx );

		//スキル名称テキストをセット
		string skill_name = hero.GetSkillName();
		string skill_comment = hero.GetSkillExplanation();
		BtlUI.Instance.skillInfo.SetSkillInfo( skill_name, skill_comment );

		//スキル攻撃、支援範囲を消去
		SkillAttackRangePool.HideSkillAttackRangeCircleAll();

		//スキルターゲットマークをリセット
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetMark();

		//直線範囲攻撃ラインをリセット
		HideSkillAttackRangeLine();

		//動的範囲攻撃を終了
		bool is_skill_attack_range = false;
		hero.SkillAttackRange( is_skill_attack_range );

		//カメラをスキルカメラへ変更
		BtlMain.GetBtlMain().m_btl_camera.ReadySkill( hero.GetSkillReadyCameraPos() );

		//スキル用キャラを決定
		AddSkillPlayer( hero );

		//カメラスキルレイヤーを適用
		hero.SetSkillCameraObject();

		//スキル演出中、BtlObject自体のみストップ
		hero.m_no_time_stop_type = NO_TIME_STOP_TYPE.MOTION_ONLY;

		//スキルターゲット用カーソルをカメラスキルレイヤーへ変更
		BtlMain.GetBtlMain().m_sprite_manager.m_target_mark_mgr.SetSkillTargetMarkLayer();

		//SKILL_PLAYボタン
		SetBlackWallColor( 0.7f );
		BtlUI.Instance.m_skill_play_button.gameObject.SetActive( true );
	}


	/// <summary>
	/// Sends the skill request; the cut-in is shown only when auto mode is off, and the dimming
	/// from StopAndForcus is removed in either case.
	/// </summary>
	public void TapCharaSkillRequest( CharaHero hero ){
		hero.m_skill_controller.SetSkillReq();

		//スキルカットイン
		if( BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.OFF ){
			BtlUI.Instance.skillInfo.SetSkillCutin( hero.m_chara_tex, hero.GetSkillName() );
		}

		SetBlackWallColor( 0.0f );
	}


	/// <summary>
	/// Undoes the UI set up by StopAndForcus: info text, cursor focus, range circles, target marks,
	/// range line, camera x angle and the play button. The time stop is not touched here.
	/// </summary>
	public void ClearCharaSkillInfo(){
		BtlUI.Instance.skillInfo.ResetSkillInfo();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursorForcus();
		SkillAttackRangePool.HideSkillAttackRangeCircleAll();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetMark();
		BtlMain.GetBtlMain().m_skill_manager.HideSkillAttackRangeLine();
		BtlMain.GetBtlMain().m_btl_camera.SetAddAngleX( 0.0f );
		BtlUI.Instance.m_skill_play_button.gameObject.SetActive( false );
	}


	/// <summary>
	/// True only for a non-null hero whose skill controller reports the skill as ready.
	/// </summary>
	public bool IsStopAndForcus( CharaHero hero ){
		if (hero != null && hero.m_skill_controller.IsSkillReady() == true) {
			return true;
		}

		return false;
	}
}
