public enum BTL_NODE_TYPE
{
	GLOBAL = 0,				//グローバル座標からエフェクトを出す
	POS,					//現在の座標にエフェクト座標を足してエフェクトを出す　回転なし
	/// <summary>
	/// MATRIX modes include rotation, while POS modes add only the offset to the position.
	/// </summary>
	MATRIX,					//現在の行列にエフェクト座標を足してエフェクトを出す
	POS_SET,				//ノードの座標にエフェクト座標を足してエフェクトを出す
	MATRIX_SET,				//ノードの行列にエフェクト座標を足してエフェクトを出す

	POS_ROT,				//現在の座標＋回転にエフェクト座標を足してエフェクトを出す
	POS_SET_ROT,			//ノードの座標＋回転にエフェクト座標を足してエフェクトを出す
	POS_NO_ROT,				//現在の座標にエフェクト座標を足してエフェクトを出す　回転なし
	POS_NO_ROT_SET,			//ノードの座標にエフェクト座標を足してエフェクトを出す　回転なし
}
