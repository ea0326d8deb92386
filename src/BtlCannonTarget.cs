/*
 * Shows a marker on the UI layer over a cannon target point, either a fixed world point or a point
 * held relative to a ship so the marker follows that ship as it moves and turns. ShowCannonTarget
 * stores the point, places the marker at once, activates it and starts its animation. Exec then
 * repositions it on every call while the animation plays and hides it once the animation ends.
 * Each placement projects the world point through the battle camera to the screen, then back
 * through the UI camera cached in Awake.
 */
using UnityEngine;

public class BtlCannonTarget : MonoBehaviour {
	// メンバ宣言.
	int		m_pl_idx;
	int		m_ship_idx;
	Vector3	m_tgt_pos;
	float	m_tmp_rot_y;
	Camera	m_ui_camera;

	bool	m_on_ship;

	private void Awake()
	{
		m_ui_camera = UICamera.mainCamera;
	}

	public bool IsActive
	{
		get { return this.gameObject.activeSelf; }
	}
	public void Init()
	{
		m_pl_idx		= -1;
		m_ship_idx		= -1;
		m_tmp_rot_y		= 0.0f;
		m_tgt_pos		= Vector3.zero;
		m_on_ship		= false;
	}

	public void Exec()
	{
		if(this.animation.isPlaying) {
			this.UpdatePostion();
		}else{
			this.Stop();
		}
	}

	public void ShowCannonTarget( Vector3 tgt_pos, int pl_idx, int ship_idx )
	{
		m_pl_idx	= pl_idx;
		m_ship_idx	= ship_idx;

		// A negative player index means tgt_pos is a plain world point, so m_on_ship stays false.
		if( m_pl_idx >= 0 ) {
			m_on_ship	= true;
			Ship ship	= BtlMain.GetBtlMain().GetBtlPlayer( m_pl_idx ).m_ship[ m_ship_idx ];
			m_tmp_rot_y = ship.GetShipRotY();
			// Stores the horizontal offset from the target to the ship and the ship's heading at
			// this moment, while y is kept as the target's own height.
			m_tgt_pos	= ship.GetShipPosition() - tgt_pos;
			m_tgt_pos.y	= tgt_pos.y;
		}else{
			m_tgt_pos = tgt_pos;
		}

		this.UpdatePostion();
		this.SetActice( true );
		this.animation.Play();
	}

	public void Stop()
	{
		this.SetActice( false );
		this.animation.Stop();
	}

	public void SetActice( bool is_active )
	{
		this.gameObject.SetActive( is_active );
	}

	private void UpdatePostion()
	{
		Vector3 sc_pos;
		if( m_on_ship ) {
			Ship ship	= BtlMain.GetBtlMain().m_player[ m_pl_idx ].m_ship[ m_ship_idx ];
			float ship_ry = ship.GetShipRotY();
			sc_pos		= ship.GetShipPosition();

			// The heading change since show time, converted to radians, is given with the stored
			// x/z offset to BtlFunc.AffineTransformation, and the shift it returns is subtracted
			// from the ship's current position.
			float dir_sa	= BtlFunc.DEGtoRAD( m_tmp_rot_y - ship_ry );

			float shift_x	= 0.0f;
			float shift_y	= 0.0f;
			BtlFunc.AffineTransformation( ref shift_x, ref shift_y, m_tgt_pos.x, m_tgt_pos.z, dir_sa );
			sc_pos.x -= shift_x;
			sc_pos.z -= shift_y;
			sc_pos.y = m_tgt_pos.y;
		}else{
			sc_pos		= m_tgt_pos;
		}

		Camera main_camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		Vector3 pos_sc	= main_camera.WorldToScreenPoint( sc_pos );
	    pos_sc = m_ui_camera.ScreenToWorldPoint( pos_sc );
		// Z is zeroed so the marker lies on the UI plane whatever depth the conversion returned.
		pos_sc.z = 0.0f;

		this.transform.position	= pos_sc;

		Vector3 cam_rot = Vector3.zero;
		// Only the battle camera's pitch is copied, so the marker tilts with the camera and has no
		// yaw or roll.
		cam_rot.x		= main_camera.transform.rotation.eulerAngles.x;
		this.transform.eulerAngles = cam_rot;
	}
}
