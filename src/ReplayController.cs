/*
 * Records replay commands into a fixed buffer of 100 slots and finds them again by frame and type.
 * A static work buffer, shared across instances, holds one saved set of commands between scenes.
 * The usual order is Load, which allocates both buffers, then Init, which clears them, then
 * SetCommand while the mode is NONE. The SetCommand* helpers fill a caller-owned command for one
 * event type. SearchCommand depends on Init having marked the unused slots with frame -1.
 */
using System;
using UnityEngine;

public class ReplayController : MonoBehaviour
{
    public const int COMMAND_COUNT = 100;

    // シーケンスの最初でセーブ、戻ってくるのは末端から戻る
    // 読み込みは一回分だけ
    public static ReplayCommand[] s_command_work;

    [SerializeField]
    private ReplayCommand[] m_command;
    [SerializeField]
    private int m_count;

    [SerializeField]
    private REPLAY_MODE m_mode;

    //------------------------------------------------------------------------
    /// <summary>
    /// ワークの生成
    /// </summary>
    //------------------------------------------------------------------------
    static public void CreateReplayCommandWork()
    {
        // The buffer is created only once. Later calls keep the existing buffer and its contents.
        if ( s_command_work == null )
        {
            s_command_work = new ReplayCommand[COMMAND_COUNT];
            for ( int i = 0; i < s_command_work.Length; i++ )
            {
                s_command_work[i] = new ReplayCommand();
            }
        }
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// ロード
    /// </summary>
    //------------------------------------------------------------------------
    public void Load()
    {
        CreateReplayCommandWork();

        m_command = new ReplayCommand[COMMAND_COUNT];
        for ( int i = 0; i < m_command.Length; i++ )
        {
            m_command[i] = new ReplayCommand();
        }
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// レプリケ―タの初期化
    /// </summary>
    //------------------------------------------------------------------------
    public void Init()
    {
        // Clearing every slot to frame -1 is what lets SearchCommand stop at the first unused
        // slot.
        m_count = 0;
        m_mode = REPLAY_MODE.NONE;
        for ( int i = 0; i < m_command.Length; i++ )
        {
            m_command[i].Init();
        }
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// コマンドのセット
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommand( int frame , REPLAY_CMD_TYPE cmd_type , int[] idxs , Vector3 pos )
    {
        // When the buffer is full, the command is dropped after a debug break.
        if ( m_count >= COMMAND_COUNT )
        {
            BtlFunc.DEBUG_BREAK();
            return;
        }

        // Commands are only recorded while the mode is NONE. In any other mode they are dropped.
        if ( REPLAY_MODE.NONE != m_mode )
        {
            BtlFunc.DEBUG_BREAK();
            return;
        }

        m_command[m_count].frame = frame;
        m_command[m_count].cmd_type = cmd_type;
        m_command[m_count].tmp_pos = pos;
        for ( int i = 0; i < ReplayCommand.TMP_IDX_MAX; i++ )
        {
            // idxs needs at least TMP_IDX_MAX elements, or indexing throws.
            m_command[m_count].tmp_idx[i] = idxs[i];
        }
        m_count++;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// コマンドのセット（ワーク用）
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommand( ReplayCommand command )
    {
        if ( m_count >= COMMAND_COUNT )
        {
            BtlFunc.DEBUG_BREAK();
            return;
        }

        if ( REPLAY_MODE.NONE != m_mode )
        {
            BtlFunc.DEBUG_BREAK();
            return;
        }

        m_command[m_count].Copy ( command );
        m_count++;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// モードのセット
    /// </summary>
    //------------------------------------------------------------------------
    public void SetReplayMode( REPLAY_MODE mode )
    {
        m_mode = mode;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// モードのゲット
    /// </summary>
    //------------------------------------------------------------------------
    public REPLAY_MODE GetReplayMode()
    {
        return m_mode;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// ワークのセーブ
    /// </summary>
    //------------------------------------------------------------------------
    public void SaveReplayWork()
    {
        // Array.Copy copies the element references, so the work buffer and m_command then hold the
        // same ReplayCommand objects, and later changes such as Init show up in both.
        // CreateReplayCommandWork must already have run.
        Array.Copy( m_command , s_command_work , m_command.Length );
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// ワークのロード
    /// </summary>
    //------------------------------------------------------------------------
    public void LoadReplayWork()
    {
        // References are copied back the same way. This replaces the command objects that Load
        // allocated.
        Array.Copy ( s_command_work , m_command , s_command_work.Length );
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// コマンドの検索
    /// </summary>
    //------------------------------------------------------------------------
    public ReplayCommand SearchCommand( int frame , REPLAY_CMD_TYPE cmd_type )
    {
        // This returns the first match in recording order. The scan stops at the first slot with
        // frame -1 and returns null if nothing matched before it.
        for ( int i = 0; i < COMMAND_COUNT ; i++ )
        {
            if ( m_command[i].frame == -1 ){ break; }
            if ( m_command[i].frame == frame && m_command[i].cmd_type == cmd_type )
            {
                return m_command[i];
            }
        }
        return null;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// 乱数シードコマンド作成
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommandRandSeed(ref ReplayCommand command , int frame , int rand_seed )
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.RAND_SEED;
        // Only argument 0 is written. Other argument slots keep whatever the command held before.
        command.tmp_idx[0] = rand_seed;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// 船出現
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommandShipSpawn(ref ReplayCommand command , int frame, int select_idx , Vector3 pos)
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.SHIP_SPAWN;
        command.tmp_idx[0] = select_idx;
        command.tmp_pos = pos;
    }
    
    //------------------------------------------------------------------------
    /// <summary>
    /// キャノン発射
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommandShipCannon(ref ReplayCommand command, int frame , int cannon_idx, int ship_pl_idx, int ship_idx, Vector3 tgt_pos)
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.SHIP_CANNON;
        // The order is player index, ship index, then cannon index, which is not the order of the
        // parameters.
        command.tmp_idx[0] = ship_pl_idx;
        command.tmp_idx[1] = ship_idx;
        command.tmp_idx[2] = cannon_idx;
        command.tmp_pos = tgt_pos;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// キャラスキル
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommandCharaSkill(ref ReplayCommand command, int frame , int pl_idx, int chara_idx)
    {
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.CHARA_SKILL;
        command.tmp_idx[0] = pl_idx;
        command.tmp_idx[1] = chara_idx;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// 全砲撃
    /// </summary>
    //------------------------------------------------------------------------
    public void SetCommandShipAllAttack( ref ReplayCommand command , int frame )
    {
        // Only the frame and type are set. This event has no arguments.
        command.frame = frame;
        command.cmd_type = REPLAY_CMD_TYPE.SHIP_ALL_ATTACK;
    }


}
