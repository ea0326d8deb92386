/*
 * Keeps a flat shadow sprite under its owning character each frame. LateExec takes the owner's
 * position, replaces its height with either a ship-based height or the ocean height from BtlMain,
 * and lifts the result by fromGroundUpOffset. IsBoardingShip and SetPosYShadowShip are virtual so
 * a subclass can choose which ship cell lies under the character and how high on it the shadow
 * sits.
 */
using UnityEngine;


// 影

public class CharaShadow : MonoBehaviour
{
	CharaBase		owner;
	PackedSprite	shadow;

	public float fromGroundUpOffset = 0.4f;
	public float	rayOriginUpOffset = 1f;

	public CharaBase Owner
	{
		get { return owner; }
	}

	void Awake()
	{
		// The sprite is looked up once here; SetSize does nothing when the object has no
		// PackedSprite.
		shadow = this.GetComponent<PackedSprite>();
	}

	public void SetOwner(CharaBase owner)
	{
		this.owner = owner;
		// A null owner hides the shadow object; any other owner shows it.
		if (owner != null)
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public void SetSize(int size)
	{
		if (this.shadow != null)
		{
			float width = shadow.width;
			// Scales uniformly so the sprite's width becomes size; for example, size 64 on a
			// 32-wide sprite gives a scale of 2.
			float scale = size / width;
			this.shadow.transform.localScale = Vector3.one * scale;
		}
	}

	public void LateExec()
	{
		if (owner != null)
		{
			// Only Y is recomputed; X and Z follow the owner's node, so the shadow stays directly
			// under it.
			var pos = owner.GetNodePos(BTL_NODE.VECTOR);
			pos.y = CalcShadowPosY(pos);
			this.transform.position = pos + Vector3.up * fromGroundUpOffset;
		}
	}

	// 通常固定の影は、猫が乗っている海と船の上にはすべてOKなので、共通の処理を継承する
	public virtual bool IsBoardingShip( out Ship ship, out int cell_idx, Vector3 my_pos)
	{
		// Requires the owner's ship indices and current cell to be set; my_pos is not used in this
		// version.
		if ( owner.m_ship_pl_idx != -1 && owner.m_ship_idx != -1 && owner.m_move_controller.m_now_cell_idx != -1)
		{
			ship		= owner.GetBtlPlayer( owner.m_ship_pl_idx).m_ship[owner.m_ship_idx];
			cell_idx	= owner.m_move_controller.m_now_cell_idx;
			return true;
		}
		ship		= null;
		cell_idx	= -1;
		return false;
	}

	private float CalcShadowPosY( Vector3 my_pos)
	{
		float	target_y = 0f;

		// 船に乗っているかどうか確認
		Ship	ship;
		int		cell_idx;
		if ( IsBoardingShip( out ship, out cell_idx, my_pos) )
		{
			// 船に乗っていたら、船のセルから影のY座標を求める
			target_y = SetPosYShadowShip( ship, cell_idx, owner.m_move_controller.m_air, my_pos);
		}
		else
		{
			// 船に乗っていなかったら、海から影のY座標を求める
			target_y = SetPosYShadowOcean();
		}

		return target_y;
	}

	// セルからのY座標
	public virtual float SetPosYShadowShip( Ship ship, int cell_idx, bool air, Vector3 my_pos)
	{
		float		move_target_y = 0f;

		// 目標地点の船の高さ
		if ( air ){
			// In the air, the shadow drops to the cell centre height. When moving on the deck, the
			// character's own Y is used, with any further tuning left to the sprite settings.
			move_target_y = ship.Grid.GetCellCenter( cell_idx).y;
		}
		else {
			// 密着移動をしている時は、X,Zは目標地点ですが、Yは自分の座標を使用する
			// 陸海空すべて船のセルの単位のYを求めてしまっているので
			// 影のY座標はスプライトの設定で調整をして使用すること
			move_target_y = my_pos.y;
		}

		return move_target_y;
	}

	// 海からのY座標
	private float SetPosYShadowOcean()
	{
		return BtlMain.GetBtlMain().GetOceanHeight();
	}

}
