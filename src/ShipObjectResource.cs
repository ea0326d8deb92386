/*
 * Resource held by a ship object. Damage shrinks the remaining amount in step with the object's HP
 * ratio, credits the drop to the game's gathered resource count under m_pl_idx, and moves an
 * amount marker node to match. SetBeginingAmount must be called before any damage, since each drop
 * is measured against the starting amount.
 */
using UnityEngine;

public class ShipObjectResource : ShipObjectComponent {
	ShipObjectResourceData res_data;

	private int	amountBegining;
	private int	amountCrnt;

	private Transform		m_amount_node;
	private float			m_amount_max;

	/// <summary>
	/// 戦闘開始へ一回呼ばれます。リソース読み込みなどをしてください。
	/// </summary>
	public override void Load()
	{
		base.Load();

		res_data = DataTableManager.GetData<ShipObjectResourceData>((int)m_ship_obj_data.resource_id);

		// A missing data row is only logged; Load still goes on to find the marker node.
		if (null == res_data) {
			string	error = string.Format(
				"Resource data is null.\nSHIP_OBJECT_ID:{0}, SHIP_OBJ_RES_ID:{1}", m_ship_obj.m_ship_obj_id, m_ship_obj_data.resource_id);
			Debug.LogError(error);
		}

		foreach (var child in GetComponentsInChildren<Transform>(true)) {
			// The first transform whose name contains amount, the object itself included, becomes
			// the marker, and its starting local y is taken as the full height.
			if (child.name.IndexOf("amount") > -1) {
				m_amount_node	= child;
				m_amount_max	= m_amount_node.transform.localPosition.y;
				break;
			}
		}
	}

	public RESOURCE_TYPE GetResourceType()
	{
		return res_data.res_type;
	}

	public void SetBeginingAmount(int value)
	{
		amountBegining	= value;
		amountCrnt		= amountBegining;
	}

	/// <summary>
	/// 戦闘開始後ゲームが一回だけ呼ぶ関数。初期化。
	/// </summary>
	/// <param name="ship_idx"></param>
	public override void Init(int ship_idx)
	{
		base.Init(ship_idx);
	}

	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type,
		AttackData attack_data, AttackHitData hit_data, AttackParam attack_param,
		float huki_rot_y)
	{
		// Healing hits change nothing here.
		if (hit_data.damage_type == DAMAGE_TYPE.KAIHUKU) {
			return;
		}

		base.Damage(atk_object, atk_type, attack_data, hit_data, attack_param, huki_rot_y);

		float ratio				= m_ship_obj.GetHP() / m_ship_obj.GetMaxHP();
		// Rounded up, so any HP left keeps at least part of a unit. Beginning 10 with ratio 0.35
		// gives 4, and from a current 10 the difference of 6 is credited.
		int endCrnt				= (int)Mathf.Ceil(ratio * amountBegining);

		int moveToGetRes		= amountCrnt - endCrnt;
		BtlMain.GetBtlMain().m_game_param.ChangeGotResourceAmount(m_pl_idx, res_data.res_type, moveToGetRes);

		amountCrnt				= endCrnt;

		ChangeAmountNode(ratio);
	}

	public void GetBeginingAmount(out RESOURCE_TYPE type, out int value)
	{
		type	= res_data.res_type;
		value	= amountBegining;
	}
	public void GetCurrentAmount(out RESOURCE_TYPE type, out int value)
	{
		type	= res_data.res_type;
		value	= amountCrnt;
	}

	void ChangeAmountNode(float ratio)
	{
		if (m_amount_node) {
			// Rounds to one decimal before scaling, e.g. ratio 0.46 becomes 0.5 and places the
			// marker at half its full height.
			ratio			= Round(ratio,-1);
			var	pos			= m_amount_node.transform.localPosition;
			pos.y			= m_amount_max * ratio;
			m_amount_node.transform.localPosition = pos;
		}
	}

	static float Round(float value, int digit = -1) 
	{
		float	position = value * Mathf.Pow(10, -digit);
		float	result	 = Mathf.Round(position);
		float	ret		 = Mathf.Pow(10, digit) * result;
		return ret;
	}
}
