/*
 * Tracks where one object is on the masts: its mast state, mast, yard and node indices, the mast
 * it will climb and a waiting ticket. Init sets every index to -1.
 */
using UnityEngine;

[System.Serializable]
public class ObjMastData
{
public	MAST_STATE					mast_state;
public	int							mast_idx;
public	int							yard_idx;	// 現在どこのYにいるのか
public	int							node_idx;	// どこの「x_idx_ラベル」のノードにいるのか
public	int							go_up_yard_idx;		// 登るマストの番号（０はオモテ、１はトモ）
public	int							numbered_ticket;	// 指示待ち情報

public void Init()
{
	mast_state = MAST_STATE.NONE;
	mast_idx = -1;
	yard_idx = -1;
	node_idx = -1;
	go_up_yard_idx = -1;
	numbered_ticket = -1;
}

};
