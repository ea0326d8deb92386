/*
 * Holds battle-wide limits, rates, paths and switches as public static fields rather than consts,
 * so any code can reassign them at run time. Fields computed from others are evaluated once, in
 * declaration order, when the type initializes, and they do not follow later changes. Asset folder
 * paths all sit under Assets/Download, and a block of TEST_ flags holds test switches.
 */
using UnityEngine;

public class BtlDef {
	// 汎用.
	public static int PLAYER_MAX		= 2;
	public static int PLAYER_DEFFENCE	= 1;		//!< index of the defending side in player_data.
	public static int SHIP_MAX			= 10;		//!< 船出す最大ユニット格納数.
	public static int HERO_MAX			= 10;

	public static int FLY_MAX			= 900; ///!< 飛翔体

	public static float GRAVITY				= 100.0f;
	public static float FLY_GRAVITY_RATE	= 0.1f; ///!< 飛翔体の重力の影響割合

	public static int BASE_FRAME_RATE = 30;
	public static int FRAME_RATE = 30;
	/// <summary>
	/// 1.0f / 30 gives about 0.0333 s. It is computed once, so assigning FRAME_RATE later leaves it
	/// unchanged, and it relies on FRAME_RATE being declared above it.
	/// </summary>
	public static float FRAME_TIME = 1.0f / FRAME_RATE;						// 進行フレーム
	/// <summary>
	/// Tied to BASE_FRAME_RATE, so it stays about 0.0333 s even if FRAME_RATE is changed before
	/// initialization.
	/// </summary>
	public static float FRAME_TIME_CONST = 1.0f / BASE_FRAME_RATE;		// 進行フレーム

	/// <summary>
	/// Same starting value as GAME_SPEED below, but stored as an int while GAME_SPEED is a float.
	/// </summary>
	public static int	TIME_SPEED = 1;							// 再生速度.
	public static float	GAME_SPEED = 1;							// 再生速度.
	public static int EXCEL_FRAME_RATE = 30;

	public static float CHARA_SPEED_BRAKE = 0.8f;
	public static int ATTACK_FLY_ONE_MAX = 5;//!<一つの飛翔体テーブルに登録できる飛翔体の数
	public static int ATTACK_HIT_ONE_MAX = 5;//!<一つの判定テーブルに登録できる判定の数
	public static int ATTACK_EFF_ONE_MAX = 8;//!<一つのエフェクトテーブルに登録できるエフェクトの数
	/// <summary>
	/// Eight slots, separate from the per-table limits of 5, 5 and 8 above.
	/// </summary>
	public static int CANNON_MAX = 8;

	//cpkstock 4*5人*5攻撃=約100
	public static int EFF_STOCK_CHARA_MAX = 10;

	//cpkstock 4*3船壊れ物=約13
	public static int EFF_STOCK_SHIP_OBJ_MAX = 10;

	//cpkstock 30個を想定
	public static int EFF_STOCK_FLY_OBJ_MAX = 10;

	//cpkstock 4*2船=8
	public static int EFF_STOCK_SHIP_MAX = 10;

	//cpkstock 4*2船*6大砲=48
	public static int EFF_STOCK_CANNON_MAX = 10;
	
	/// <summary>
	/// An int count of 3.
	/// </summary>
	public static int BRIDGE_MAX = 3;

	//!< ダメージ表示最大表示値
	public static int DAMAGE_DATA_MAX = 10;

	//!< 一度に表示する時間
	public static int SPRITE_DISP_STOCK_DEFAULT = 1;

	public static int STATUS_COUNT_MAX = 20;//!<状態変化時のステータスの補正数

	public static float OCEAN_MOVE_RATE = 0.8f;//!<海にいるときの移動速度に掛ける割合
	public static float JUMP_LANDING_SPEED_RATE = 0.5f;

	//等速直線運動の計算区間（プレイヤーの海上位置とterrainInfoのグリッド座標を比べる区間）
	public static float OCEAN_JUMP_SPEED_RATE = 0.5f;

	/// <summary>
	/// Both rates are 0.5.
	/// </summary>
	public static float SHIP_HALF_BROKEN_RATE = 0.5f;
	public static float SHIP_BURN_RATE = 0.5f;

	// AIによる移動先の設定
	public static int MOVE_PATH_MAX = 50;
	/// <summary>
	/// An int size of 1.
	/// </summary>
	public static int SHIP_GRID_BASE_HEIGHT_SIZE = 1;
	
	// AIによる移動計算で使用する値.
	public static float ONE_JUMP_UP_VY		= 50.0f;	
	/// <summary>
	/// The upward jump value is 50 and the downward one 30.
	/// </summary>
	public static float ONE_JUMP_DOWN_VY	= 30.0f;
	public static float PATH_RECALC_TIME	= 2.0f;		//!< パス再計算時間
	public static float ARRIVAL_DISTANCE	= 0.5f;		//!< 移動終了距離
	public static float MOVE_START_DISTANCE	= 2.5f;		//!< 移動開始距離

	public static int CAM_MOT_COUNT_MAX = 2;

	public static float FLY_Y_SPEED_RATE = 0.2f;

	public static float MOVE_Y_SPEED_RATE = 10.0f;//!<移動先への高さへ変更を促す数値

	//グリッドのCELL_SIZE
	//ISO上ではグリッド座標はワールド座標と同じ
	public static float CELL_SIZE = 1.0f;

	/// <summary>
	/// A float of 2.0.
	/// </summary>
	public static float MAST_GO_UP_WAIT_TIME = 2.0f;

	//巡航時のグリッド探索の時に使う. 近傍集合を有限なものにしないと、めちゃくちゃ重たくなる.
	public static int	NEAREST_NEIGHBOR_SIZE	= 10;
	public static int	MOVE_POINT_CALC_TIME	= 2;

	/// <summary>
	/// A float of 20.0.
	/// </summary>
	public static float JUMP_RADIUS = 20.0f;
	
	public static float SHIP_STATIC_FRICTION		= 0.8f;		// 動摩擦力
	public static float SHIP_STATIC_FRICTION_ROT	= 0.7f;		// 動摩擦力
	public static float SHIP_DYNAMIC_FRICTION		= 0.98f;	// 静止摩擦力
	public static float SHIP_DYNAMIC_FRICTION_ROT	= 0.8f;		// 静止摩擦力

	/// <summary>
	/// The touch radius is 5.0, the slow rate 0.2 and the slow time 1.5.
	/// </summary>
	public static float SKILL_TOUCH_RADIUS = 5.0f;
	public static float SKILL_SLOW_RATE = 0.2f;
	public static float SKILL_SLOW_TIME = 1.5f;
	/// <summary>
	/// Much larger than the other skill timings at 1000.0.
	/// </summary>
	public static float SKILL_STOP_TIME = 1000.0f;
	public static float SIM_PARAM_CHANGE_RATE = 0.001f;
	
	/// <summary>
	/// Folder paths end in a slash, so file names can be appended directly.
	/// </summary>
	public static string CHARA_MDL_PATH    = "Assets/Download/Prefabs/Models/Chara/";
	public static string SHIPOBJ_MDL_PATH  = "Assets/Download/Prefabs/Models/ShipObject/";
	public static string FLYOBJ_MDL_PATH   = "Assets/Download/Prefabs/Models/FlyObject/";
	public static string MOTION_SET_PATH   = "Assets/Download/Prefabs/Models/CharaMotion/";
	public static string PTC_PATH          = "Assets/Download/Prefabs/Effects/";
	public static string SHIP_MDL_PATH     = "Assets/Download/Prefabs/Models/Ship/";
	public static string SHIP_TEX_PATH     = "Assets/Download/Textures/Ship/";
	public static string MONSTER_MDL_PATH  = "Assets/Download/Prefabs/Models/Monster/";
	public static string FORT_MDL_PATH  = "Assets/Download/Prefabs/Models/Test/";
	public static string SHIP_CATEGORY_ICON_PATH  = "Assets/Download/Textures/Ship/CategoryIcon/";
	public static string SHIP_OBJECT_TEX_PATH  = "Assets/Download/Textures/Obj/";
	public static string OTHER_MDL_PATH		   = "Assets/Download/Prefabs/Models/Other/";
	public static string SIM_MDL_PATH	   = "Assets/Download/Prefabs/Models/Sim/";
	/// <summary>
	/// Unlike the entries above, this is a full path to one material file, not a folder.
	/// </summary>
	public static string SHIPOBJ_COMMON_MAT   = "Assets/Download/Models/ShipObject/Textures/Materials/_shipobj_all_01_.mat";

	public static float	CRITICAL_RATE		= 3.0f;
	public static float	FIND_SHIP_ON_TIMER	= 1.0f;

	// 海賊のPvPの場合のみ有効で、
	//あとは0だったら元に戻る指定にしている
	public static Vector3 PvP_ENEMY_INIT_POS = new Vector3(170, 0, 0);
	public static float PvP_ENEMY_INIT_DIR = 0;

	//グリッドの目的地までの距離を計算するときのコスト
	public static float MOVE_COST_OCEAN = 2.0f;
	public static float MOVE_COST_JUMP = 1.0f;

	public static float DOWN_OCEAN_HEIGHT = 4.0f;

	//ジャンプ短すぎ問題に対応.
	public static float MIN_JUMP_DIST = 15.0f;
	public static float MIN_DIST_JUMP_TIME = 0.8f;

	//戦闘時に待てないキャラがいると次ウェーブに移らない問題に対応
	public static float BTL_WAIT_MODE_TIME = 30.0f;
	//戦闘時の間欠待ち最長時間(シーケンスが長いと演出に飛ばされてしまう可能性があるので暫定的に長めに)
	public static float BTL_BATTLE_WAIT_MODE_TIME = 30.0f;

	// #####################################################################
	// #### テスト設定
	// #####################################################################
	public static bool	TEST_TARU_MODEL = false;
	/// <summary>
	/// Only TEST_FORCE_SHIPFORM starts true among these switches.
	/// </summary>
	public static bool	TEST_REPLAY = false;
	public static bool	TEST_FORCE_SHIPFORM = true;
	public static bool	TEST_FORCE_ITEMGET = false;
	public static bool	TEST_FORCE_SPSHIP = false;
	public static bool	TEST_CREW_ON = false;
	public static bool	TEST_RESULT = false;

	/// <summary>
	/// An int of 3.
	/// </summary>
	public static int SHIP_OBJ_MAX = 3;

	// fortobjectのグリッド高さ.
	public static int	FORT_OBJ_GRID_HEIGHT = 1;
	/// <summary>
	/// The fort object grid's height and width are both 1.
	/// </summary>
	public static int	FORT_OBJ_GRID_WIDTH = 1;

	public static float MAST_MOVE_SPEED_RATE = 0.5f;

	// ナミのスキル使った後にガツンとダメージ喰らうことへの対策
	public static float TOTAL_ATTACK_RATE_LIMIT = 3f;

	// ダメージ時の体力削り率
	public static float PERCENT_DAMAGE_RATE = 0.1f;

	/// <summary>
	/// An int count of 1.
	/// </summary>
	public static int SHIP_DEFEAT_RECOVER_CANNON = 1;

	// スキル演出が切り替わってからカメラに移るまでの時間
	public static int SKILL_CAMERA_OFFSET_WAIT = -5;
}
