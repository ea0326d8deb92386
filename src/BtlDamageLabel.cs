/*
 * Floats a number label over a battle object or a plain GameObject and fades it out. OnDamaged
 * activates the label, sets its text and timer, applies colours and scale from m_damage_data for
 * the label type, and picks an offset from a shared counter. Exec counts the timer down, runs the
 * fade and tween only in the final FADING_TIMER seconds, and deactivates the label at zero. On
 * every call it also moves the label to the owner's position plus the offset, plus a height that
 * eases toward TARGET_SHIFT_Y.
 */
using UnityEngine;
using Drama;

////////////////////////////////////////////////////////////////////////////////
// ダメージラベル
////////////////////////////////////////////////////////////////////////////////
[System.Serializable]
public class DamageLabelData{
	public Color top_col;
	public Color btm_col;
	public float scale;
}

public class BtlDamageLabel : BtlSpriteBase{
	#region member
	const float DISP_TIMER = 0.75F;
	const float FADING_TIMER = 0.3F;
	const float TARGET_SHIFT_Y = 5.0F;

	/// <summary>
	/// Indexed by (int)DAMAGE_LABEL_TYPE, so it needs an entry for every type that OnDamaged
	/// receives.
	/// </summary>
	public DamageLabelData[] m_damage_data;

	private UILabel m_label;
	private BtlObject m_owner;
	private GameObject m_owner_objct;
	private float m_timer;
	private Drama.LinearColor	m_fading = new Drama.LinearColor();
	private Drama.Linear		m_tween = new Drama.Linear();
	private Vector3	m_offset_pos;
	private float	m_pos_y;
	#endregion

	#region private_function
	void Awake()
	{
		m_label = GetComponentInChildren<UILabel>();
		m_timer = 0.0F;
		m_fading.AddItem( m_label );
		this.gameObject.SetActive( false );
	}

	public void SetOwner( BtlObject owner )
	{
		m_owner = owner;
		m_owner_objct = null;
		if( m_owner is ShipObject ){
			m_label.gradientBottom = Color.red;
		}
		m_label.text = string.Empty;
	}

	public void SetObject( GameObject obj )
	{
		m_owner_objct = obj;
		m_label.text = string.Empty;
		m_label.transform.localPosition = Vector3.zero;
		// Labels bound to a plain GameObject are drawn at half the root scale.
		this.transform.localScale = Vector3.one * 0.5f;
	}

	void OnDestroy()
	{
	}
	#endregion

	#region public_function
	////////////////////////////////////////////////////////////////////////////////
	/**
	 * 実行.
	 */
	////////////////////////////////////////////////////////////////////////////////
	public override void Exec()
	{
		if( 0 < m_timer ){
			// With DISP_TIMER at 0.75 the label stays fully opaque for 0.45 s, then fades during
			// the last 0.3 s.
			if( m_timer <= FADING_TIMER ) {
				m_fading.Update();
				m_tween.Update();
			}

			m_timer -= Time.deltaTime;
			// The upper bound is m_timer itself, so only the lower bound of 0 has any effect; this
			// lets the exact == 0 test below fire.
			m_timer = Mathf.Clamp( m_timer, 0.0f, m_timer );
			if( m_timer == 0 ){
				m_label.text = string.Empty;
				this.gameObject.SetActive( false );
			}
		}

		if( m_owner != null ){
			Vector3 pos = m_owner.GetPosition() + m_offset_pos;
			// Closes 40% of the remaining gap on each call, so the height goes 0, 2, 3.2, 3.92
			// toward 5; the rate follows the number of calls, not elapsed time.
			m_pos_y += (TARGET_SHIFT_Y - m_pos_y) * 0.4f;
			pos.y += m_pos_y;
			this.transform.position = pos;
		}
		if( m_owner_objct != null ){
			Vector3 pos = m_owner_objct.transform.position + m_offset_pos;
			m_pos_y += (TARGET_SHIFT_Y - m_pos_y) * 0.4f;
			pos.y += m_pos_y;
			this.transform.position = pos;
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * ダメージを受ける
	 * @param float damage   : ダメージ値
	 */
	////////////////////////////////////////////////////////////////////////////////
	public void OnDamaged( float damage, DAMAGE_LABEL_TYPE label_type, float off_y )
	{
		// The cast truncates toward zero, so a value of 0.9 becomes 0 and the label is not shown.
		int text = (int)damage;

		// 表示しない.
		if( text == 0 ){
			return ;
		}

		this.gameObject.SetActive( true );
		m_label.text = this.GetDamageString( text );
		m_timer = DISP_TIMER;
		m_label.color = Color.white;
		m_fading.from = Color.white;
		m_fading.to = Color.clear;
		m_fading.Start( FADING_TIMER );
		m_tween.Start( FADING_TIMER );

		this.SetDamageData( label_type );
		this.CalcBillboard();
		int idx = 0;
		// In test mode idx stays 0, so every label gets the same offset.
		if(!TestDefine.TEST_MODE) {
			idx = BtlMain.GetBtlMain().m_sprite_manager.m_bdlm.IncreaseDmgLblCnt();
		}
		// The counter staggers successive labels; for example idx 4 gives y = off_y and x = 0, and
		// idx 5 gives y = 1 + off_y and x = 1.
		float dlt_y = (idx % 2) + off_y;
		float dlt_x = (idx % 3) - 1.0f;
		m_offset_pos.x = dlt_x;
		m_offset_pos.y = dlt_y;
		m_offset_pos.z = 0.0f;
		m_pos_y = 0.0f;
	}

	private string GetDamageString( int damage_i )
	{
		// Negative values are shown as their magnitude.
		if( damage_i < 0 ){
			// マイナスはラベルに付属される「-」で表示する
			damage_i *= (-1);
		}
		return damage_i.ToString();
	}

	private void SetDamageData( DAMAGE_LABEL_TYPE label_type )
	{
		m_label.gradientTop		= m_damage_data[ (int)label_type ].top_col;
		m_label.gradientBottom	= m_damage_data[ (int)label_type ].btm_col;
		m_label.gameObject.transform.localScale = Vector3.one * m_damage_data[ (int)label_type ].scale;
	}
	#endregion
}
