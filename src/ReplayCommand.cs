/*
 * A single recorded replay event: the frame it happens on, its type, up to three integer arguments
 * and one position. Init marks it as empty, with frame -1 and type NONE, and IsSetup tells whether
 * a type has been assigned.
 */
using UnityEngine;
using System;

/// <summary>
/// リプレイ再生で使用するコマンド
/// </summary>
[Serializable]
public class ReplayCommand
{
    public const int TMP_IDX_MAX = 3;

    public int frame;

    public REPLAY_CMD_TYPE cmd_type;

    public int[] tmp_idx;
    public Vector3 tmp_pos;

    public ReplayCommand()
    {
        // The constructor only allocates the argument array. Frame stays 0 until Init is called,
        // and Init is what marks a slot as unused.
        tmp_idx = new int[TMP_IDX_MAX];
    }

    public void Init()
    {
        frame = -1;
        cmd_type = REPLAY_CMD_TYPE.NONE;
        tmp_pos = Vector3.zero;
        for ( int i = 0; i < TMP_IDX_MAX; i++ )
        {
            // -1 marks an argument slot as unused.
            tmp_idx[i]=-1;
        }
    }

    public bool IsSetup()
    {
        if ( cmd_type != REPLAY_CMD_TYPE.NONE )
        {
            return true;
        }
        return false;
    }

    public void Copy( ReplayCommand cmd )
    {
        frame = cmd.frame;
        cmd_type = cmd.cmd_type;
        // The source array is copied in full, so it must be no longer than TMP_IDX_MAX. Copying
        // ints gives this command its own values.
        Array.Copy( cmd.tmp_idx, tmp_idx , cmd.tmp_idx.Length );
        tmp_pos = cmd.tmp_pos;
    }
}
