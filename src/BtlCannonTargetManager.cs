/*
 * Keeps a fixed pool of cannon target markers built from one prefab. Load must run first, because
 * it creates the array that Init, Exec and ShowCannonTarget walk; it parents each instance here
 * and stops it, so it starts hidden. ShowCannonTarget reuses the first inactive marker, resets it
 * through Init and shows it.
 */
using UnityEngine;

public class BtlCannonTargetManager : BtlUIComponent {
	BtlCannonTarget[]	m_cannon_target;

	[SerializeField]
	int	m_target_count = 1;

	public void Load()
	{
		string prefab_path = "Assets/Resources/Prefabs/eff_touch_point_a";
		Object ui_pref = ResourceLoader.Load( prefab_path );
		m_cannon_target = new BtlCannonTarget[ m_target_count ];

		for( int i=0; i<m_target_count; i++ ) {
			GameObject inst		= (GameObject)GameObject.Instantiate( ui_pref );
			inst.transform.parent		= this.transform;
			inst.transform.localScale	= Vector3.one;

			m_cannon_target[ i ]		= inst.AddComponent< BtlCannonTarget >();
			m_cannon_target[ i ].Stop();
		}
	}

	public override void Init()
	{
		foreach( BtlCannonTarget target in m_cannon_target ) {
			target.Init();
		}
	}

	public override void Exec()
	{
		foreach( BtlCannonTarget target in m_cannon_target ) {
			target.Exec();
		}
	}

	public void ShowCannonTarget( Vector3 tgt_pos, int pl_idx, int ship_idx )
	{
		BtlCannonTarget tgt = FindBtlCannonTarget();
		if( tgt != null ) {
			tgt.ShowCannonTarget( tgt_pos, pl_idx, ship_idx );
		}
	}

	private BtlCannonTarget FindBtlCannonTarget()
	{
		// Activity is read from the marker's GameObject, so a marker counts as free again once
		// Stop has deactivated it.
		foreach( BtlCannonTarget target in m_cannon_target ) {
			if( !target.IsActive ) {
				target.Init();
				return target;
			}
		}

		// When every marker is active, a debug warning and break are raised and null is returned,
		// so the caller's request is dropped.
		BtlFunc.DEBUG_WARNING( "砲撃ターゲットを登録しすぎです" );
		BtlFunc.DEBUG_BREAK();
		return null;
	}
}
