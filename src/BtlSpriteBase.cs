/*
 * Base for pooled battle sprites: an active GameObject marks a sprite in use, and a display timer
 * stops it. Start treats a timer of zero or less as having no time limit. Otherwise Exec subtracts
 * frame time on each call and calls Stop once the timer runs out, which resets the linked display
 * stock and deactivates the object.
 */
using UnityEngine;

public class BtlSpriteBase : MonoBehaviour {
	protected SpriteDispStock m_sprite_stock; // 表示終了時に通知用

	protected float m_disp_timer;	// 表示時間
	protected bool  m_ignore_timer;	// 時間を無視するか
	protected Vector3 m_pos_offset;

	public virtual void Init(){
		m_disp_timer = 0.0f;
		m_ignore_timer = false;
		m_pos_offset = Vector3.zero;
	}
	public virtual void Start()
	{
		if ( m_disp_timer <= 0.0f ) {
			m_ignore_timer = true;
		}
		SetActive( true );
	}
	
	public virtual void Exec()
	{
		if ( m_ignore_timer ) {
			return;
		}

		// Example: a timer of 0.03 with 0.02 s frames gives 0.01, then -0.01, and Stop runs on the
		// third call.
		if( m_disp_timer > 0.0f ){
			m_disp_timer -= BtlFunc.GetFrameTime();
		}else{
			Stop();
		}
	}
	public virtual void Stop()
	{
		if( m_sprite_stock != null ){
			m_sprite_stock.Init();
			m_sprite_stock = null;
		}

		SetActive( false );
	}
	
	public virtual void Release()
	{
		Destroy( gameObject );
	}	
	
	public bool IsStop(){
		return !gameObject.activeSelf;
	}
	
	public virtual void SetTimer( float timer ){
		m_disp_timer = timer;		
	}
	public virtual void SetPos( Vector3 pos ){
		transform.position = pos + m_pos_offset;
	}
	public virtual void SetPosOffset( Vector3 offset ){
		m_pos_offset = offset;
	}
	public virtual void SetRotation( Quaternion rot ){
		transform.rotation = rot;
	}
	public float GetDispTime() {
		return m_disp_timer;
	}
	public void SetSpriteDispStock( SpriteDispStock stock ){
		m_sprite_stock = stock;
	}
	protected void SetActive( bool isActive ){
		gameObject.SetActive( isActive );
	}
	
	public void LateExec(){
	}
	public void CalcBillboard(){
		transform.rotation = BtlFunc.CalcBillboard();
	}
}
