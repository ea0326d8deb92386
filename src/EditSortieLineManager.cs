/*
 * Edit-scene version of BtlLineManager that caps each sortie line at the length of
 * FORMATION_TEMPLATE. The CreateQueue override asks the base for at most that many positions and
 * adds fixed positions further back for any extra ships, setting OverFlow when that happens. It
 * also records each line's queue size, which CanAddShip compares against the cap. GetLineName maps
 * a line type to its label.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 出撃ラインマネージャークラス(エディットシーン用).
/// </summary>
public class EditSortieLineManager : BtlLineManager
{
	// class-field -----------------------------------------
	private static readonly string[] LINE_NAME  =
	{
		"前衛", "中衛", "後衛",
	};

	/// <summary>
	/// Overflow ships line up behind the formation on z: the first at -100, the second at -130, the
	/// third at -160, each plus the line offset.
	/// </summary>
	private static readonly Vector3 OVERFLOW_BASE_POS = new Vector3(0.0f, 0.0f, -100.0f);
	private static readonly Vector3 OVERFLOW_SHIFT_POS= new Vector3(0.0f, 0.0f, -30.0f);

	// property --------------------------------------------
	/// <summary>オーバーフローフラグ.</summary>
	public bool OverFlow{ get; private set; }
	
	// member-field ----------------------------------------
	private int[] m_ship_cnt = new int[3];

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public EditSortieLineManager(Vector3 init_pos) :
		base(init_pos)
	{
		// Nothing in this class sets OverFlow back to false once a queue has overflowed.
		OverFlow = false;
	}

	/// <summary>
	/// 船を追加できるか.
	/// </summary>
	public bool CanAddShip(BTL_SORTIE_LINE_TYPE line_type)
	{
		// The count is the last queue size recorded by CreateQueue; with a cap of 5, a line
		// holding 4 can take one more ship and a line holding 5 cannot.
		int ship_cnt = m_ship_cnt[(int)line_type] + 1;
		return ship_cnt <= GetPlaceableShipCount(line_type);
	}

	//-------------------------------------------------------------------------
	// 配置に関する処理.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 初期化キュー.
	/// </summary>
	protected override Queue<Vector3> CreateQueue( BTL_SORTIE_LINE_TYPE line_type, int ship_cnt, Vector3 offset )
	{
		// ここで生成されるキューは無限に伸びる.
		Queue<Vector3> queue = null;

		// A count of zero or less gives an empty queue and records 0 for the line.
		if(ship_cnt > 0)
		{
			// 配置可能な船数を超えていないかチェック.
			int max_num = GetPlaceableShipCount(line_type);
			if(ship_cnt > max_num)
			{
				// 超えた分はオーバーフローの固定位置に配置.
				queue = base.CreateQueue( line_type, max_num, offset );
				// For 7 ships and a cap of 5, the base supplies 5 positions and 2 overflow
				// positions follow at z -100 and -130 plus offset, so 7 is recorded.
				int ovf_ship_cnt = ship_cnt - max_num;
				for(int i = 0; i < ovf_ship_cnt; ++i)
				{
					Vector3 ovf_pos = OVERFLOW_BASE_POS;
					ovf_pos += OVERFLOW_SHIFT_POS * i;
					ovf_pos += offset;
					queue.Enqueue(ovf_pos);
				}

				OverFlow = true;
			}
			else
			{
				queue = base.CreateQueue( line_type, ship_cnt, offset );
			}
		}
		else
		{
			queue = new Queue<Vector3>();
		}

		// The recorded count includes the overflow positions, so an overflowed line always fails
		// CanAddShip.
		m_ship_cnt[(int)line_type] = queue.Count;

		return queue;
	}

	//-------------------------------------------------------------------------
	// ヘルパー.
	//-------------------------------------------------------------------------
	/// <summary>
	/// 配置可能な船の数を取得
	/// </summary>
	private int GetPlaceableShipCount(BTL_SORTIE_LINE_TYPE line_type)
	{
		// 出撃ラインごとの配置数は固定.
		switch(line_type)
		{
		// Every case breaks to the same return, so all line types get the same cap.
		case BTL_SORTIE_LINE_TYPE.FRONT:  break;
		case BTL_SORTIE_LINE_TYPE.MIDDLE: break;
		case BTL_SORTIE_LINE_TYPE.BACK:   break;
		}

		return FORMATION_TEMPLATE.Length;
	}
	/// <summary>
	/// ライン名取得.
	/// </summary>
	public static string GetLineName(BTL_SORTIE_LINE_TYPE line_type)
	{
		// Line types must map to 0, 1 or 2; any other value throws IndexOutOfRangeException here
		// and in the m_ship_cnt lookups.
		return LINE_NAME[(int)line_type];
	}
}
