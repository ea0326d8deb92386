/*
 * Holds the state of one bridge between a start side and an end side, each with a player index, a
 * ship index and a node. progress runs from the start side to the end side, and Init resets every
 * index to -1.
 */
using UnityEngine;

//// 橋データ
public class BridgeData
{
public	BRIDGE_STATE	state;

public	int				start_pl_idx;		// 操作プレイヤー[0]
public	int				start_ship_idx;
public	BRIDGE_NODE		start_bridge_node;	// どの場所にいるのか

public	int				end_pl_idx;			// 操作プレイヤー[1]
public	int				end_ship_idx;
public	BRIDGE_NODE		end_bridge_node;	// どの場所にいるのか

public	float			progress;			// [0.0f～1.0f]で移動中の位置 // 1.0fになればend側到着

public void Init()
{
	state = BRIDGE_STATE.NONE;

	start_pl_idx = -1;
	start_ship_idx = -1;
	start_bridge_node = BRIDGE_NODE.NONE;

	end_pl_idx = -1;
	end_ship_idx = -1;
	end_bridge_node = BRIDGE_NODE.NONE;

	progress = 0.0f;
}

};
