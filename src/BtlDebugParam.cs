/*
 * Holds debug and tuning values as public fields on one MonoBehaviour so they can be set in the
 * Unity Inspector. Awake publishes the instance through the static DBGPRM, which is how other code
 * reaches these values. Groups cover display toggles, invincibility and AI switches, and extra
 * values for effects, hit checks, flying objects, ship shake and attack sound frames. Each
 * extra-value field starts at 0, and the file's own comment marks 0.0f as its default.
 */
using UnityEngine;

public class BtlDebugParam : MonoBehaviour {
	/// <summary>
	/// Public fields are serialized, so values saved in a scene or prefab override these
	/// initializers, and changing a default here leaves existing instances as they are.
	/// </summary>
	public string		TEST_STRING					= "";
	/// <summary>
	/// Starts at -5, the same value as BtlDef.SKILL_CAMERA_OFFSET_WAIT.
	/// </summary>
	public int			DEBUG_SKILL_CAM_WAIT		= -5;
	public float		ADD_CHARA_SCALE 			= 0;

    /// <summary>
    /// デバッグ中に回収できるアイテムを味方側にするか敵側にするか
    /// </summary>
	public bool			DEBUG_DRAW_ITEM_GET_PLAYER	= true;
	/// <summary>
	/// The display toggles all start off.
	/// </summary>
	public bool			DEBUG_DRAW_GAME_INFO		= false;
	public bool			DEBUG_DRAW_PL_INFO			= false;
	public bool			DEBUG_DRAW_EN_INFO			= false;
	public bool			DEBUG_DRAW_ENB_INFO			= false;
	/// <summary>
	/// This is an index rather than a flag, and it starts at 0.
	/// </summary>
	public int			DEBUG_DRAW_EN_INFO_IDX		= 0;
	public bool			DEBUG_DRAW_MOJI_BOS_AI		= false;
	
	public bool			DEBUG_DRAW_CHARA_COLI		= false;		//!< キャラコリジョン表示のフラグ
	public bool			DEBUG_DRAW_ATTACK_COLI		= false;		//!< 攻撃コリジョン表示のフラグ
	public bool			DEBUG_DRAW_ATTACK_INFO		= false;		//!< 攻撃の情報を画面に表示のフラグ
	public bool			DEBUG_DRAW_GIZMO			= false;		//!< ギズモを表示するかどうかのフラグ
	public bool			DEBUG_DRAW_SKILL_INFO		= false;		//!< スキルの情報を画面に表示のフラグ
	public bool			DEBUG_DRAW_ATK_RANG			= false;		//!< 攻撃位置明示のフラグ

	/// <summary>
	/// Each invincibility and switch-off flag in this group starts false.
	/// </summary>
	public bool			DEBUG_PL_MUTEKI				= false;		//!< プレイヤーDB無敵のフラグ
	public bool			DEBUG_EN_MUTEKI				= false;		//!< エネミーDB無敵のフラグ
	public bool			DEBUG_PL_DEAD_ATK			= false;		//!< プレイヤーはDBしない
	public bool			DEBUG_EN_DEAD_ATK			= false;		//!< エネミーはDBしない
	public bool			DEBUG_PL_CHR_COM_OFF		= false;		//!< プレイヤーキャラがComを使わないかどうかを指定する
	public bool			DEBUG_EN_CHR_COM_OFF		= false;		//!< エネミーキャラがComを使わないかどうかを指定する
	public bool			DEBUG_PL_SHP_COM_OFF		= false;		//!< プレイヤーシップがComを使わないかどうかを指定する
	public bool			DEBUG_EN_SHP_COM_OFF		= false;		//!< エネミーシップがComを使わないかどうかを指定する
	
	/// <summary>
	/// An integer level, 0 by default.
	/// </summary>
	public int			DEBUG_PROFILE_LV			= 0;			//!< デバッグで使うプロフィールのLv

	public bool			DEBUG_CURVE_OFF				= false;

	public bool			TIME_MUGEN					= false;		//!< 時間無限のフラグ

	// ======================================
	// エフェクトオフセット追加機能
	// ======================================
	public float		EFFPL_ADD_OFS_X				= 0.0f;
	/// <summary>
	/// The X, Y and Z fields of this group are floats, and so is every other field down to
	/// EFF_ADD_GLOBAL_Z.
	/// </summary>
	public float		EFFPL_ADD_OFS_Y				= 0.0f;
	public float		EFFPL_ADD_OFS_Z				= 0.0f;
	public float		EFFPL_ADD_OFS_RX			= 0.0f;
	public float		EFFPL_ADD_OFS_RY			= 0.0f;
	public float		EFFPL_ADD_OFS_RZ			= 0.0f;
	public float		EFFPL_ADD_OFS_SX			= 0.0f;
	public float		EFFPL_ADD_OFS_SY			= 0.0f;
	public float		EFFPL_ADD_OFS_SZ			= 0.0f;
	/// <summary>
	/// These frame values are floats, while the hit-check frame fields below are ints.
	/// </summary>
	public float		EFFPL_ADD_START_FRAME		= 0.0f;
	public float		EFFPL_ADD_END_FRAME			= 0.0f;
	public float		EFF_ADD_SPEED				= 0.0f;
	public float		EFF_ADD_SCALE				= 0.0f;
	public float		EFF_ADD_GLOBAL_Z			= 0.0f;
	// ======================================
	// ※デフォルト値について
	// 0.0f がデフォルト.
	// ======================================

	public float				HIT_ADD_OFS_X		= 0;
	public float				HIT_ADD_OFS_Y		= 0;
	public float				HIT_ADD_OFS_Z		= 0;
	public float		HIT_ADD_TATE				= 0.0F;
	public float		HIT_ADD_YOKO				= 0.0F;
	public float		HIT_ADD_TAKASA				= 0.0F;

	/// <summary>
	/// Integer frame fields, unlike the float frame fields of the effect group.
	/// </summary>
	public int					HIT_ADD_START_FRAME	= 0;
	public int					HIT_ADD_END_FRAME	= 0;
	public float		HIT_ADD_RADIUS				= 0.0F;
	public float		HIT_ADD_WIDTH				= 0.0F;
	public float		HIT_ADD_HEIGHT				= 0.0F;
	public int			HIT_ADD_MOT_STOP			= 0;
	
	//飛翔体のパラメータ
	public float		FLY_ADD_LIFE				= 0.0f;
	/// <summary>
	/// The one int in a run of float flying-object fields.
	/// </summary>
	public int			FLY_ADD_WAIT_TIME			= 0;
	public float		FLY_ADD_EFF_SPEED			= 0.0f;
	public float		FLY_ADD_ANG					= 0.0f;
	public float		FLY_ADD_TATE				= 0;
	public float		FLY_ADD_YOKO				= 0;
	public float		FLY_ADD_TAKASA				= 0;

	public float		FLY_ADD_OFS_MX				= 0;
	public float		FLY_ADD_OFS_MY				= 0;
	public float		FLY_ADD_OFS_MZ				= 0;
	public float		FLY_ADD_OFS_PX				= 0;
	public float		FLY_ADD_OFS_PY				= 0;
	public float		FLY_ADD_OFS_PZ				= 0;
	public float		FLY_ADD_OFS_PRX				= 0;
	public float		FLY_ADD_OFS_PRY				= 0;
	public float		FLY_ADD_OFS_PRZ				= 0;
	public float		FLY_ADD_OFS_RX				= 0;
	public float		FLY_ADD_OFS_RY				= 0;
	public float		FLY_ADD_OFS_RZ				= 0;
	public float		FLY_ADD_GX					= 0;
	public float		FLY_ADD_GY					= 0;
	public float		FLY_ADD_GZ					= 0;
	public float		FLY_ADD_MDL_SX				= 0;
	public float		FLY_ADD_MDL_SY				= 0;
	public float		FLY_ADD_MDL_SZ				= 0;
	public float		FLY_ADD_EFF_SX				= 0;
	public float		FLY_ADD_EFF_SY				= 0;
	public float		FLY_ADD_EFF_SZ				= 0;
	public float		FLY_ADD_TGT_X				= 0;
	public float		FLY_ADD_TGT_Y				= 0;
	public float		FLY_ADD_TGT_Z				= 0;
	public float		FLY_ADD_AX					= 0;
	public float		FLY_ADD_AY					= 0;
	public float		FLY_ADD_AZ					= 0;
	
	/// <summary>
	/// Integer frame and wait values, mixed with two float values, all 0 by default.
	/// </summary>
	public int			FLY_ADD_HO_FRAME			= 0;
	public float		FLY_ADD_HO_KAKUDO			= 0.0F;
	public int			FLY_ADD_HO_WAIT				= 0;
	public float		FLY_ADD_HO_GENSUI			= 0;

   	/// <summary>
   	/// Both test values are floats that start at 0.
   	/// </summary>
   	public float					TEST_PARAM					= 0.0F;
   	public float					TEST_PARAM_I				= 0.0F;

	// ##############################
	// 船パラメータ調整
	// ##############################
	public float	SHAKE_BANE_X		= 0.0f;
	public float	SHAKE_BANE_Z		= 0.0f;
	public float	SHAKE_GENSUI		= 0.0f;
	/// <summary>
	/// A bool switch, default false, stands among float ship values that start at 0.
	/// </summary>
	public bool		DEBUG_YURE			= false;
	public float	DEBUG_YURE_POW		= 0.0f;
	public float	DEBUG_YURE_SPEED	= 0.0f;
	public float	DEBUG_SINK_POWER	= 0.0f;

	// ##############################
	// その他
	// ##############################
	public bool	DEBUG_MAIN_PASS		= false;

	// 攻撃アクションのパラメータ追加機能
	public int		ATTACK_ADD_SE_FRAME_1		= 	0;
	/// <summary>
	/// Five int slots numbered 1 to 5, all 0 by default.
	/// </summary>
	public int		ATTACK_ADD_SE_FRAME_2		= 	0;
	public int		ATTACK_ADD_SE_FRAME_3		= 	0;
	public int		ATTACK_ADD_SE_FRAME_4		= 	0;
	public int		ATTACK_ADD_SE_FRAME_5		= 	0;

	/// <summary>
	/// Null until an instance runs Awake, and if several instances exist, the last one to wake
	/// replaces the others.
	/// </summary>
	public static BtlDebugParam DBGPRM;

	public void Awake()
	{
		DBGPRM = this;
	}
	
}
