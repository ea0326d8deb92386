/*
 * Holds a pool of skill cursor objects made from one prefab and parented under this object, all
 * inactive after Load. Load reads the static SKILL_CURSOR_MAX to size the pool, so it must be set
 * before Load, and Load must run before Init, Exec or LateExec, which walk the array it creates.
 * The focus calls switch the active cursors between one enlarged in-use cursor and all cursors in
 * use at normal scale.
 */
using UnityEngine;

public class BtlSkillCursorManager : MonoBehaviour{
	private BtlSkillCursor[] m_skill_cursor;
	public GameObject m_skill_cursor_prefab;
	
	public static int SKILL_CURSOR_MAX = 0;

	public void Load()
	{
		m_skill_cursor = new BtlSkillCursor[BtlSkillCursorManager.SKILL_CURSOR_MAX];

		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			GameObject obj = GameObject.Instantiate( m_skill_cursor_prefab ) as GameObject;
			m_skill_cursor[i] = obj.GetComponent<BtlSkillCursor>();
			m_skill_cursor[i].m_sprite = obj.GetComponentInChildren<UISprite>();
			// The prefab scale is kept and written back after reparenting, so the cursor keeps its
			// prefab scale relative to this object.
			m_skill_cursor[i].m_base_scale = m_skill_cursor[i].transform.localScale;
			m_skill_cursor[i].transform.parent = this.transform;
			m_skill_cursor[i].transform.localScale = m_skill_cursor[i].m_base_scale;
			m_skill_cursor[i].gameObject.SetActive( false );
		}
	}

	public void Init()
	{
		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			m_skill_cursor[i].Init();
		}
	}

	public void Exec()
	{
		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			if ( m_skill_cursor[i].gameObject.activeSelf ){
				m_skill_cursor[i].Exec();
			}
		}
	}

	public void LateExec()
	{
		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			if ( m_skill_cursor[i].gameObject.activeSelf ){
				m_skill_cursor[i].LateExec();
			}
		}
	}

	public int SetSkillCursor( CharaHero chara )
	{
		return( -1 );
	}

	public void ResetSkillCursor( int idx )
	{
		// -1 means no cursor; any other idx must be a valid pool index.
		if ( idx == (-1) ) {
			return;
		}

		if ( m_skill_cursor[idx].gameObject.activeSelf ) {
			m_skill_cursor[idx].Reset();
		}
	}

	public void SetSkillCursorForcus( int idx )
	{
		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			if ( !m_skill_cursor[i].gameObject.activeSelf ) {
				continue;
			}
			if ( idx == i ){
				m_skill_cursor[i].SetUse( true );
				// The other cursors are not rescaled here; ResetSkillCursorForcus brings every
				// active one back to scale 1.
				m_skill_cursor[i].SetScale( 2.0f );
			} else {
				m_skill_cursor[i].SetUse( false );
			}
		}
	}

	public void ResetSkillCursorForcus()
	{
		for ( int i=0; i<m_skill_cursor.Length; ++i ) {
			if ( !m_skill_cursor[i].gameObject.activeSelf ) {
				continue;
			}
			m_skill_cursor[i].SetScale( 1.0f );
			m_skill_cursor[i].SetUse( true );
		}
	}
}
