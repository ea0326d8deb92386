/*
 * Shows build progress gauges over target objects from a fixed pool, one gauge per landmark the
 * user has. Load must run first: it sizes the pool, fills it with hidden half-scale gauges and
 * creates the map from target to gauge. SetBuildGauge hands a free gauge to a target while the
 * time left is above zero and updates it on later calls. When the time reaches zero or below, it
 * hides the gauge and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimBuildProduct : MonoBehaviour
{
	private GameObject m_build_gauge_bar_prefab;
	private SimGauge[] m_build_gauge_bar;
	private Dictionary<GameObject,SimGauge> m_build_gauge_dic;
	/// <summary>
	/// The default 5 is replaced by the landmark count in Load.
	/// </summary>
	private int m_build_max = 5;

	public void Load()
	{
		m_build_max = UserDataManager.Landmarks.Values.Count;
		LoadPrefab();
		CreateGaugeBar();
		m_build_gauge_dic = new Dictionary<GameObject,SimGauge>();
	}

	private void LoadPrefab()
	{
		m_build_gauge_bar_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Sim/uiHPBar02_build" ) as GameObject;
	}

	private void CreateGaugeBar()
	{
		 m_build_gauge_bar = new SimGauge[m_build_max];
		for( int i = 0;i < m_build_max;i++ ) {
			GameObject gauge_bar = SceneManager.Instantiate( m_build_gauge_bar_prefab ) as GameObject;
			m_build_gauge_bar[ i ] = gauge_bar.GetComponent<SimGauge>();
			gauge_bar.transform.parent = transform;
			gauge_bar.transform.localScale *= 0.5f;
			gauge_bar.SetActive( false );
		}
	}

	public void SetBuildGauge( GameObject target_obj,float max,float now )
	{
		if( m_build_gauge_dic.ContainsKey( target_obj ) ) {
			if( now > 0.0f ) {
				ExecBuidGauge( target_obj,max,now );
			}
			else {
				m_build_gauge_dic[ target_obj ].gameObject.SetActive( false );
				m_build_gauge_dic.Remove( target_obj );
			}
		}
		else if( now > 0.0f ){
			// A free gauge is an inactive one; if all are in use, the target gets none and nothing
			// changes.
			foreach( SimGauge gauge in m_build_gauge_bar ) {
				if( !gauge.gameObject.activeSelf ) {
					gauge.gameObject.SetActive( true );
					gauge.gameObject.transform.position = target_obj.transform.position;
					gauge.SetTime( max,now );
					m_build_gauge_dic.Add( target_obj,gauge );
					break;
				}
			}
		}
	}

	private void ExecBuidGauge( GameObject target_obj,float max,float now )
	{
		if( m_build_gauge_dic.ContainsKey( target_obj ) ) {
			SimGauge gauge = m_build_gauge_dic[ target_obj ];
			gauge.gameObject.SetActive( true );
			gauge.gameObject.transform.position = target_obj.transform.position;
			gauge.SetTime( max,now );
		}
	}
}
