/*
 * Works out battlefield positions for ships grouped by sortie line. CreateSortieLine counts ships
 * per line index 0 to 2, shifts an x offset for each occupied line, and fills one queue per line
 * from the FORMATION_TEMPLATE entry picked by that line's ship count. GetLinePos then hands those
 * positions out in order, mirrors x by the facing direction and adds the initial position, so
 * CreateSortieLine must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BtlLineManager
{

	public const	int		MAX_SHIP_PER_LINE			= 5;

	// 水平方向
	protected static readonly	float	HRIZN_LINE_START			= 1.0f * 60.0f;
	protected static readonly	float[]	HRIZN_LINE_INTERVAL			= new float[]{
		1.0f *   0.0f,	// 前 - 単縦陣
		1.0f * -37.0f,	// 中 - 複縦陣
		1.0f * -37.0f,	// 後
	};
	protected static readonly	float	IN_LINE_BEHIND_OFFSET		= 1.0f * -10.0f;

	// 垂直方向
	protected static readonly	float	VERT_BOTTOM					= 1.0f * -45.0f;
	protected static readonly	float	VERT_INTERVAL				= 1.0f *  23;
	protected static readonly	float	VERT_LINE_1					= VERT_BOTTOM + (VERT_INTERVAL * 4);
	protected static readonly	float	VERT_LINE_2					= VERT_BOTTOM + (VERT_INTERVAL * 3);
	protected static readonly	float	VERT_LINE_3					= VERT_BOTTOM + (VERT_INTERVAL * 2);
	protected static readonly	float	VERT_LINE_4					= VERT_BOTTOM + (VERT_INTERVAL * 1);
	protected static readonly	float	VERT_LINE_5					= VERT_BOTTOM + (VERT_INTERVAL * 0);

	/// <summary>
	/// Indexed by ship count minus one; the five-ship entry puts its last two ships 10 behind on x.
	/// </summary>
	protected static readonly Vector3[][] FORMATION_TEMPLATE	= new Vector3[][] {
		new Vector3[] {
			// 単横陣（1隻）
			new Vector3( 0, 0, VERT_LINE_3 ),
		},
		new Vector3[] {
			// 複縦陣（2隻）
			new Vector3( 0, 0, VERT_LINE_2 ),
			new Vector3( 0, 0, VERT_LINE_4 ),
		},
		new Vector3[] {
			// 単縦陣（3隻）
			new Vector3( 0, 0, VERT_LINE_3 ),
			new Vector3( 0, 0, VERT_LINE_1 ),
			new Vector3( 0, 0, VERT_LINE_5 ),
		},
		new Vector3[] {
			// 輪形陣（4隻）
			new Vector3( 0, 0, VERT_LINE_3 + (VERT_INTERVAL * 0.75f) ),
			new Vector3( 0, 0, VERT_LINE_3 - (VERT_INTERVAL * 0.75f) ),
			new Vector3( 0, 0, VERT_LINE_1 ),
			new Vector3( 0, 0, VERT_LINE_5 ),
		},
		new Vector3[] {
			// 単縦陣（5隻）
			new Vector3( 0, 0, VERT_LINE_3 ),
			new Vector3( 0, 0, VERT_LINE_1 ),
			new Vector3( 0, 0, VERT_LINE_5 ),
			new Vector3( IN_LINE_BEHIND_OFFSET, 0, VERT_LINE_2 ),
			new Vector3( IN_LINE_BEHIND_OFFSET, 0, VERT_LINE_4 ),
		},
	};

	protected Vector3 m_init_pos;
	protected Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>> m_sortie_line;

	public BtlLineManager( Vector3 init_pos )
	{
		m_init_pos		= init_pos;
	}

	public virtual void CreateSortieLine( Ship[] ships )
	{
		m_sortie_line	= new Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>>();


		// 出撃ライン毎の船数をカウント
		int[] ship_cnt_per_line	= new int[3];
		{
			for( int i = 0; i < ship_cnt_per_line.Length; ++i ){
				ship_cnt_per_line[i]	= 0;
			}

			// Ships whose line type matches none of the three cases are not counted and get no
			// slot.
			foreach( Ship ship in ships ){
				switch( ship.m_cl_ship_data.sortie_line_type ){
				case BTL_SORTIE_LINE_TYPE.FRONT:	ship_cnt_per_line[0]++;	break;
				case BTL_SORTIE_LINE_TYPE.MIDDLE:	ship_cnt_per_line[1]++;	break;
				case BTL_SORTIE_LINE_TYPE.BACK:	ship_cnt_per_line[2]++;	break;
				}
			}
		}


		// 出撃ライン毎のキューを作る
		Vector3 cur_line_pos	= Vector3.zero;	// 艦隊ライン上での座標
			
		// 出撃ラインの最前線からスタートとする
		{
			cur_line_pos.x			+= HRIZN_LINE_START;
		}

		bool is_any_line		= false;	// どこかの出撃ラインに配置済みかどうか
		// Example: with five front ships and two back ships, front x stays 60, the five-ship rule
		// moves x to 50, and back adds -37 for 13. The first occupied line never gets its interval
		// added.
		for( int i = 0; i < ship_cnt_per_line.Length; ++i ){
			int cnt				= ship_cnt_per_line[i];
			if( cnt > 0 ){
				// 配置船あり
				if( is_any_line ){
					// すでに誰かが配置されているだろうから、1列分ラインをずらす
					cur_line_pos.x	+= HRIZN_LINE_INTERVAL[i];
				}

				// 出撃ライン
				BTL_SORTIE_LINE_TYPE line_type	= (BTL_SORTIE_LINE_TYPE)i;

				// 出撃ライン上での配置パターンを取得
				Queue<Vector3> queue			= CreateQueue( line_type, cnt, cur_line_pos );

				m_sortie_line.Add( line_type, queue );

				// まず1隻以上はデータが登録された
				is_any_line	= true;

				// 出撃ラインの船配置数が上限を超えてるかどうか
				if( cnt >= MAX_SHIP_PER_LINE ){
					// 列をずらす
					cur_line_pos.x	+= IN_LINE_BEHIND_OFFSET;
				}
			}
		}
	}

	/// <summary>
	/// Each call dequeues one slot; once a line's queue is empty it warns and returns m_init_pos,
	/// and a line with no ships makes the indexer throw KeyNotFoundException.
	/// </summary>
	public virtual Vector3 GetLinePos( BTL_SORTIE_LINE_TYPE line_type, Vector3 forward )
	{
		// @see http://stackoverflow.com/questions/4269494/c-sharp-dictionary-tryget
		Queue<Vector3> queue	= m_sortie_line[ line_type ];

		Vector3 line_pos		= Vector3.zero;

		// 出撃ライン上での座標
		if( queue.Count  > 0 ){
			// 先頭から配置
			line_pos	= queue.Dequeue();
		}
		else{
			// 配置できるスペースがなかった
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING( string.Format( "出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0}",
												line_type.ToString() ) );
		}

		// Only x is mirrored: forward.x of -1 turns x 60 into -60, while z keeps its row.
		line_pos.x	*= forward.x;

		// 初期位置に加算し、戦場の座標を算出
		return m_init_pos + line_pos;
	}

	public bool HasMultiLine()
	{
		return m_sortie_line.Count > 1;
	}

	protected virtual Queue<Vector3> CreateQueue( BTL_SORTIE_LINE_TYPE line_type, int ship_cnt, Vector3 offset )
	{
		Queue<Vector3> res	= new Queue<Vector3>();

		if( ship_cnt > 0 ){
			int i		= ship_cnt-1;
			// Counts 1 to 5 map to template indices 0 to 4; larger counts log an error and call
			// Debug.Break.
			if( FORMATION_TEMPLATE.Length <= i ){
				// テンプレートにない数が来たときはエラー
				Debug.LogError( string.Format( "出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0} 船数:{1}",
										  		line_type.ToString(), ship_cnt ) );
				Debug.Break();
			}

			foreach( Vector3 tmpl in FORMATION_TEMPLATE[i] ){
				// テンプレートのコピー
				Vector3 pos	= Vector3.zero;
				pos.x		= tmpl.x;
				pos.y		= tmpl.y;
				pos.z		= tmpl.z;

				// 守備艦隊の出撃位置オフセットを足す
				pos			+= offset;

				// 座標を登録
				res.Enqueue( pos );
			}
		}

		return res;
	}

	/**
	 * 指定隊列を艦隊の背後に向かった先の距離を返す
	 */
	public static Vector3 GetBehindLineDistance( BTL_SORTIE_LINE_TYPE line_type )
	{
		Vector3 res	= Vector3.zero;
		// Negated interval: index 1 or 2 gives (37, 0, 0), and index 0 gives zero.
		res.x		-= HRIZN_LINE_INTERVAL[(int)line_type];	// 出撃ライン間隔＝進行距離

		return res;
	}
}
