using UnityEngine;

/// <summary>
/// スキルカーソル
/// </summary>
public class BtlSkillCursor : BtlSpriteBase
{
	/// <summary>
	/// 座標
	/// </summary>
	private Vector3 m_pos;
	/// <summary>
	/// カウンター
	/// </summary>
	private float m_counter;

	public Vector3 m_base_scale;
	public UISprite m_sprite;
	public CharaHero m_owner;
	public BoxCollider m_collider;
	public float m_offset_y = 0.0f;
	public float m_offset_x = 0.0f;

	public override void Init()
	{
		base.Init();
		m_owner = null;
	}

	public override void Exec()
	{
		// m_counter is accumulated, but Exec does not read it.
		m_counter += BtlFunc.GetFrameTime( false );
		// m_owner is not null-checked, so Exec must only run between Set and Reset/Init.
		m_pos = m_owner.transform.position;
		// The cursor floats at the owner's HP bar height plus an offset.
		m_pos.y += m_offset_y + m_owner.m_cl_unit_type_data.hp_pos_y;
		m_pos.x += m_offset_x;
		transform.position = m_pos;
	}

	/// <summary>
	///	セットアップ
	/// </summary>
	/// <param name="chara"></param>
	public void Set( CharaHero chara )
	{
		m_owner = chara;
		// The billboard is recalculated once here when the owner is assigned, not every frame.
		CalcBillboard();
	}

	/// <summary>
	/// 解除
	/// </summary>
	public void Reset()
	{
		m_owner= null;
	}

	/// <summary>
	/// サイズセット
	/// </summary>
	/// <param name="rate"></param>
	public void SetScale( float rate )
	{
		transform.localScale = m_base_scale * rate;
	}

	/// <summary>
	/// 当たり判定を使うかどうか
	/// </summary>
	public void SetUse( bool flag )
	{
		m_collider.enabled = flag;
	}
}
