/*
 * Runs a single cannon mount on a ship. Load reads the cannon and attack tables, preloads the
 * projectiles it may fire and finds the node that turns. Shoot builds one launch delegate per
 * projectile slot and gives a fire action to a WeaponRotation that was built with RotationCannon,
 * which sets the barrel's yaw. When that action runs, it starts _Shoot, which waits, launches the
 * queued projectiles, then plays effects and sounds. As a BtlObject it answers combat queries with
 * fixed values: Damage does nothing, HP is 1 of 1, radius 0, and it always reports live.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShipCannon : BtlObject
{
	[SerializeField]	private	int						m_cannon_id;
	[SerializeField]	private	int						m_level;
	[SerializeField]	private	ShipCannonParam			m_param;
	[SerializeField]	private	ClShipCannonData		m_cl_cannon_data;
	[SerializeField]	private	SvShipCannonLevelData	m_sv_cannon_level_data;
	[SerializeField]	private	Transform				m_rot_node;
	private	AttackData	m_attack_data;
	/// <summary>
	/// Each Shoot call points this field at a new list; _Shoot runs the list passed in for its own
	/// call.
	/// </summary>
	private	List<System.Action>	m_fly_attacks;			//	飛翔体攻撃.
	private	WeaponRotation	m_weapon_rotation;			//	クルクル回転システム.

	public int CannonID { get { return m_cannon_id; } }
	public int Level { get { return m_level; } }

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Load
	/*  概  要   : バトル開始時に読み込み処理.
	/* ------------------------------------------------------------ */
	public void Load(BtlPlayer my_player, BtlPlayer en_player, int cannon_id, int level, int pl_idx, int ship_idx, int idx)
	{
		// The BtlObject load runs first with type MOTHER_CANNON, so the player and index fields
		// are set before the cannon data is read.
		Load(my_player, en_player, BTL_OBJ_TYPE.MOTHER_CANNON, pl_idx, ship_idx, idx);

		//	静的パラメータ設定.
		m_cannon_id		= cannon_id;
		m_level			= level;
		m_cl_cannon_data= DataTableManager.GetData<ClShipCannonData>( cannon_id );
		// A level below 1 causes a debug break and a warning, then is raised to 1 so the level
		// lookup still gets a valid key.
		if (m_level < 1)
		{
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING(string.Format("砲台レベルが正しくありません.", m_cannon_id.ToString(), m_level.ToString()));
			m_level = 1;
		}
		
		m_sv_cannon_level_data	= BaseDataManager.GetSvShipCannonLevelData( m_cannon_id,  m_level );
		
		m_param					= new ShipCannonParam();
		// If the server level row is missing, attack stays at 0 and loading goes on.
		m_param.atk				= ( m_sv_cannon_level_data == null ) ? 0 : m_sv_cannon_level_data.atk;

		m_attack_power	= new AttackPowerRate();
		m_attack_power.Init();

		int attack_id = m_cl_cannon_data.attack_id;
		m_attack_data	= DataTableManager.GetData<AttackData>( attack_id );

		// An attack_id of 0 preloads nothing. Otherwise each non-zero fly id is loaded, and for a
		// projectile whose bom_at_id is non-zero, the fly ids of that follow-up attack are loaded
		// too, one level deep only.
		if(attack_id != 0)
		{
			BtlMain btl_main	= BtlMain.GetBtlMain();
			// With no BtlMain instance, the preload is skipped entirely.
			if( btl_main != null )
			{
				for(int i = 0; i < m_attack_data.fly.Length; i++ )
				{
					if(m_attack_data.fly[i] != 0)
					{
						btl_main.m_fly_manager.LoadFlyObject( m_attack_data.fly[i] );

						AttackFlyData fly_data	= DataTableManager.GetData<AttackFlyData>( m_attack_data.fly[i] );

						if(fly_data.bom_at_id != 0)
						{
							AttackData bom_attack_data = DataTableManager.GetData<AttackData>( fly_data.bom_at_id );

							for(int j = 0; j < bom_attack_data.fly.Length; j++)
							{
								if( bom_attack_data.fly[j] != 0 )
								{
									btl_main.m_fly_manager.LoadFlyObject( bom_attack_data.fly[j] );
								}
							}
						}
					}
				}
			}
		}

		// Only direct children are checked, and the first whose name contains "rot" becomes the
		// turning node. Without one, RotationCannon does nothing and GetMuzzuleRotY returns 0.
		foreach( Transform trans in this.transform )
		{
			if( trans.name.IndexOf( "rot" ) > -1 )
			{
				m_rot_node = trans;
				break;
			}
		}

		m_fly_attacks		= new List<System.Action>( BtlDef.ATTACK_FLY_ONE_MAX );

		//	メンバ初期化.
		m_weapon_rotation	= new WeaponRotation( RotationCannon, GetRotationFrameTime() );
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Init
	/*  概  要   : 初期化処理.
	/* ------------------------------------------------------------ */
	public override void		Init()
	{
		base.Init ();
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Exec
	/*  概  要   : 実行.
	/* ------------------------------------------------------------ */
	public override void		Exec()
	{
		CalcAttackParam();
		m_weapon_rotation.Exec ();
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : CalcAttackParam
	/*  概  要   : 攻撃力を計算する.
	/* ------------------------------------------------------------ */
	public override void		CalcAttackParam()
	{
		//	基礎攻撃力.
		m_attack_param.power	= m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;
		m_attack_param.bonus	= 1.0f;

	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : Shoot
	/*  概  要   : 指定座標へ射撃する
	/* ------------------------------------------------------------ */
	public void	Shoot(Vector3 tgt_pos, Vector3 offset_pos, float offset_rot_y, Ship enemy_ship, float wait_time = 0.0f)
	{
		// The owner index and position are read once here; the delegates use these call-time
		// values, not the position at launch.
		int owner_pl_idx	= this.m_pl_idx;
		Vector3 pos	= this.GetPosition();

		//	向き.
		bool	is_atk	= false;	//	攻撃がでるかどうか.
		// If no slot yields a delegate, is_atk stays false and nothing is queued.
		float	rot_y	= GetRotY();		//	射撃弾道の開始方向.

		BtlMain	btl_main	= BtlMain.GetBtlMain();
		// A new list is built on every call and handed to this call's _Shoot, so later calls do
		// not change it.
		List<System.Action> fly_attacks = new List<System.Action>( BtlDef.ATTACK_FLY_ONE_MAX );
		m_fly_attacks = fly_attacks;

		//	処理するのに必要なパラメータ.
		int	attack_id	= m_cl_cannon_data.attack_id;
		
		// Reads ATTACK_FLY_ONE_MAX slots from fly, so that array must be at least that long; an id
		// of 0 marks an empty slot.
		for(int i = 0; i <  BtlDef.ATTACK_FLY_ONE_MAX; i++ )
		{
			int fly_id	= m_attack_data.fly[i];
			if(fly_id != 0)
			{
				AttackFlyData fly_data	= DataTableManager.GetData<AttackFlyData>( fly_id );

				if( fly_data.fly_type == FLY_TYPE.TARGET_POS )
				{
					Vector3	tgt_offset	= Vector3.zero;
					float	sin_y	= BtlFunc.BtlSin( BtlFunc.DEGtoRAD( GetRotY() ) );
					float	cos_y	= BtlFunc.BtlCos( BtlFunc.DEGtoRAD( GetRotY() ) );
					// Rotates the table's tate and yoko offsets by the cannon yaw; at yaw 90 (sin
					// 1, cos 0), tate 2 and yoko 1 give x 2 and z -1. The angle is then taken
					// toward that offset point, so tgt_pos is not used for this type.
					tgt_offset.x	+= fly_data.tgt_offset_tate * sin_y + fly_data.tgt_offset_yoko * cos_y;
					tgt_offset.z	+= fly_data.tgt_offset_tate * cos_y - fly_data.tgt_offset_yoko * sin_y;

					// Each delegate keeps its own copy of the angle computed for its slot.
					rot_y	= BtlFunc.CalcTargetAngleXZ( GetPosition() + tgt_offset, pos );
					float	fly_rot_y	= rot_y;
					m_fly_attacks.Add(delegate()
					{
						//	pl_idx, atk_id, pos, rot, is_no_time_stop
						btl_main.m_fly_manager.SetFlyObject( owner_pl_idx, this, attack_id, fly_id, pos, fly_rot_y, IsNoTimeStop(),
										null, null, Vector3.zero, Vector3.zero, 0.0f );
					});

					is_atk	= true;
				}
				else if( fly_data.fly_type == FLY_TYPE.TARGET_BOM )
				{
					// These delegates, and the shot action below, capture the variable rot_y
					// itself, so they use the value it holds when they run: the last one assigned
					// in this loop.
					rot_y	= BtlFunc.CalcTargetAngleXZ( tgt_pos, pos );
					m_fly_attacks.Add(delegate()
					{
						btl_main.m_fly_manager.SetFlyObject( owner_pl_idx, this, attack_id, fly_id, pos, rot_y, IsNoTimeStop(),
										null, enemy_ship, tgt_pos, offset_pos, offset_rot_y );
					});

					is_atk	= true;
				}
				else if( fly_data.fly_type == FLY_TYPE.TARGET_TAP )
				{
					rot_y	= BtlFunc.CalcTargetAngleXZ( tgt_pos, pos );
					m_fly_attacks.Add(delegate()
					{
						btl_main.m_fly_manager.SetFlyObject( owner_pl_idx, this, attack_id, fly_id, pos, rot_y, IsNoTimeStop(),
										null, enemy_ship, tgt_pos, offset_pos, offset_rot_y );
					});
					
					is_atk	= true;
				}
				else
				{
					// An unknown fly type adds no delegate and does not set is_atk.
					BtlFunc.DEBUG_WARNING( "ATTACK_FLY_DATAが正しくありません" );
					BtlFunc.DEBUG_BREAK();
				}
		}
		}

		if( is_atk == true )
		{
			//	射撃.
			System.Action shot = delegate()
			{
				StartCoroutine( _Shoot( rot_y, wait_time, fly_attacks ) );
			};

			//	チェック.
			if( m_weapon_rotation.IsUsing() == true )
			{
				m_weapon_rotation.AddAttack( shot );
			}
			else
			{
				m_weapon_rotation.Ready( shot, GetMuzzuleRotY(), rot_y );
			}
		}
	}

	private	IEnumerator	_Shoot( float rot_y, float wait_time, List<System.Action> fly_attacks )
	{
		//	少し休む.
		yield return new WaitForSeconds( wait_time );

		//	飛翔体.
		foreach( System.Action fly_attack in fly_attacks )
		{
			// Launches in a fixed order: projectiles first, then up to ATTACK_EFF_ONE_MAX non-zero
			// eff_play entries, then every se_id that is not "NONE".
			fly_attack();
		}

		//	エフェクト.
		for(int i = 0; i <  BtlDef.ATTACK_EFF_ONE_MAX; i++ )
		{
			if(m_attack_data.eff_play[i] != 0)
			{
				SetEffectPlay( m_attack_data.eff_play[i], rot_y, IsNoTimeStop() );
			}
		}

		//	サウンド.
		for(int i = 0; i <  m_attack_data.se_id.Length; i++ )
		{
			if(m_attack_data.se_id[i] != "NONE")
			{
				SeManager.PlaySE( m_attack_data.se_id[i] );
			}
		}
	}

	/* ------------------------------------------------------------ */
	/*	完了にかかる時間.
	/* ------------------------------------------------------------ */
	private	int	GetRotationFrameTime()
	{
		return 10;
	}

	/* ------------------------------------------------------------ */
	/*	砲台回転処理　回転角度は敵船から取得する.
	/* ------------------------------------------------------------ */
	private	void	RotationCannon( float rot_y )
	{
		if( m_rot_node )
		{
			// Subtracts 90 here, and GetMuzzuleRotY adds it back: a yaw of 180 sets the node to
			// 90, and reading it back gives 180. The node's world rotation keeps only this yaw.
			rot_y -= 90.0f;
			//	鉄砲の向きを合わせる.
			m_rot_node.rotation = Quaternion.Euler( 0, rot_y, 0 );
		}
	}
	
	/* ------------------------------------------------------------ */
	/*	砲口の向きを取得.
	/* ------------------------------------------------------------ */
	private	float	GetMuzzuleRotY()
	{
		if( m_rot_node )
		{
			return m_rot_node.rotation.eulerAngles.y + 90.0f;
		}
		return 0.0f;
	}

	/* ------------------------------------------------------------ */
	/*  OnDestroy
	/*	概  要  : 解放時.
	/* ------------------------------------------------------------ */
	private	void OnDestroy()
	{
		// Stops any _Shoot still waiting on this component.
		StopAllCoroutines();
	}
	
	/* ------------------------------------------------------------ */
	/*  FUNCTION : Damage
	/*  概  要   : ダメージ.
	/* ------------------------------------------------------------ */
	public override void Damage(
		BtlObject atk_object,
		ATK_TYPE		atk_type,
		AttackData		attack_data,
		AttackHitData	hit_data,
		AttackParam		attack_param,
		PassiveParam	passive_param,
		float			huki_rot_y )
	{
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : SetDispSpriteBaseData
	/*  概  要   : 画面に表示されるスプライトを発生させられるか.
	/* ------------------------------------------------------------ */
	public override void SetDispSpriteBaseData( ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id )
	{
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetHP
	/*  概  要   : HP取得.
	/* ------------------------------------------------------------ */
	public override float	GetHP()
	{
		// HP and max HP are both fixed at 1 for a cannon.
		return 1.0f;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetMaxHP
	/*  概  要   : HP取得.
	/* ------------------------------------------------------------ */
	public override float	GetMaxHP()
	{
		return 1.0f;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetID
	/*  概  要   : ID取得.
	/* ------------------------------------------------------------ */
	public override int		GetID()
	{
		return 0;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetPosition
	/*  概  要   : 座標取得.
	/* ------------------------------------------------------------ */
	public override Vector3			GetPosition()
	{
		return transform.position;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetRotation
	/*  概  要   : 回転取得.
	/* ------------------------------------------------------------ */
	public override Quaternion			GetRotation()
	{
		return transform.rotation;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetRadius
	/*  概  要   : 半径取得.
	/* ------------------------------------------------------------ */
	public override float			GetRadius()
	{
		// Radius 0 and IsLive always true give the cannon no size in combat queries.
		return 0.0f;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : IsLive
	/*  概  要   : 存在判定.
	/* ------------------------------------------------------------ */
	public override bool			IsLive()
	{
		return true;
	}

	/* ------------------------------------------------------------ */
	/*  GetEffectPlayStockMax()
	/*	概  要  : 再生エフェクト数.
	/* ------------------------------------------------------------ */
	public override int		GetEffectPlayStockMax()
	{
		return BtlDef.EFF_STOCK_CANNON_MAX;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : GetTargetCursorPos
	/*  概  要   : ターゲットカーソルの座標
	/* ------------------------------------------------------------ */
	public override Vector3	GetTargetCursorPos()
	{
		return Vector3.zero;
	}

	/* ------------------------------------------------------------ */
	/*  FUNCTION : ApplyPassiveEffect_HP
	/* ------------------------------------------------------------ */
	public override void ApplyPassiveEffect_HP()
	{
	}
	
	/* ------------------------------------------------------------ */
	/*  FUNCTION : IsCounterOK
	/* ------------------------------------------------------------ */
	public override bool IsCounterOK()
	{
		// A cannon never allows a counter.
		return false;
	}
}
