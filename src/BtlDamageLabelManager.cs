/*
 * Pools damage and count labels for the battle. Init instantiates LAVEL_MAX labels from
 * m_label_prefab under this transform, and each call adds another full set. Update and LateUpdate
 * drive only the labels whose GameObject is active. OnDamaged and OnCount claim a free label, bind
 * it to a BtlObject or a GameObject, and start it. IncreaseDmgLblCnt supplies the running count
 * that each label uses to pick its offset.
 */
using UnityEngine;

public class BtlDamageLabelManager : MonoBehaviour{
	#region memvber
	public GameObject m_label_prefab;
	private BetterList<BtlDamageLabel> m_labels = new BetterList<BtlDamageLabel>();
	/// <summary>
	/// Public and static, so a change made before Init affects how many labels every manager
	/// creates.
	/// </summary>
	public static int LAVEL_MAX = 20;
	private int m_dmg_lbl_cnt;
	#endregion

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * 読込
	 */
	////////////////////////////////////////////////////////////////////////////////
	public void Load()
	{
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * 初期化
	 */
	////////////////////////////////////////////////////////////////////////////////
	public void Init()
	{
		// Resetting the counter here means the first label after Init gets index 1.
		m_dmg_lbl_cnt = 0;
		// リストを作成
		for( int i = 0; i < LAVEL_MAX; i++ ){
			this.CreateDamageLabel();
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * ラベルを作成
	 */
	////////////////////////////////////////////////////////////////////////////////
	private void CreateDamageLabel()
	{
		GameObject obj			= (GameObject)GameObject.Instantiate( this.m_label_prefab );
		// The scale is saved before parenting and written back afterwards, because setting parent
		// keeps the world scale and would otherwise change localScale.
		Vector3 scl				= obj.transform.localScale;
		obj.transform.parent	= this.transform;
		obj.transform.localScale= scl;
		BtlDamageLabel label	= obj.GetComponent<BtlDamageLabel>();
		m_labels.Add( label );
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * ラベルを探す.
	 */
	////////////////////////////////////////////////////////////////////////////////
	private int FindLavel()
	{
		int idx = -1;
		// The loop does not stop at a match, so it returns the last inactive index, or -1 when
		// every label is in use.
		for( int i = 0; i < m_labels.size; i++ ){
			if( !m_labels[ i ].gameObject.activeSelf ){
				idx = i;
			}
		}

		return idx;
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * 更新
	 */
	////////////////////////////////////////////////////////////////////////////////
	private void Update()
	{
		for( int i = 0; i < m_labels.size; i++ ){
			if( m_labels[ i ].gameObject.activeSelf ){
				m_labels[ i ].Exec();
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * 遅延更新
	 */
	////////////////////////////////////////////////////////////////////////////////
	private void LateUpdate()
	{
		for( int i = 0; i < m_labels.size; i++ ){
			if( m_labels[ i ].gameObject.activeSelf ){
				// LateExec comes from BtlSpriteBase, since BtlDamageLabel does not declare it.
				m_labels[ i ].LateExec();
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	/**
	 * ダメージラベルを表示する.
	 */
	////////////////////////////////////////////////////////////////////////////////
	public void OnDamaged( BtlObject btl_obj, float damage, DAMAGE_LABEL_TYPE label_type, float off_y )
	{
		int idx = this.FindLavel();
		// When no label is free, the damage is not displayed.
		if( idx != -1 ){
			// 取得したダメージラベル.
			BtlDamageLabel label = m_labels[ idx ];
			label.SetOwner( btl_obj );
			label.OnDamaged( damage, label_type, off_y );
		}
	}

	public void OnCount( GameObject obj, float value, DAMAGE_LABEL_TYPE label_type, float off_y )
	{
		int idx = this.FindLavel();
		if( idx != -1 ){
			// 取得したダメージラベル.
			BtlDamageLabel label = m_labels[ idx ];
			label.SetObject( obj );
			label.OnDamaged( value, label_type, off_y );
		}
	}

	// オブジェの移動速度で、使う数が変わるのを防ぐ
	public int IncreaseDmgLblCnt()
	{
		// Pre-increment, so the values returned are 1, 2, 3 and so on until Init resets the
		// counter.
		return ++m_dmg_lbl_cnt;
	}
}
