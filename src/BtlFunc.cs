/*
 * Static helper toolkit for the battle code. It holds model node name tables, cached enum name
 * strings and a per-attack unique counter, plus the math for angles, ballistic flight, hit shapes,
 * push-apart collision and damage. Init must run before the Get*String lookups, because
 * SetStringTable builds the arrays they index. Most angle helpers use atan2(dx, dz) converted to
 * degrees, so 0 points along +z and 90 along +x, which matches a yaw passed to Quaternion.Euler.
 * The CalcAttackColi family picks a shape test from AttackHitData. CalcDamagePoint combines hit
 * data, passive and attack parameters, color tables, random spread and a critical roll into an
 * integer amount, while the time helpers read and write the shared BtlDef frame values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル汎用関数(Shipとの関連で使われる)
/// </summary>
public class BtlFunc
{
    /*-----------------------------------------------------------
	 * デバッグ
	 *----------------------------------------------------------*/
    public static void DEBUG_BREAK()
    {
    }

    /// <summary>
    /// Unlike the other DEBUG_ helpers, which have empty bodies and return normally, this one
    /// always throws GeneralException, so a caller never continues past it.
    /// </summary>
    public static void DEBUG_EXCEPTION()
    {
        throw new GeneralException();
    }

    /// <summary>
    /// Empty body: the message is dropped and the call has no effect, so callers cannot rely on it
    /// to stop or record anything.
    /// </summary>
    public static void DEBUG_WARNING( string str )
    {
    }

    /// <summary>
    /// Same as DEBUG_WARNING: the caller still builds the string argument, but nothing uses it.
    /// </summary>
    public static void DEBUG_LOG( string str )
    {
    }

    /*-----------------------------------------------------------
	 * プロファイル
	 *----------------------------------------------------------*/
    public static int PROFILE_LV_OFF = 0;
    /// <summary>
    /// Profiling levels ordered from off to most detailed; PROFILE_START and PROFILE_END default
    /// their level argument to 1, the category level.
    /// </summary>
    public static int PROFILE_LV_CATEGORY = 1;
    public static int PROFILE_LV_CLASS = 2;
    public static int PROFILE_LV_DETAIL = 3;
    /// <summary>
    /// One past the highest level, equal to the count of levels 0 to 3.
    /// </summary>
    public static int PROFILE_LV_MAX = 4;

    /// <summary>
    /// Empty body, like PROFILE_END, so a start/end pair costs only the call and the evaluation of
    /// its arguments.
    /// </summary>
    public static void PROFILE_START( string str, int lv = 1 )
    {
    }

    public static void PROFILE_END( int lv = 1 )
    {
    }

    /*-----------------------------------------------------------
	 * ワークパラメータ
	 *----------------------------------------------------------*/
    public static int s_attack_uniq;
    /// <summary>
    /// Reset to 0 by Init, alongside the attack counter.
    /// </summary>
    public static int s_profile_lv;

    /// <summary>
    /// Enum name caches filled by SetStringTable. They stay null until Init or SetStringTable runs,
    /// so a Get*String lookup before then throws a NullReferenceException.
    /// </summary>
    public static string[] s_str_hit_tgt;
    public static string[] s_str_fly_tgt_type;
    public static string[] s_str_passive_tgt;
    public static string[] s_str_btl_ship_type;
    public static string[] s_str_btl_tgt_type;

    /** @brief  ワーク群オブジェクトリスト			*/
    public static List<BtlObject> s_work_btl_object_list = new List<BtlObject>();

    /*-----------------------------------------------------------
	 * 文字列テーブル
	 *----------------------------------------------------------*/
    public static string[] s_btl_node_name =
    { "vector", "chest", "weapon_r", "weapon_l" };
    /// <summary>
    /// Five base object node names; index i names slot i+1.
    /// </summary>
    public static string[] s_btl_base_obj_node_name =
    { "_baseobj_01_", "_baseobj_02_", "_baseobj_03_", "_baseobj_04_", "_baseobj_05_" };
    /// <summary>
    /// Ship object node names: 30 numbered slots at indices 0 to 29, then the mast node name at
    /// index 30, which is the index IsMastObject tests for.
    /// </summary>
    public static string[] s_btl_ship_obj_node_name =
    {
        "_shipobj_01_",
        "_shipobj_02_",
        "_shipobj_03_",
        "_shipobj_04_",
        "_shipobj_05_",
        "_shipobj_06_",
        "_shipobj_07_",
        "_shipobj_08_",
        "_shipobj_09_",
        "_shipobj_10_",
        "_shipobj_11_",
        "_shipobj_12_",
        "_shipobj_13_",
        "_shipobj_14_",
        "_shipobj_15_",
        "_shipobj_16_",
        "_shipobj_17_",
        "_shipobj_18_",
        "_shipobj_19_",
        "_shipobj_20_",
        "_shipobj_21_",
        "_shipobj_22_",
        "_shipobj_23_",
        "_shipobj_24_",
        "_shipobj_25_",
        "_shipobj_26_",
        "_shipobj_27_",
        "_shipobj_28_",
        "_shipobj_29_",
        "_shipobj_30_",
        MastNodeConst.s_mast_node_name
    };
    /// <summary>
    /// Fourteen cannon node names; index i names slot i+1.
    /// </summary>
    public static string[] s_btl_cannon_node_name =
    {
        "_basecannon_01_",
        "_basecannon_02_",
        "_basecannon_03_",
        "_basecannon_04_",
        "_basecannon_05_",
        "_basecannon_06_",
        "_basecannon_07_",
        "_basecannon_08_",
        "_basecannon_09_",
        "_basecannon_10_",
        "_basecannon_11_",
        "_basecannon_12_",
        "_basecannon_13_",
        "_basecannon_14_"
    };
    /// <summary>
    /// Single ram node name; s_btl_ram below is the same text without the 01_ suffix.
    /// </summary>
    public static string[] s_btl_ram_node_name =
    { "_embolum_01_" };
    /// <summary>
    /// Three mast node names, index i naming slot i+1.
    /// </summary>
    public static string[] s_btl_mast_node_name =
    { "_mast_01_", "_mast_02_", "_mast_03_" };
    /// <summary>
    /// Five hero position node names, index i naming slot i+1.
    /// </summary>
    public static string[] s_btl_hero_node_name =
    { "_heropos_01_", "_heropos_02_", "_heropos_03_", "_heropos_04_", "_heropos_05_" };

    /// <summary>
    /// Fixed node name fragments for the flag, the ram and the grid.
    /// </summary>
    public static string s_btl_flag = "_common_flag_";
    public static string s_btl_ram = "_embolum_";
    public static string s_btl_grid = "_grid_";

    /*-----------------------------------------------------------
     * 関数
	 *----------------------------------------------------------*/
    public static void Init()
    {
        // The enum name caches are built first, so string lookups work as soon as Init returns.
        // Both counters then restart at 0, so the first GetIncreaseAttackUniq after Init returns
        // BtlDef.ATTACK_HIT_ONE_MAX.
        SetStringTable();

        s_attack_uniq = 0;
        s_profile_lv = 0;
    }

    public static void SetStringTable()
    {
        // Each array size must equal the number of values cached for that enum. A lookup for an
        // enum value at or beyond the size throws IndexOutOfRangeException.
        s_str_hit_tgt = new string[101];
        s_str_fly_tgt_type = new string[87];
        s_str_passive_tgt = new string[48];
        s_str_btl_ship_type = new string[9];
        s_str_btl_tgt_type = new string[24];


        // Each index is cast to the enum and its ToString result is stored, so lookups return a
        // cached string instead of formatting each time. An index with no named member is stored
        // as its digits, for example "5", because Enum.ToString formats undefined values as
        // numbers.
        for (int i = 0; i < 101; ++i)
        {
            HIT_TGT hit_tgt = (HIT_TGT)i;
            s_str_hit_tgt[i] = hit_tgt.ToString();
        }

        for (int i = 0; i < 87; ++i)
        {
            FLY_TGT_TYPE fly_tgt_type = (FLY_TGT_TYPE)i;
            s_str_fly_tgt_type[i] = fly_tgt_type.ToString();
        }

        for (int i = 0; i < 48; ++i)
        {
            PASSIVE_TGT passive_tgt = (PASSIVE_TGT)i;
            s_str_passive_tgt[i] = passive_tgt.ToString();
        }

        // Same caching pattern for the ship types and, below, the target types.
        for (int i = 0; i < 9; ++i)
        {
            BTL_SHIP_TYPE ship_type = (BTL_SHIP_TYPE)i;
            s_str_btl_ship_type[i] = ship_type.ToString();
        }

        for (int i = 0; i < 24; ++i)
        {
            BTL_TGT_TYPE tgt_type = (BTL_TGT_TYPE)i;
            s_str_btl_tgt_type[i] = tgt_type.ToString();
        }
    }

    /// <summary>
    /// A plain array index by the enum's integer value. A negative or too-large value throws, and
    /// no other check is made.
    /// </summary>
    public static string GetHitTgtString( HIT_TGT hit_tgt )
    {
        return s_str_hit_tgt[(int)hit_tgt];
    }

    public static string GetFlyTgtTypeString(FLY_TGT_TYPE fly_tgt_type)
    {
        return s_str_fly_tgt_type[(int)fly_tgt_type];
    }

    public static string GetPassiveTgtString(PASSIVE_TGT passive_tgt)
    {
        return s_str_passive_tgt[(int)passive_tgt];
    }

    public static string GetBtlShipTypeString(BTL_SHIP_TYPE ship_type)
    {
        return s_str_btl_ship_type[(int)ship_type];
    }

    public static string GetBtlTgtTypeString(BTL_TGT_TYPE tgt_type)
    {
        return s_str_btl_tgt_type[(int)tgt_type];
    }

    /// <summary>
    /// 攻撃ごとの一意な値を加算して返す
    /// </summary>
    /// <returns></returns>
    public static int GetIncreaseAttackUniq()
    {
        // Each attack advances the counter by ATTACK_HIT_ONE_MAX rather than 1, leaving a gap
        // below every returned value. GetAttackUniqHit subtracts the hit index into that gap, so
        // the hits of one multi-hit attack get distinct ids that do not collide with the previous
        // attack's ids while the hit index stays below ATTACK_HIT_ONE_MAX.
        s_attack_uniq += BtlDef.ATTACK_HIT_ONE_MAX;
        return s_attack_uniq;
    }

    /// <summary>
    /// The max test runs first, so when min is above max the result is max. For example, Clampf(5,
    /// 0, 3) returns 3 and Clampf(-1, 0, 3) returns 0.
    /// </summary>
    public static float Clampf( float val, float min, float max )
    {
        if( val > max ){
            val = max;
        }else if( val < min ){
            val = min;
        }

        return val;
    }

    /// <summary>
    /// Integer twin of Clampf, with the same order of tests.
    /// </summary>
    public static int Clampi( int val, int min, int max )
    {
        if( val > max ){
            val = max;
        }else if( val < min ){
            val = min;
        }

        return val;
    }


    /// <summary>
    /// On a tie val2 is returned; Minf below does the same.
    /// </summary>
    public static float Maxf( float val1, float val2 )
    {
        if( val1 > val2 ){
            return val1;
        }
        return val2;
    }

    public static float Minf( float val1, float val2 )
    {
        if( val1 < val2 ){
            return val1;
        }
        return val2;
    }


    /// <summary>
    /// Thin wrappers over UnityEngine.Mathf; trigonometric arguments are in radians.
    /// </summary>
    public static float BtlSin( float rad )
    {
        return Mathf.Sin( rad );
    }

    public static float BtlCos( float rad )
    {
        return Mathf.Cos( rad );
    }

    /// <summary>
    /// Takes a cosine value in the range -1 to 1 and returns an angle in radians, whatever the
    /// parameter name says.
    /// </summary>
    public static float BtlACos( float rad )
    {
        return Mathf.Acos( rad );
    }

    public static float BtlSqrt( float val )
    {
        return Mathf.Sqrt( val );
    }

    /// <summary>
    /// Returns val when it is positive and negates it otherwise, so 3 and -3 both give 3.
    /// </summary>
    public static float BtlAbsF( float val )
    {
        if( val > 0.0f ){
            return val;
        }
        return -val;
    }

    /// <summary>
    /// Integer version of BtlAbsF with the same positive test.
    /// </summary>
    public static int BtlAbsI( int val )
    {
        if( val > 0 ){
            return val;
        }
        return -val;
    }

    /// <summary>
    /// Argument order is (y, x), as in Mathf.Atan2. The angle helpers below pass (dx, dz), which
    /// puts 0 degrees along +z.
    /// </summary>
    public static float BtlATan2( float val1, float val2 )
    {
        return Mathf.Atan2( val1, val2 );
    }

    /// <summary>
    /// Wrapper over Mathf.Tan; the argument is in radians.
    /// </summary>
    public static float BtlTan( float val1 )
    {
        return Mathf.Tan( val1 );
    }

    /// <summary>
    /// BTLラジアンからDEGに変換
    /// </summary>
    public static float RADtoDEG( float rad )
    {
        // Degrees = rad * 180 / 3.141592, written as 360 / 2; for example, 1.5707963 rad gives
        // about 90.0. DEGtoRAD uses the same truncated pi, so a round trip returns the starting
        // value up to float rounding.
        return (rad * 360.0f / 2.0f / 3.141592f );
    }

    /// <summary>
    /// DEEからBTLラジアンに変換
    /// </summary>
    public static float DEGtoRAD( float deg )
    {
        // Radians = deg * 2 * 3.141592 / 360, so 180 gives 3.141592 and 90 gives 1.570796.
        return (deg * 2.0f * 3.141592f / 360.0f );
    }

    /// <summary>
    /// XYアフィン変換
    /// </summary>
    public static void AffineTransformation( ref float out_x, ref float out_y,
                               float x, float y, float deg )
    {
        // Rotates (x, y) counter-clockwise by deg with the standard 2D rotation matrix: (1, 0) by
        // 90 gives about (0, 1), and (0, 1) by 90 gives about (-1, 0). x and y are passed by
        // value, so out_x and out_y may be the same variables as the inputs.
        float rad = DEGtoRAD( deg );
        float sin = BtlFunc.BtlSin( rad );
        float cos = BtlFunc.BtlCos( rad );

        out_x = (x * cos) - (y * sin);
        out_y = (x * sin) + (y * cos);
    }


    /// <summary>
    /// シード値をセットする
    /// </summary>
    public static void BTL_RAND_SEED( int seed )
    {
        // Reseeds the shared UnityEngine.Random generator that BTL_RAND_I and BTL_RAND_F draw
        // from. The same seed replays the same sequence as long as nothing else draws from the
        // generator in between.
        Random.seed = seed;
    }

    /// <summary>
    /// ランダム 整数
    /// </summary>
    public static int BTL_RAND_I()
    {
        // The int overload of Random.Range excludes its upper bound, so the result lies in 0 to
        // Int32.MaxValue - 1 and is never negative. That lets callers take % n to get 0 to n-1, as
        // the critical roll and CalcRandPercent do.
        int val = Random.Range( 0, System.Int32.MaxValue );

        return val;
    }

    /// <summary>
    /// ランダム 小数
    /// </summary>
    public static float BTL_RAND_F( float min, float max )
    {
        // The float overload of Random.Range can return both min and max.
        return Random.Range( min, max );
    }


    /*********************
    Y座標を高さに置き換えて、飛行軌道を生成する。
    基本的な関数
     * 
    Y 
    |
    |          t = Houbutu最高点到達時間
    |           v此処でt = 0
    |            /\
    |           /  \--->speed * t(=0.0f)
    |          /    \
    |         /      \
    |        /   ->  \--->( tgt.pos.y - my.pos.y )
    |       /        |\   
    |------/---------|--\-------XZ平面
    |     / 地面     |   \
    |    /           |    \ 目標地点
    |my.pos          |     \tgt.pos
     *********************/
    /// <summary>
    /// 放物線飛行を計算する
    /// </summary>
    public static float CalcHoubutu(
        float speed,     //水平速度
        float ay,        //重力加速度
        Vector3 my_pos,    //自分座標
        Vector3 tgt_pos )  //目標座標
    {
        // A zero horizontal speed returns 0 instead of dividing by it.
        if( speed == 0.0f ) {
            return 0.0f;
        }
        // Flattening both points to y = 0 makes kyori the horizontal distance only.
        Vector3 tgt_pos_2d = tgt_pos;
        Vector3 my_pos_2d  = my_pos;
        tgt_pos_2d.y = 0.0f;
        my_pos_2d.y  = 0.0f;
        float kyori  = Vector3.Distance( tgt_pos_2d, my_pos_2d );

        // Flight time is horizontal distance over horizontal speed, for example a distance of 10
        // at speed 5 gives t = 2.
        float houkaku_time = kyori / speed;
        // Solves height = vy * t + 0.5 * ay * t^2 for the vertical launch speed vy. With t = 2, a
        // height gain of 0 and ay = -10, vy = 0 / 2 - (-5 * 2) = 10.
        float speed_y = ((tgt_pos.y - my_pos.y) / houkaku_time) - ((0.5f * ay) * houkaku_time);

        return speed_y;
    }

    /// <summary>
    /// Same ballistic formula as CalcHoubutu, but the caller fixes the flight time and the
    /// horizontal speed is derived from it and returned through speed. A time of 0 or less sets
    /// both results to 0. Example: distance 12, time 3, height gain 3 and ay = -10 give speed 4 and
    /// vy = 3 / 3 - (-5 * 3) = 16.
    /// </summary>
    public static float CalcHoubutuLockTime(
        out float speed, //水平速度
        float time,      //放物線に掛かる時間
        float ay,        //重力加速度
        Vector3 my_pos,    //自分座標
        Vector3 tgt_pos )  //目標座標
    {
        if( time <= 0.0f ) {
            speed = 0.0f;
            return 0.0f;
        }
        Vector3 tgt_pos_2d = tgt_pos;
        Vector3 my_pos_2d  = my_pos;
        tgt_pos_2d.y = 0.0f;
        my_pos_2d.y  = 0.0f;
        float kyori  = Vector3.Distance( tgt_pos_2d, my_pos_2d );

        float houkaku_time = time;
        speed              = kyori / time;
        float speed_y = ((tgt_pos.y - my_pos.y) / houkaku_time) - ((0.5f * ay) * houkaku_time);

        return speed_y;
    }

    /// <summary>
    /// 放物線飛行軌道で目標地点に落ちる垂直射出速度ベクトル
    /// </summary>
    public static float CalcHoubutuVY(float speed_y, float ay, Vector3 tgt_pos, Vector3 my_pos)
    {
        // Inverse of CalcHoubutu: given the vertical launch speed, it finds when the shot reaches
        // the target height, then returns the horizontal speed that covers the horizontal distance
        // in that time.
        Vector3 tgt_pos_2d = tgt_pos;
        Vector3 my_pos_2d  = my_pos;
        tgt_pos_2d.y = 0.0f;
        my_pos_2d.y  = 0.0f;

        Vector3 kyori  = tgt_pos_2d - my_pos_2d;
        float height = tgt_pos.y - my_pos.y;

        //放物線到達時間計算
        float in_xxx = ((speed_y * speed_y) + (2.0f * ay * height));
        // Stays 0 when the discriminant vy^2 + 2 * ay * height is 0 or negative, meaning the shot
        // never reaches the target height with that launch speed.
        float hougen_time = 0.0f;
        if( in_xxx > 0.0f ){
            // Root of height = vy * t + 0.5 * ay * t^2; with a negative ay this is the later,
            // descending crossing. Example: vy = 10, ay = -10 and height 0 give t = -(10 + 10) /
            // -10 = 2, and a horizontal distance of 10 then yields 5.
            hougen_time = -((speed_y + BtlFunc.BtlSqrt(in_xxx)) / ay);
            kyori.y = 0.0f;
            float kyori_f = kyori.magnitude;
            // The variable is reused here: from this point it holds horizontal speed (distance /
            // time), not time.
            hougen_time   = kyori_f / hougen_time;
        }

        return hougen_time;
    }


    /// <summary>
    /// 攻撃ならディフェンス、防御ならアタックを返す
    /// </summary>
    public static AD_TYPE GetOppositeAD( AD_TYPE ad )
    {
        // Any value other than ATTACK, DEFENSE included, maps to ATTACK.
        if( ad == AD_TYPE.ATTACK ){
            return AD_TYPE.DEFENSE;
        }

        return AD_TYPE.ATTACK;
    }


    /// <summary>
    /// プレーヤータイプを取得する
    /// </summary>
    public static PLAYER_TYPE GetPlayerType( int pl_idx )
    {
        // Only index 0 is the player side; every other index, negative ones included, is treated
        // as the enemy.
        if( pl_idx == 0 ){
            return PLAYER_TYPE.PLAYER;
        }
        return PLAYER_TYPE.ENEMY;
    }

    /// <summary>
    /// プレーヤ－タイプの反対のものを返す
    /// </summary>
    public static PLAYER_TYPE GetOppositePlayerType( int pl_idx )
    {
        // Mirror of GetPlayerType: 0 gives ENEMY and any other index gives PLAYER.
        if( pl_idx == 0 ){
            return PLAYER_TYPE.ENEMY;
        }
        return PLAYER_TYPE.PLAYER;
    }

    /// <summary>
    /// 自分のプレーヤーならtrueを返す
    /// </summary>
    public static bool IsPlayer( int pl_idx )
    {
        // Both checks go through GetPlayerType, so IsEnemy is true for every index except 0.
        return (GetPlayerType( pl_idx ) == PLAYER_TYPE.PLAYER);
    }

    /// <summary>
    /// 敵プレーヤならtrueを返す
    /// </summary>
    public static bool IsEnemy( int pl_idx )
    {
        return (GetPlayerType( pl_idx ) == PLAYER_TYPE.ENEMY);
    }

    /// <summary>
    /// 反対のPlayerIdxを返す
    /// </summary>
    public static int GetOppositePlIdx( int pl_idx )
    {
        // Maps 0 to 1 and any other index to 0, so the result is always 0 or 1.
        if( pl_idx == 0 ){
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// HP GAUGE タイプを取得する
    /// </summary>
    public static BTL_SPRITE GetHPGaugeType( int pl_idx, bool is_leader )
    {
        // Player index 0 gets the ATTACK gauge sprites and every other index gets the DEFENSE
        // ones, with a separate pair of sprites for leaders.
        if( is_leader ){
            return(pl_idx == 0)
                        ? BTL_SPRITE.HP_BAR_LEADER_ATTACK : BTL_SPRITE.HP_BAR_LEADER_DEFENSE;
        }
        return (pl_idx == 0)
                    ? BTL_SPRITE.HP_BAR_ATTACK : BTL_SPRITE.HP_BAR_DEFENSE;
    }

    /// <summary>
    /// 指定した場所の中にいるか
    /// </summary>
    public static bool IsInsideOfRange( Vector3 source_pos, Vector3 target_pos, float range_out, float range_in, float range_height, float range_low, float deg, float my_rot_y )
    {
        // A negative deg turns off the direction test. Otherwise the target's bearing from
        // source_pos must lie within half of deg on either side of my_rot_y, so deg = 90 accepts
        // bearings less than 45 degrees off.
        bool is_deg = false;

        if( deg < 0.0f ){
            is_deg = true;
        }else {
            //敵の角度
            float tgt_rotate_y = CalcTargetDeg( source_pos, target_pos );
            // CalcKakudoGap wraps the difference, so a bearing of 170 against a facing of -170
            // counts as 20 degrees apart, not 340.
            float kakudo = CalcKakudoGap( tgt_rotate_y, my_rot_y );

            if( BtlFunc.BtlAbsF( kakudo ) < (deg / 2.0f ) ){
                is_deg = true;
            }
        }

        if( is_deg ){
            float dx = source_pos.x - target_pos.x;
            // dy is target minus source, so range_height and range_low bound how far above the
            // source (or below it, when negative) the target may be. Both limits are exclusive.
            float dy = target_pos.y - source_pos.y;
            float dz = source_pos.z - target_pos.z;
            float dxz = (dx * dx) + (dz * dz);
            // Distances are compared squared to skip a square root. Squaring also hides the sign
            // of range_out and range_in, which is why their signs are checked separately below.
            float out_r = range_out * range_out;
            float in_r = range_in * range_in;

            if( (dy < range_height) && (dy > range_low) ){
                // A negative range_out removes the outer limit, and a range_in of 0 or less
                // removes the inner one, turning the ring into a full disc. Example: range_out 10
                // and range_in 2 accept horizontal distances from 2 (inclusive) up to 10
                // (exclusive).
                if( dxz < out_r
                    || (range_out < 0.0f) )
                {
                    if( dxz >= in_r
                        || (range_in <= 0.0f) )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public static float ChangeFrame2Sec( int frame, int base_fps )
    {
        // frame / FRAME_RATE * (FRAME_RATE / base_fps) reduces to frame / base_fps, so the current
        // FRAME_RATE cancels out apart from float rounding; 30 frames at base_fps 30 give 1
        // second.
        float mul = (float)BtlDef.FRAME_RATE / (float)base_fps;

        return ((float)frame / (float)BtlDef.FRAME_RATE) * mul;
    }


    public static int ChangeSec2Frame( float sec, int base_fps )
    {
        // Likewise reduces to sec * base_fps, truncated toward zero by the int cast, so 0.5 s at
        // 30 gives 15 and 0.99 s gives 29 rather than 30.
        float mul = (float)base_fps / (float)BtlDef.FRAME_RATE;

        return (int)((sec * BtlDef.FRAME_RATE) * mul);
    }


    public static float GetFrameTime( bool no_time_stop = false )
    {
        // With no_time_stop the constant step is returned; otherwise FRAME_TIME is returned, which
        // SetGameStop sets to 0 and SetGameSpeedRate recalculates.
        float ret_time = 0.0f;
        if( no_time_stop ){
            ret_time = GetFrameTimeConst();
        }else {
            ret_time = BtlDef.FRAME_TIME;
        }
        return ret_time;
    }
    public static float GetFrameTimeConst()
    {
        // Nothing in this class writes FRAME_TIME_CONST, unlike FRAME_TIME.
        return BtlDef.FRAME_TIME_CONST;
    }



    /// <summary>
    /// XZ平面での角度を算出する
    /// </summary>
    public static float CalcTargetAngleXZ( Vector3 tgt_pos, Vector3 my_pos )
    {
        // atan2(dx, dz) puts 0 degrees along +z and 90 along +x, so a target at dx = 1, dz = 0
        // gives 90; results fall between -180 and 180.
        float dx = tgt_pos.x - my_pos.x;
        float dz = tgt_pos.z - my_pos.z;

        float target_rot_rad = BtlFunc.BtlATan2(dx, dz);
        float target_rot_deg = BtlFunc.RADtoDEG(target_rot_rad);

        return target_rot_deg;
    }

    /// <summary>
    /// 目標への上下の角度(X軸回転)を算出する
    /// </summary>
    public static float CalcTargetRotX( Vector3 tgt_pos, Vector3 my_pos )
    {
        float dx = tgt_pos.x - my_pos.x;
        float dz = tgt_pos.z - my_pos.z;
        float dy = tgt_pos.y - my_pos.y;
        // dxz is the horizontal distance, so the pitch is atan2(height difference, horizontal
        // distance).
        float dxz = BtlFunc.BtlSqrt( (dx * dx) + (dz * dz) );

        float target_rot_rad = BtlFunc.BtlATan2( dy, dxz );
        // Negated so that a target above gives a negative X rotation: dy = 1 with dxz = 1 gives 45
        // before negation, and -45 is returned. In Unity a positive X rotation tilts the forward
        // axis downward, so this sign pitches forward up toward the target.
        float target_rot_deg = -BtlFunc.RADtoDEG( target_rot_rad );

        return target_rot_deg;
    }

    /// <summary>
    /// XZ平面での角度を算出する
    /// </summary>
    public static float CalcTargetAngleXZ( Vector3 d_pos )
    {
        // Same bearing as the two-point overload, taken from a difference vector the caller has
        // already computed.
        float dx = d_pos.x;
        float dz = d_pos.z;

        float target_rot_rad = BtlFunc.BtlATan2( dx, dz );
        float target_rot_deg = BtlFunc.RADtoDEG( target_rot_rad );

        return target_rot_deg;
    }

    /// <summary>
    /// ターゲットの角度から、オフセット位置を計算する
    /// </summary>
    public static Vector3 CalcOffsetXZ( float deg, float len )
    {
        // This uses a different convention from the bearing helpers: cos goes to x and sin to z,
        // so 0 degrees points along +x and 90 along +z. CalcCapsulePos swaps the components to
        // bring the result back to the bearing convention.
        Vector3 o_pos = Vector3.zero;

        float rad = DEGtoRAD(deg);
        float sin = BtlSin( rad );
        float cos = BtlCos( rad );

        o_pos.x += len * cos;
        o_pos.z += len * sin;

        return o_pos;
    }


    /// <summary>
    /// Charaとの当たり計算
    /// </summary>
    public static void CalcCharaCollision(
                      CharaBase chara1,
                      CharaBase chara2,
                      float oidasi_ch1, //押出割合
                      float oidasi_ch2 //押出割合
     )
    {
        // If either character is missing, both positions stay unchanged.
        if( (chara1 == null) || (chara2 == null) ){
            DEBUG_BREAK();
            return;
        }
        //キャラクターの半径
        float r1 = chara1.m_radius;
        float r2 = chara2.m_radius;

        //キャラクターの位置
        Vector3 pos1 = chara1.GetPosition();
        Vector3 pos2 = chara2.GetPosition();

        //めり込みチェック
        float dx = pos1.x - pos2.x;
        float dz = pos1.z - pos2.z;
        float dxz = (dx * dx) + ( dz * dz );

        float r = r1 + r2;
        float r2dx = r * r;
        // dxz > 0 skips exactly coincident centres, where the direction below would divide by a
        // zero distance. dxz < r^2 means the circles overlap in the XZ plane.
        if( (dxz > 0.0f) && (dxz < r2dx ) )
        {
            Vector3 v = pos1 - pos2;
            float kyori = v.magnitude;

            float dx_normal = dx / kyori;
            float dz_normal = dz / kyori;

            // Each call removes only 10 percent of the overlap, scaled per character, so
            // overlapping characters separate over several calls. Example: radii 1 and 1 with
            // centres 1.5 apart give an overlap of 0.5, and with a ratio of 1 each character moves
            // 0.05 away from the other.
            float jyouge = 0.1f;
            float ojimete = r - kyori;
            float oidasi1 = ojimete * jyouge * oidasi_ch1;
            float oidasi2 = ojimete * jyouge * oidasi_ch2;

            float ch1_x = oidasi1 * dx_normal;
            float ch1_z = oidasi1 * dz_normal;

            // The opposite signs push the two characters in opposite directions along the line
            // between them. Only x and z change; y stays as it was read.
            float ch2_x = -(oidasi2 * dx_normal);
            float ch2_z = -(oidasi2 * dz_normal);

            pos1.x += ch1_x;
            pos1.z += ch1_z;
            pos2.x += ch2_x;
            pos2.z += ch2_z;

            // Results are written back through each character's move controller, with false as the
            // second argument.
            chara1.m_move_controller.SetPosition(pos1, false);
            chara2.m_move_controller.SetPosition(pos2, false);
        }
    }

    /// <summary>
    /// CharaとMonsterとの当たり計算
    /// </summary>
    public static void CalcCharaMonsterCollision(
                      CharaBase chara1,
                      Monster monster,
                      float oidasi_ch1  //押出割合
     )
    {
        // Same push-out as CalcCharaCollision, but only the character moves; the monster's
        // position comes from GetShipPosition and is never changed.
        if ((chara1 == null) || (monster == null))
        {
            DEBUG_BREAK();
            return;
        }
        //キャラクターの半径
        float r1 = chara1.m_radius;
        float r2 = monster.m_radius;

        //キャラクターの位置
        Vector3 pos1 = chara1.GetPosition();
        Vector3 pos2 = monster.GetShipPosition();

        //めり込みチェック
        float dx  = pos1.x - pos2.x;
        float dz  = pos1.z - pos2.z;
        float dxz = (dx * dx) + (dz * dz);

        float r   = r1 + r2;
        float r2dx = r * r;
        if ((dxz > 0.0f) && (dxz < r2dx))
        {
            Vector3 v       = pos1 - pos2;
            float   kyori   = v.magnitude;

            float dx_normal = dx / kyori;
            float dz_normal = dz / kyori;

            float jyouge  = 0.1f;
            float ojimete = r - kyori;
            float oidasi1 = ojimete * jyouge * oidasi_ch1;
            float ch1_x = oidasi1 * dx_normal;
            float ch1_z = oidasi1 * dz_normal;

            pos1.x += ch1_x;
            pos1.z += ch1_z;

            chara1.m_move_controller.SetPosition(pos1, false);
        }
    }

    /// <summary>
    /// XY平面で矩形と円が当たっているか
    /// </summary>
    public static bool CalcColiCircleBoxXY( 
        float cx, float cy, float cr,
        float x1, float y1,
        float x2, float y2,
        float x3, float y3,
        float x4, float y4
    )
    {
        float dx = 0.0f;
        float dy = 0.0f;
        float kyori = 0.0f;
        float r_sq = 0.0f;
        // The tests below expect this corner order: 1 left-top, 2 left-bottom, 3 right-bottom, 4
        // right-top, where top is the larger y. CalcAttackColiBox passes the corners in this
        // order.
        float[] fx = new float[] { x1, x2, x3, x4 };
        float[] fy = new float[] { y1, y2, y3, y4 };

        //4頂点
        for( int i = 0; i < 4; i++ ){
            dx = cx - fx[i];
            dy = cy - fy[i];
            kyori = (dx * dx) + (dy * dy);
            r_sq = cr * cr;
            // A corner strictly inside the circle is an immediate hit.
            if( kyori < r_sq ){
                return true;
            }
        }

        //矩形の中心点
        if( ( cx >= x1 ) && ( cx <= x3 ) &&
            ( cy <= y1 ) && ( cy >= y2 ) )
        {
            // Reached when the circle's centre lies inside the box, border included. Only x1, x3,
            // y1 and y2 are used, so the box is treated as axis-aligned.
            return true;
        }

        //円中心から左辺
        if( (y1 > cy) && (y2 < cy)
            && ( BtlFunc.BtlAbsF( x1 - cx ) < cr ) ){
            // The four edge tests catch a circle that crosses an edge without covering a corner.
            // The centre must lie strictly within that edge's span and be closer than cr to the
            // edge line.
            return true;
        }

        //円中心から下
        if( (x2 < cx) && (x3 > cx)
            && (BtlFunc.BtlAbsF( y2 - cy ) < cr)){
            return true;
        }

        //円中心から右辺
        if( (y4 > cy) && (y3 < cy)
            && ( BtlFunc.BtlAbsF(x3 - cx) < cr ) ){
            // Example: box x 0 to 4, y 0 to 2, centre (5, 1), cr 1.2. No corner is within 1.2 (the
            // nearest is about 1.41 away) and the centre is outside, but |4 - 5| = 1 < 1.2 here,
            // so it is a hit.
            return true;
        }

        //円中心から上辺
        if( (x1 < cx) && (x4 > cx)
            && ( BtlFunc.BtlAbsF(y1 - cy) < cr ) ){
            return true;
        }

        // Anything not caught above is a miss.
        return false;
    }


    /// <summary>
    /// 方向と拡大倍率を計算する
    /// </summary>
    public static void CalcHukitobiInfo(
        out float out_huki_rot_y,
        out float out_huki_kyori_rate,
        HUKI_MUKI_TYPE huki_type,
        float base_rot_y,
        Vector3 tgt_pos,
        float tgt_r,
        Vector3 my_pos,
        float my_r
        )
    {
        // Only CIRCLE derives the direction from the two positions; every other type keeps
        // base_rot_y and a rate of 1.
        if( huki_type == HUKI_MUKI_TYPE.CIRCLE ){
            CalcHukitobiInfoSub( out out_huki_rot_y, out out_huki_kyori_rate, tgt_pos, tgt_r, my_pos, my_r );
        }else {
            out_huki_rot_y = base_rot_y;
            out_huki_kyori_rate = 1.0f;
        }


    }

    public static void CalcHukitobiInfoSub(
        out float out_huki_rot_y,
        out float out_huki_kyori_rate,
        Vector3 tgt_pos,
        float tgt_r,
        Vector3 my_pos,
        float my_r
        )
    {
        float lx = tgt_pos.x - my_pos.x;
        float lz = tgt_pos.z - my_pos.z;
        float lxz = (lx * lx) + (lz * lz);



        //円の半径の平方根
        float r_sqrt = (my_r + tgt_r) * (my_r + tgt_r);

        // The rate is the horizontal distance divided by the sum of the radii, so touching circles
        // give 1.0: distance 3 with radii 1 and 2 gives 1.0, and distance 6 gives 2.0. The
        // direction points from my_pos to tgt_pos in the bearing convention.
        out_huki_kyori_rate = BtlFunc.BtlSqrt(lxz) / BtlFunc.BtlSqrt(r_sqrt);
        out_huki_rot_y = BtlFunc.RADtoDEG(BtlFunc.BtlATan2(lx, lz));
    }

    /// <summary>
    /// 攻撃と自分の当たり判定（Sphere）
    /// </summary>
    public static bool CalcAttackColiSphere(
                   AttackHitData hit_data,
                   Vector3 pos_attack_coli,
                   Vector3 my_pos,
                   float my_radius,
                   float hit_rate)
    {
        //デバッグデータの追加
        float radius = (hit_data.radius * hit_rate) + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
        // Both the attack radius (scaled by hit_rate, plus the debug extra radius) and my_radius
        // count toward the 3D distance test. dy is measured from the attack point up to me.
        float dx = my_pos.x - pos_attack_coli.x;
        float dy = my_pos.y - pos_attack_coli.y;
        float dz = my_pos.z - pos_attack_coli.z;

        float len = (dx * dx) + (dy * dy) + (dz * dz);
        float r2 = (my_radius + radius) * (my_radius + radius);
        // A hit needs the squared 3D distance within the combined radius and the vertical offset
        // inside y_min to y_max, both limits inclusive.
        if( len <= r2 ){
            if( ( dy >= hit_data.y_min ) && ( dy <= hit_data.y_max ) ){
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 攻撃と自分の当たり判定(Circle)
    /// </summary>
     public static bool CalcAttackColiCircle(
                   AttackHitData hit_data,
                   Vector3 pos_attack_coli,
                   Vector3 my_pos,
                   float my_radius,
                   float hit_rate)
    {
        // The overloads chain down to the ring version: this one reads the radius and height
        // limits from hit_data, and the next adds a range_in of 0.
        return CalcAttackColiCircle( hit_data.radius, hit_data.y_min, hit_data.y_max, pos_attack_coli, my_pos, my_radius, hit_rate );
    }

    public static bool CalcAttackColiCircle(
                   float atk_radius,
                   float y_min,
                   float y_max,
                   Vector3 pos_attack_coli,
                   Vector3 my_pos,
                   float my_radius,
                   float hit_rate)
    {
        return CalcAttackColiCircle( atk_radius, 0.0f, y_min, y_max, pos_attack_coli, my_pos, my_radius, hit_rate );
    }

    public static bool CalcAttackColiCircle(
                   float range_out,
                   float range_in,
                   float y_min,
                   float y_max,
                   Vector3 pos_attack_coli,
                   Vector3 my_pos,
                   float my_radius,
                   float hit_rate)
    {
        // hit_rate and the debug extra radius widen only the outer radius, and my_radius is added
        // only on the outside; the inner radius is compared as given. Example: range_out 5,
        // hit_rate 1.2, a debug extra of 0 and my_radius 1 give an outer limit of 7, so a squared
        // horizontal distance up to 49 passes; range_in 2 then rejects anything under 4.
        float r_out = range_out * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
        float r_in = range_in;
        float dx = my_pos.x - pos_attack_coli.x;
        float dy = my_pos.y - pos_attack_coli.y;
        float dz = my_pos.z - pos_attack_coli.z;

        // Horizontal distance only; height is handled by the y_min to y_max window on dy.
        float len = (dx * dx) + (dz * dz);
        float r2_out = (my_radius + r_out) * (my_radius + r_out);
        float r2_in = r_in * r_in;
        
        if( ( len <= r2_out ) && ( len >= r2_in ) ){
            if( ( dy >= y_min ) && ( dy <= y_max ) ){
                return true;
            }
        }

        return false;
    }




    /// <summary>
    /// 攻撃と自分の当たり判定(Capsule)
    /// </summary>
    public static bool CalcAttackColiCapsule(
                           float height_coli,
                           float radius_coli,
                           Vector3 pos_attack_coli,
                           float rot_y,
                           Vector3 my_pos,
                           float my_radius,
                           float y_min,
                           float y_max,
                           float hit_rate)
    {
        // The capsule axis is the forward direction rotated by rot_y about Y. SetTRS with zero
        // translation and unit scale leaves only that rotation in the matrix.
        Matrix4x4 rot_y1 = Matrix4x4.identity;
        Quaternion rot_qua2 = Quaternion.Euler(0.0f, rot_y, 0.0f);
        rot_y1.SetTRS( Vector3.zero, rot_qua2, Vector3.one);
        Vector3 vec1 = rot_y1.MultiplyVector(Vector3.forward);

        Vector3 pos2 = my_pos - pos_attack_coli;
        // Projects my offset onto the axis. The projection must lie strictly inside half the
        // capsule length, which includes the debug extra height; for example, a height of 4 gives
        // a half height of 2, so projections between -2 and 2 pass.
        float dot = Vector3.Dot(pos2, vec1);
        float half_height = (height_coli +
                             BtlDebugParam.DBGPRM.HIT_ADD_HEIGHT) * 0.5f;
        if( (dot < half_height)
            && (dot > -half_height))
        {
            // Moves the test point to the nearest point on the axis segment. What remains is a
            // circle check around that point in XZ, plus the dy window.
            pos_attack_coli += vec1 * dot;
            float radius = (radius_coli * hit_rate) +
                            BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
            float dx = my_pos.x - pos_attack_coli.x;
            float dy = my_pos.y - pos_attack_coli.y;
            float dz = my_pos.z - pos_attack_coli.z;

            float len   = (dx * dx) + (dz * dz);
            float r2    = (my_radius + radius) * (my_radius + radius);
            if (len <= r2)
            {
                if( ( dy >= y_min ) && ( dy <= y_max ) ){
                    return true;
                }
            }            
        }

        return false;
    }

    /// <summary>
    /// 攻撃と自分の当たり判定(Box)
    /// </summary>
    public static bool CalcAttackColiBox(
                        AttackHitData hit_data,
                        Vector3 pos_attack_coli,
                        Vector3 my_pos,
                        float my_radius,
                        float hit_rate)
    {
        // Width runs along x and height along z, both scaled by hit_rate. No rotation is applied,
        // so the box always lines up with the world axes.
        float i_width = hit_data.width * hit_rate;
        float i_height = hit_data.height * hit_rate;

        float left_top_x     = pos_attack_coli.x - (i_width * 0.5f);
        float left_top_z     = pos_attack_coli.z + (i_height * 0.5f);
        float left_bottom_x  = pos_attack_coli.x - (i_width * 0.5f);
        float left_bottom_z  = pos_attack_coli.z - (i_height * 0.5f);
        float right_bottom_x = pos_attack_coli.x + (i_width * 0.5f);
        float right_bottom_z = pos_attack_coli.z - (i_height * 0.5f);
        float right_top_x    = pos_attack_coli.x + (i_width * 0.5f);
        float right_top_z    = pos_attack_coli.z + (i_height * 0.5f);

        // Unlike the other shape tests, this height window compares my absolute y, not my offset
        // from the attack point.
        if( (my_pos.y >= hit_data.y_min) && (my_pos.y <= hit_data.y_max) ){
            // The XZ plane is handed to the XY test, with z values passed in the y slots.
            return( CalcColiCircleBoxXY(
                    my_pos.x, my_pos.z, my_radius,
                    left_top_x, left_top_z,
                    left_bottom_x, left_bottom_z,
                    right_bottom_x, right_bottom_z,
                    right_top_x, right_top_z)
            );
        }

        return false;
    }



    /// <summary>
    /// 攻撃と自分の当たり判定
    /// </summary>
    public static bool CalcAttackColi(
                    AttackHitData hit_data,
                    Vector3 pos_attack_coli,
                    Vector3 my_pos,
                    float my_radius,
                    float hit_rate)
    {
        bool is_coli = false;

        // Shape dispatch: CAPSULE goes to CalcAttackColiSphere, CIRCLE goes to the ring test with
        // range_in 0, and every other shape goes to the box test.
        if( hit_data.katati == ATTACK_COLI_TYPE.CAPSULE ){
            is_coli = CalcAttackColiSphere( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate );
        }else if( hit_data.katati == ATTACK_COLI_TYPE.CIRCLE ){
            is_coli = CalcAttackColiCircle( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate );
        }else {
            is_coli = CalcAttackColiBox( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate );
        }



        if( is_coli ){
            return true;
        }

        return false;
    }

    /// <summary>
    /// 攻撃コリジョン位置計算
    /// </summary>
    public static Vector3 CalcCapsulePos(
                        Vector3 center_pos,
                        float rot_y,
                        float offset_dist )
    {
        // Adds an offset of offset_dist in the direction rot_y. CalcOffsetXZ returns cos on x and
        // sin on z, so swapping them gives x = dist * sin and z = dist * cos, the bearing
        // convention; rot_y 90 with dist 2 moves the point 2 along +x.
        Vector3 o_pos = center_pos;
        
        Vector3 ofs = BtlFunc.CalcOffsetXZ(rot_y, offset_dist);
        o_pos.x += ofs.z;
        o_pos.z += ofs.x;

        return o_pos;
    }

    /// <summary>
    /// 角度の差分計算
    /// </summary>
    public static float CalcKakudoGap( float rot1, float rot2 )
    {
        // Two angles in -180 to 180 give a raw difference in -360 to 360, and one wrap of 360
        // brings it back into -180 to 180 with the sign of the shorter turn; for example, 170 -
        // (-170) = 340 becomes -20. The result lands in that range only when the raw difference is
        // within -540 to 540.
        float kakudo = rot1 - rot2;
        if( kakudo > 180.0f || kakudo < -180.0f ){
            //逆向きで計算した方が短い
            if( kakudo >= 0.0f ){
                kakudo -= 360.0f;
            }else {
                kakudo += 360.0f;
            }
        }

        return kakudo;
    }


    /// <summary>
    /// 目標角度を求める
    /// </summary>
    public static float CalcTargetDeg( Vector3 my_pos, Vector3 tgt_pos )
    {
        // Bearing from my_pos to tgt_pos, in the same convention as CalcTargetAngleXZ but with the
        // arguments in the opposite order.
        float ld_x = tgt_pos.x - my_pos.x;
        float ld_z = tgt_pos.z - my_pos.z;
        float ctr = BtlFunc.BtlATan2( ld_x, ld_z );
        float ctd = BtlFunc.RADtoDEG( ctr );

        return ctd;
    }

    /// <summary>
    /// 目標角度を求める
    /// </summary>
    public static float CalcDeg( float dx, float dz )
    {
        // Same conversion, for a difference the caller has already computed.
        float ctr = BtlFunc.BtlATan2( dx, dz );
        float ctd = BtlFunc.RADtoDEG( ctr );

        return ctd;
    }

    /// <summary>
    /// ダメージカット率計算
    /// </summary>
    public static float CalcDamageCut(
                    BTL_OBJ_TYPE atk_obj_type,
                    PassiveParam def_psv_param)
    {
        // Picks the defender's cut rate that matches the attacker's object type. Any other
        // attacker type gets 1, a neutral multiplier.
        if( atk_obj_type == BTL_OBJ_TYPE.CHARA ){
            return def_psv_param.damage_cut_chara;
        }else if (atk_obj_type == BTL_OBJ_TYPE.SHIP_OBJ) {
            return def_psv_param.damage_cut_ship;
        }else if (atk_obj_type == BTL_OBJ_TYPE.MONSTER) {
            return def_psv_param.damage_cut_monster;
        }else if (atk_obj_type == BTL_OBJ_TYPE.MOTHER_CANNON) {
            return def_psv_param.damage_cut_mother_cannon;
        }

        return 1.0f;
    }


    /// <summary>
    /// 属性でのダメージ量計算
    /// </summary>
    public static float CalcPassiveDamageRate( BtlObject atk_obj, BtlObject def_obj )
    {
        // Starts from the attacker's general attack bonus and multiplies in the rate for the
        // defender's type. An unlisted defender type keeps just add_atk_rate, because DEBUG_BREAK
        // does nothing.
        PassiveParam atk_psv = atk_obj.m_passive_param;

        //計算
        float damage_rate = atk_psv.add_atk_rate;

        switch( def_obj.m_obj_type){
        case BTL_OBJ_TYPE.CHARA:
            damage_rate *= atk_psv.damage_chara_rate;
            break;
        case BTL_OBJ_TYPE.SHIP_OBJ:
            damage_rate *= atk_psv.damage_ship_rate;
            break;
        case BTL_OBJ_TYPE.MONSTER:
            damage_rate *= atk_psv.damage_monster_rate;
            break;
        default:
            DEBUG_BREAK();	//ここに来たらプログラムのミス
            break;
        }

        return damage_rate;
    }

    /// <summary>
    /// Hit Data ダメージ率計算
    /// </summary>
    public static float CalcHitDamageRate(
                    BtlObject def_obj,
                    AttackHitData hit_data)
    {
        // Starts at 1 and multiplies in one per-target factor from the hit data. Flying characters
        // use fly_damage, other characters use unit_damage, and ship objects and monsters use
        // their own fields.
        float total_damage_rate = 1.0f;
        //乗算
        BTL_OBJ_TYPE obj_type = def_obj.m_obj_type;

        switch( obj_type ){
        case BTL_OBJ_TYPE.CHARA:
            {
                // The cast relies on every CHARA-typed object being a CharaBase; for any other
                // object it throws InvalidCastException.
                CharaBase c_chara = ((CharaBase)def_obj);
                UNIT_TYPE ct = c_chara.m_cl_unit_type_data.unit_type;
                if( ct == UNIT_TYPE.FLY ){
                    total_damage_rate *= hit_data.fly_damage;
                }else {
                    total_damage_rate *= hit_data.unit_damage;
                }
                break;
            }
        case BTL_OBJ_TYPE.SHIP_OBJ:
            total_damage_rate *= hit_data.obj_damage;
            break;
        case BTL_OBJ_TYPE.MONSTER:
            {
                total_damage_rate *= hit_data.monster_damage;
            }
            break;
        default:
            DEBUG_BREAK();	//ここに来たらプログラムのミス
            break;
        }

        return total_damage_rate;
    }

    public static float CalcAttackPowerRate( BtlObject atk_obj, BtlObject def_obj )
    {
        BTL_OBJ_TYPE type = def_obj.m_obj_type;
        float attack_power = 1.0f;
        switch( type ){
        case BTL_OBJ_TYPE.CHARA :
            {
                CharaBase c_chara = (CharaBase)def_obj;
                UNIT_TYPE ct = c_chara.m_cl_unit_type_data.unit_type;
                // unit_type_rate is indexed by the defender's unit type, so it needs an entry for
                // each UNIT_TYPE value that characters carry. Other defender types leave the rate
                // at 1.
                attack_power *= atk_obj.m_attack_power.unit_type_rate[(int)ct];
            }
            break;
        case BTL_OBJ_TYPE.SHIP_OBJ:
            attack_power *= atk_obj.m_attack_power.ship_obj_rate;
            break;
        case BTL_OBJ_TYPE.MONSTER:
            attack_power *= atk_obj.m_attack_power.monster_rate;
            break;
        }
        return attack_power;
    }

    /// <summary>
    /// ダメージポイント算出処理
    /// </summary>
    public static int CalcDamagePoint(
                    out bool is_critical, BtlObject atk_obj, BtlObject def_obj, AttackHitData hit_data )
    {
        BTL_OBJ_TYPE atk_obj_type = atk_obj.m_obj_type;
        AttackParam	   atk_param = atk_obj.m_attack_param;
        PassiveParam atk_psv_param = atk_obj.m_passive_param;
        PassiveParam def_psv_param = def_obj.m_passive_param;

        // Both color factors are looked up up front, though each path uses at most one: attack
        // power for PERCENT and normal damage, recovery power for KAIHUKU, and neither for DIRECT.
        float atk_col_power = GetColorAttackPower(atk_obj.GetColorType(), def_obj.GetColorType());
        float atk_recovery_power = GetColorRecoveryPower(atk_obj.GetColorType(), def_obj.GetColorType());

        int out_damage = 0;
        // is_critical is an out parameter, so it is set to false before any branch; only the
        // normal path can make it true.
        is_critical = false;
        if( (DAMAGE_TYPE.PERCENT == hit_data.damage_type) ){
            // PERCENT damage is a share of the defender's max HP: max_hp * damage * percent power
            // * color factor / 100. Example: max HP 1000, damage 10, percent power 1 and color 1.5
            // give 150. This path skips guard, cuts, random spread, criticals and the minimum of
            // 1.
            int max_hp = (int)(def_obj.GetMaxHP());
            float pc_power = atk_obj.GetPercentPower();

            out_damage = (int)
                        ((float)max_hp
                            * (float)hit_data.damage * pc_power * atk_col_power / 100.0f);
        }else if( DAMAGE_TYPE.DIRECT == hit_data.damage_type ){
            // DIRECT uses hit_data.damage as it is.
            out_damage = hit_data.damage;
        }else {
            //ダメージ率計算
            float total_damage_rate = CalcHitDamageRate( def_obj, hit_data );
            float psv_damage_rate = CalcPassiveDamageRate( atk_obj, def_obj );
            float total_attack_power = CalcAttackPowerRate(atk_obj, def_obj);

            float damage_cut = CalcDamageCut(atk_obj_type, def_psv_param);
            float guard_rate = def_obj.GetGuardRate();

            out_damage = 0;
            float sub_damage = 1.0f;

            // Recovery leaves out the defender's damage cut and guard rate, and uses the recovery
            // color factor instead of the attack one.
            if( hit_data.damage_type == DAMAGE_TYPE.KAIHUKU ){
                sub_damage = atk_param.bonus *
                        (total_damage_rate *
                         psv_damage_rate *
                         total_attack_power *
						 atk_recovery_power );
            }else {
                sub_damage = atk_param.bonus *
                    (damage_cut *
                     guard_rate *
                     total_damage_rate *
                     psv_damage_rate *
                     total_attack_power *
                     atk_col_power );
            }

            // The combined multiplier is capped at TOTAL_ATTACK_RATE_LIMIT before it scales the
            // base damage; there is no lower limit here.
            if( sub_damage > BtlDef.TOTAL_ATTACK_RATE_LIMIT ){
                sub_damage = BtlDef.TOTAL_ATTACK_RATE_LIMIT;
            }

            //ベースダメージ計算
            float out_damage_f = hit_data.damage * atk_param.power * sub_damage;
            // The cast truncates toward zero, then CalcRandPercent adds a spread of up to
            // rand_percent percent either way. Example: damage 100, power 2 and a multiplier of 1
            // give 200; with rand_percent 10 the spread is -20 to +19, so the result is 180 to
            // 219.
            out_damage = (int)out_damage_f;
            out_damage += CalcRandPercent(out_damage, hit_data.rand_percent);


            //クリティカルチェック
            if( atk_psv_param.critical > 0.0f ){
                // critical is a probability from 0 to 1, so 0.25 becomes 25 and a non-negative
                // roll modulo 100 falls below 25 about 25 times in 100. Values below 0.01 truncate
                // to 0 and never crit.
                int critical_rate = (int)(atk_psv_param.critical * 100);
                int percent = BtlFunc.BTL_RAND_I() % 100;
                if( percent < critical_rate )
                {
                    out_damage = (int)(out_damage * BtlDef.CRITICAL_RATE);
                    is_critical = true;
                }
            }

            // A hit whose base damage is positive always deals at least 1, even after a negative
            // spread or a small multiplier. This floor applies only on the normal and KAIHUKU
            // path.
            if( (hit_data.damage > 0) && (out_damage <= 0) ){
                out_damage = 1;
            }

        }

        return out_damage;
    }

    /// <summary>
    /// percentにからランダムでダメージを決める
    /// </summary>
    public static int CalcRandPercent( int val, int rand_percent )
    {
        // limit is rand_percent percent of val, truncated. The roll lies in 0 to 2 * limit - 1, so
        // the result lies in -limit to limit - 1; val 200 with rand_percent 10 gives limit 20 and
        // a result from -20 to 19. When limit is 0 the result is 0 and no random number is drawn.
        int limit = (int)((float)val * (float)rand_percent * 0.01f);
        int rand = 0;
        if( limit > 0 ){
            rand = BtlFunc.BTL_RAND_I() % (limit * 2);
        }

        int val2 = rand - limit;

        return val2;
    }

    public static Ocean CreateOcean( string mdl_name )
    {
        // Passes the model name straight to Ocean.Create.
        return Ocean.Create( mdl_name );
    }


    /// <summary>
    /// 時間レートの設定
    /// </summary>
    public static void SetGameSpeedRate( float rate )
    {
        // Unity's time scale and GAME_SPEED come from rate, but FRAME_RATE is BASE_FRAME_RATE
        // divided by BtlDef.TIME_SPEED, so TIME_SPEED must already hold the new speed, as
        // SetTimeSpeed arranges. Example: a base of 60 with TIME_SPEED 2 gives FRAME_RATE 30 and
        // FRAME_TIME 1/30, and TIME_SPEED 7 truncates 8.57 to 8.
        Time.timeScale = rate;
        BtlDef.GAME_SPEED = rate;
        BtlDef.FRAME_RATE = (int)((float)BtlDef.BASE_FRAME_RATE / (float)BtlDef.TIME_SPEED );
        BtlDef.FRAME_TIME = 1.0f / (float)BtlDef.FRAME_RATE;
    }

    /// <summary>
    /// ゲームを止める
    /// </summary>
    public static void SetGameStop()
    {
        // Freezes Unity time and zeroes the frame step. FRAME_RATE is set to a large value rather
        // than 0, which keeps the divisions by FRAME_RATE in ChangeFrame2Sec and ChangeSec2Frame
        // finite.
        Time.timeScale = 0.0f;
        BtlDef.GAME_SPEED = 0.0f;
        BtlDef.FRAME_RATE = 100000;
        BtlDef.FRAME_TIME = 0.0f;
    }


    /*-----------------------------------------------------------
     * ビルボード描画を計算する
     *----------------------------------------------------------*/
    private static Quaternion bill_qua =
        Quaternion.Euler( new Vector3( 0.0f, 180.0f, 0.0f ));
    public static Quaternion CalcBillboard()
    {
        // Combines the main camera's rotation with a 180 degree yaw, so an object given this
        // rotation faces back toward the camera. Camera.main must exist, or reading its transform
        // throws.
        Quaternion q = (Camera.main.transform.rotation) * bill_qua;

        return q;
    }


    /// <summary>
    /// スピードレート声設定
    /// </summary>
    public static void SetTimeSpeed( int speed )
    {
        // A speed of 0 or less is rejected before anything changes. Otherwise TIME_SPEED is stored
        // first, because SetGameSpeedRate reads it to rebuild FRAME_RATE.
        if( speed <= 0 ){
            DEBUG_BREAK();
            return;
        }

        BtlDef.TIME_SPEED = speed;
        SetGameSpeedRate( (float)(1.0f * speed) );
    }


    /// <summary>
    /// 回復対象かどうか
    /// </summary>
    public static bool IsHealTarget( BTL_TGT_TYPE tgt_type )
    {
        // Only the three HEAL target types count as heal targets.
        if( tgt_type == BTL_TGT_TYPE.HEAL
            || tgt_type == BTL_TGT_TYPE.HEAL_UNIT
            || tgt_type == BTL_TGT_TYPE.HEAL_SHIP )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 探す対象のPlayer IDXを取得する
    /// </summary>
    public static int GetFindTargetPlayerIdx( int my_pl_idx, BTL_TGT_TYPE tgt_type )
    {
        // Heal targets are searched on the caster's own side; every other target type is searched
        // on the opposite side through GetOppositePlIdx.
        if( IsHealTarget( tgt_type ) ){
            return my_pl_idx;
        }
        return GetOppositePlIdx( my_pl_idx );
    }

    /// <summary>
    /// Attackの攻撃判定をして、範囲内にいれば攻撃処理をおこなう
    /// </summary>
    public static bool IsAttackHitSec( AttackHitData hit_data, float sec )
    {
        // Elapsed seconds become a frame number at EXCEL_FRAME_RATE. The hit is active when that
        // frame lies inside start_f to end_f, inclusive, with both ends widened by the debug
        // extras; for example, 0.5 s at 30 fps is frame 15, which is inside a 10 to 20 window.
        int now_frame = BtlFunc.ChangeSec2Frame( sec, BtlDef.EXCEL_FRAME_RATE);
        int add_start = hit_data.start_f + BtlDebugParam.DBGPRM.HIT_ADD_START_FRAME;
        int add_end = hit_data.end_f + BtlDebugParam.DBGPRM.HIT_ADD_END_FRAME;
        if(now_frame >= add_start
           && now_frame <= add_end)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// 回復処理か状態変化処理かどうか
    /// </summary>
    public static bool IsHealOrStatusChange( AttackHitData hit_data )
    {
        // True for recovery hits and for any hit with a nonzero status_change.
        return(hit_data.damage_type == DAMAGE_TYPE.KAIHUKU || hit_data.status_change != 0);
    }



    /// <summary>
    /// XXXMast用の特別処理
    /// </summary>
    public static bool IsMastObject( out int mast_idx, out int yard_idx, int ship_obj_node_idx)
    {
        mast_idx = -1;
        yard_idx = -1;

        // Index 30 is the mast entry at the end of s_btl_ship_obj_node_name and maps to mast 0 and
        // yard 0. Every other index returns false with both outputs at -1.
        if( ship_obj_node_idx == 30 ){
            mast_idx = 0;
            yard_idx = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 指定hitの攻撃IDを取得する
    /// </summary>
    public static int GetAttackUniqHit( AttackData attack_data, int attack_uniq, int hit_idx )
    {
        // Only multi_hit == 1 spreads the ids: each hit gets attack_uniq - hit_idx, which stays
        // above the previous attack's id while hit_idx is below ATTACK_HIT_ONE_MAX. Example: with
        // a step of 10 and attack_uniq 30, hits 0, 1 and 2 get 30, 29 and 28, while the previous
        // attack held 20.
        if( attack_data.multi_hit == 1 ){
            //１回の攻撃が複数ヒットするものは含まれるHit数ごとに値がへる
            return attack_uniq - hit_idx;
        }

        return attack_uniq;
    }


    /// <summary>
    /// 自陣、作戦URに配置された、ヒーローかどうか
    /// </summary>
    public static bool IsFriendHero( int pl_idx, int ship_idx, int hero_idx )
    {
        // All three conditions must hold: player side, ship index 0 and a hero index above 0, so
        // hero 0 on that ship is excluded.
        if( GetPlayerType( pl_idx ) == PLAYER_TYPE.PLAYER
            && ship_idx == 0
            && hero_idx > 0 )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// HELP/FRIENDの表示を取得する
    /// </summary>
    public static FRIEND_NAME_TYPE GetFriendNameType( SvFriendProfileData helper_data, bool friend_hero )
    {
        if( friend_hero ){
            // A friend hero counts as FRIEND only when helper data exists and its status is 3.
            // Otherwise, including when the data is null, it is HELPER.
            if( helper_data != null && helper_data.status == 3 ){
                return FRIEND_NAME_TYPE.FRIEND;
            }

            return FRIEND_NAME_TYPE.HELPER;
        }

        return FRIEND_NAME_TYPE.NONE;
    }

    /// <summary>
    /// Friend名を返す
    /// </summary>
    public static string GetFriendName( FRIEND_NAME_TYPE friend_name_type )
    {
        // Labels come from Localization by key; NONE and any other value give an empty string.
        if( friend_name_type == FRIEND_NAME_TYPE.FRIEND ){
            return Localization.Get("BTL_LBL_FRIEND");
        }else if( friend_name_type == FRIEND_NAME_TYPE.HELPER ){
            return Localization.Get("BTL_LBL_HELPER");
        }
        return string.Empty;
    }



    /*-----------------------------------------------------------
     * 衝突判定ヘルパー 
     *----------------------------------------------------------*/
    /// <summary>
    /// 衝突判定ヘルパー 
    /// </summary>
    public static COLLISION_HIT_TYPE CalcMoveCollision(
                        ref int out_ship_pl_idx,
                        ref int out_ship_idx,
                        Vector3 now_pos, Vector3 old_pos,
                        float offset_y )
    {
        // offset_y shifts both heights by the same amount, so the test applies to a point offset_y
        // above the given positions.
        float now_height = now_pos.y + offset_y;
        float old_height = old_pos.y + offset_y;

        // The outputs start at -1 and are filled only for a ship hit.
        out_ship_pl_idx = -1;
        out_ship_idx = -1;

        //下降の場合のみ
        if( (old_height) > (now_height) ){
            // Only a downward move is tested; rising or level movement returns NO_HIT without
            // checking the ocean or ships.
            float y_val = BtlMain.GetBtlMain().GetOceanHeight();

            if( ( old_height) >y_val && now_height <= y_val ){
                return COLLISION_HIT_TYPE.OCEAN;
            }

            // This test also covers the crossing case above, so any descending point at or below
            // the ocean height reports OCEAN before ships are checked.
            if( now_height <= y_val ){
                return COLLISION_HIT_TYPE.OCEAN;
            }

            //乗ったというかめり込んだかをチェックする必要がある。
            for( int i = 0; i < BtlDef.PLAYER_MAX; i++ ){
                // Scans players in index order and each player's ships in list order. The first
                // live ship wins when its grid cell under now_pos is a ship cell and that cell's
                // centre is at or above now_height.
                BtlPlayer player = BtlMain.GetBtlMain().m_player[i];

                foreach ( Ship s in player.m_ship ){
                    if( (s != null) &&
                        s.IsLive() )
                    {
                        // The cell lookup uses now_pos without offset_y, while the height
                        // comparison uses the offset height.
                        int cell_idx = s.Grid.GetCellIndex( now_pos );
                        if( cell_idx != -1 ){
                            Vector3 cell_pos = s.Grid.GetCellCenter(cell_idx);
                            if( (s.Grid.IsShip( cell_idx )) &&
                                (now_height <= cell_pos.y ) ){
                                out_ship_pl_idx = i;
                                out_ship_idx = s.m_index;

                                return COLLISION_HIT_TYPE.SHIP;
                            }
                        }
                    }
                }
            }
        }

        return COLLISION_HIT_TYPE.NO_HIT;
    }

    /// <summary>
    /// 攻撃発生位置計算
    /// </summary>
    public static Vector3 CalcAttackPosition(
        BtlObject tgt_obj,
        ATK_TGT  atk_tgt,
        AttackHitData hit_data,
                        Vector3 base_pos, float rot_y)
    {
        Vector3 ofs_pos = Vector3.zero;

        // The offset from hit_data, plus the debug extras, is expressed in the attacker's local
        // frame.
        ofs_pos.Set(
                    hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X,
                    hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y,
                    hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z);

        Quaternion qua = Quaternion.Euler( 0.0f, rot_y, 0.0f );
        Matrix4x4 m = Matrix4x4.identity;

        Matrix4x4 from_m = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
        Matrix4x4 to_m = Matrix4x4.TRS(base_pos, qua, Vector3.one);
        // to_m * from_m applies the local offset first, then the yaw rot_y and the move to
        // base_pos, and column 3 of the product is the resulting world position. Example: offset
        // (0, 0, 2), rot_y 90 and a base at the origin give about (2, 0, 0).
        m = to_m * from_m;
        Vector3 attack_pos = m.GetColumn(3);

        // Area-target attacks ignore the offset and centre on the target object when one is given;
        // with a null target the offset position is kept.
        if( atk_tgt == ATK_TGT.AREA_TARGET 
            || atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF ){
            if( tgt_obj != null ){
                attack_pos = tgt_obj.GetPosition();
            }
        }

        return attack_pos;
    }
    
    /// <summary>
    /// スキル描画位置計算
    /// </summary>
    public static Vector3 CalcSkillDrawPosition(
        BtlObject tgt_obj,
        SKILL_ATTACK_RANGE_TYPE type,
        AttackHitData hit_data,
                        Vector3 base_pos, float rot_y)
    {
        // Same transform as CalcAttackPosition, but here the target override applies to the two
        // CIRCLE target range types.
        Vector3 ofs_pos = Vector3.zero;

        ofs_pos.Set(
                    hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X,
                    hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y,
                    hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z);

        Quaternion qua = Quaternion.Euler( 0.0f, rot_y, 0.0f );
        Matrix4x4 m = Matrix4x4.identity;

        Matrix4x4 from_m = Matrix4x4.TRS(ofs_pos, Quaternion.identity, Vector3.one);
        Matrix4x4 to_m = Matrix4x4.TRS(base_pos, qua, Vector3.one);
        m = to_m * from_m;
        Vector3 skill_pos = m.GetColumn(3);

        if( type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET 
            || type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET){
            if( tgt_obj != null ){
                skill_pos = tgt_obj.GetPosition();
            }
        }

        return skill_pos;
    }

    /// <summary>
    /// オブジェクトタイプに順じて数値をかけ合わせる
    /// </summary>
    public static float GetColorAttackPower( ColorTypeDef atk_col, ColorTypeDef def_col )
    {
        // The row is picked by the attacker's color from the data table and the column by the
        // defender's color. A missing row gives 1, and an out-of-range defender color gives 1
        // after DEBUG_BREAK, which does nothing.
        ColorTypeData atk_col_data = DataTableManager.GetData<ColorTypeData>( (int)atk_col );

        if( atk_col_data == null ) 
        {
            return 1.0f;
        }

        if ( (int)def_col >= 0 
            && (int)def_col < atk_col_data.attack_power.Length ) 
        {
            return atk_col_data.attack_power[(int)def_col];
        }

        DEBUG_BREAK();
        return 1.0f;
    }

    /// <summary>
    /// オブジェクトタイプに順じて回復力をかけ合わせる
    /// </summary>
    public static float GetColorRecoveryPower( ColorTypeDef atk_col, ColorTypeDef def_col )
    {
        // Same lookup as GetColorAttackPower, reading recovery_power instead.
        ColorTypeData atk_col_data = DataTableManager.GetData<ColorTypeData>( (int)atk_col );

        if( atk_col_data == null )
        {
            return 1.0f;
        }

        if ( (int)def_col >= 0 
            && (int)def_col < atk_col_data.recovery_power.Length ) 
        {
            return atk_col_data.recovery_power[(int)def_col];
        }

        DEBUG_BREAK();
        return 1.0f;
    }

    /// <summary>
    /// FLY_TGT_TYPEがランダムかどうか
    /// </summary>
    public static bool IsFlyTgtTypeRandom( FLY_TGT_TYPE tgt_type )
    {
        // True for every RANDOM target variant listed; anything else, the ALL variants included,
        // gives false.
        switch ( tgt_type ) 
        {
        case FLY_TGT_TYPE.RANDOM:
        case FLY_TGT_TYPE.RANDOM_MIKATA:
        case FLY_TGT_TYPE.RANDOM_MIKATA_GREEN:
        case FLY_TGT_TYPE.RANDOM_MIKATA_BLUE:
        case FLY_TGT_TYPE.RANDOM_MIKATA_RED:
        case FLY_TGT_TYPE.RANDOM_MIKATA_WHITE:
        case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA:
        case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_GREEN:
        case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_BLUE:
        case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_RED:
        case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_WHITE:
        case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ:
        case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_GREEN:
        case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_BLUE:
        case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_RED:
        case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_WHITE:
        case FLY_TGT_TYPE.RANDOM_TEKI:
        case FLY_TGT_TYPE.RANDOM_TEKI_GREEN:
        case FLY_TGT_TYPE.RANDOM_TEKI_BLUE:
        case FLY_TGT_TYPE.RANDOM_TEKI_RED:
        case FLY_TGT_TYPE.RANDOM_TEKI_WHITE:
        case FLY_TGT_TYPE.RANDOM_TEKI_CHARA:
        case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_GREEN:
        case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_BLUE:
        case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_RED:
        case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_WHITE:
        case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ:
        case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_GREEN:
        case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_BLUE:
        case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_RED:
        case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_WHITE:
            return true;
        default:
            return false;
        }
    }

    /// <summary>
    /// FLY_TGT_TYPEがALLかどうか
    /// </summary>
    public static bool IsFlyTgtTypeAll( FLY_TGT_TYPE tgt_type )
    {
        // True for the ALL target variants listed; anything else, the RANDOM variants included,
        // gives false.
        switch ( tgt_type ) 
        {
        case FLY_TGT_TYPE.ALL:
        case FLY_TGT_TYPE.ALL_MIKATA:
        case FLY_TGT_TYPE.ALL_MIKATA_GREEN:
        case FLY_TGT_TYPE.ALL_MIKATA_BLUE:
        case FLY_TGT_TYPE.ALL_MIKATA_RED:
        case FLY_TGT_TYPE.ALL_MIKATA_WHITE:
        case FLY_TGT_TYPE.ALL_MIKATA_CHARA:
        case FLY_TGT_TYPE.ALL_MIKATA_CHARA_GREEN:
        case FLY_TGT_TYPE.ALL_MIKATA_CHARA_BLUE:
        case FLY_TGT_TYPE.ALL_MIKATA_CHARA_RED:
        case FLY_TGT_TYPE.ALL_MIKATA_CHARA_WHITE:
        case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ:
        case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_GREEN:
        case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_BLUE:
        case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_RED:
        case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_WHITE:
        case FLY_TGT_TYPE.ALL_TEKI:
        case FLY_TGT_TYPE.ALL_TEKI_GREEN:
        case FLY_TGT_TYPE.ALL_TEKI_BLUE:
        case FLY_TGT_TYPE.ALL_TEKI_RED:
        case FLY_TGT_TYPE.ALL_TEKI_WHITE:
        case FLY_TGT_TYPE.ALL_TEKI_CHARA:
        case FLY_TGT_TYPE.ALL_TEKI_CHARA_GREEN:
        case FLY_TGT_TYPE.ALL_TEKI_CHARA_BLUE:
        case FLY_TGT_TYPE.ALL_TEKI_CHARA_RED:
        case FLY_TGT_TYPE.ALL_TEKI_CHARA_WHITE:
        case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ:
        case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_GREEN:
        case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_BLUE:
        case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_RED:
        case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_WHITE:
            return true;
        default:
            return false;
        }
    }

    public static bool IsSkillAttackRangeTypeHit( SKILL_ATTACK_RANGE_TYPE tgt_type )
    {
        // Groups the hit-style range types; IsSkillAttackRangeTypeRange covers the range-style
        // ones, and no value appears in both lists.
        switch ( tgt_type ) 
        {
            case SKILL_ATTACK_RANGE_TYPE.NONE_HIT :
            case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT :
            case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET :
            case SKILL_ATTACK_RANGE_TYPE.LINE_HIT :
            return true;
        default:
            return false;
        }
    }

    public static bool IsSkillAttackRangeTypeRange( SKILL_ATTACK_RANGE_TYPE tgt_type )
    {
        switch ( tgt_type ) 
        {
            case SKILL_ATTACK_RANGE_TYPE.NONE_RANGE :
            case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE :
            case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET :
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE :
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ :
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD :
            case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ :
            return true;
        default:
            return false;
        }
    }

    public static int CalcTargetObjectCount( BtlObject[] tgt_objects )
    {
        int count = 0;

        // A null array counts as 0, and null slots inside the array are skipped, so the result is
        // the number of filled entries.
        if ( tgt_objects == null ) 
        {
            return count;
        }

        for ( int i = 0; i < tgt_objects.Length; ++i ) 
        {
            if ( tgt_objects[i] != null ) 
            {
                ++count;
            }
        }

        return count;
    }

    public static int ToPercentage( float value, float coef = 1.0f )
    {
        // Scales by coef and by 100, then rounds with Mathf.Round: 0.456 gives 46, and 0.5 with
        // coef 0.5 gives 25.
        return (int)Mathf.Round( value * coef * 100.0f );
    }

    public static bool IsShipObjectHadWeapon( BtlObject obj )
    {
        // Only a ship object can give false, when its weapon_id is 0 or less. Any other object,
        // null included, gives true.
        if ( obj is ShipObject ) 
        {
            ShipObject ship_obj = (ShipObject)obj;

            if ( ship_obj.m_cl_ship_obj_data.weapon_id <= 0 ) 
            {
                return false;
            }
        }

        return true;
    }
}
