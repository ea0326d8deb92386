/*
 * Keeps one selection arrow, created under this object by Load from a prefab, scaled by
 * SimDef.SIM_ARROW_SIZE and hidden until a ship is selected.
 */
using UnityEngine;

public class SimArrow : MonoBehaviour
{
	private GameObject m_pos_select_arrow_prefab;
	private GameObject m_pos_select_arrow;

	public void Load()
	{
		LoadPrefab();
		CreatePosArrow();
	}

	private void LoadPrefab()
	{
		m_pos_select_arrow_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow.prefab" ) as GameObject;
	}

	private void CreatePosArrow()
	{
		if( m_pos_select_arrow_prefab != null ) {
			m_pos_select_arrow = SceneManager.Instantiate( m_pos_select_arrow_prefab ) as GameObject;
			m_pos_select_arrow.transform.parent = transform;
			m_pos_select_arrow.transform.localScale *= (float)SimDef.SIM_ARROW_SIZE;
			m_pos_select_arrow.SetActive( false );
		}
	}

	public void OnSelectShip( SimShip ship )
	{
		SetActivePosArrow( true );
		// The arrow is shown first because MovePosArrow only moves it while it is active.
		MovePosArrow( ship );
	}

	public void SetActivePosArrow( bool isActive )
	{
		// Requires Load to have created the arrow from a loaded prefab.
		m_pos_select_arrow.SetActive( isActive );
	}

	public void MovePosArrow( SimShip ship )
	{
		if( m_pos_select_arrow.activeSelf ) {
			m_pos_select_arrow.transform.position = ship.gameObject.transform.position;
		}
	}
}
