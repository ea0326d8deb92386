/*
 * Keeps three pools of attack-range markers (circle, straight and graded straight) and shows at
 * most one of each kind at a time. Each Show method takes an object from its pool only when no
 * marker of that kind is cached, reuses the cached one otherwise, and registers a child Animation
 * with the battle skill manager. Each Hide method releases its pool index and clears the cache, so
 * the next Show fetches again. LoadPoolObject builds the pool table that these indices refer to.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillAttackRangePool : ObjectPoolBase<SkillAttackRangePool> 
{
	// シリアライズ変数.
 	[SerializeField] private GameObject m_skill_circle_prefab;			// 範囲攻撃エフェクトのPrefabオブジェクト.
	[SerializeField] private int m_skill_circle_max;					// 範囲攻撃エフェクトのPrefabオブジェクトの総数.
   	
	[SerializeField] private GameObject m_skill_straight_prefab;		// 直線攻撃エフェクトのPrefabオブジェクト.
	[SerializeField] private int m_skill_straight_max;					// 直線攻撃エフェクトのPrefabオブジェクトの総数.
	
	[SerializeField] private GameObject m_skill_straight_grad_prefab;	// 直線攻撃エフェクトのPrefabオブジェクト.
	[SerializeField] private int m_skill_straight_grad_max;				// 直線攻撃エフェクトのPrefabオブジェクトの総数.
	
	// メンバ変数.
	private static SkillAttackRangeCircle s_skill_circle = null;		// 発動した攻撃範囲可視化スクリプト、一度に表示できることは一つのみ.
	private static SkillAttackRangeStraight s_skill_straight = null;
	private static SkillAttackRangeStraight s_skill_straight_grad = null;
	
	
	/// <summary>
	/// プーリング情報を初期化.
	/// </summary>
	public override void LoadPoolObject()
	{
		List<PoolData> pool_data = new List<PoolData>();
      
		// 攻撃範囲プールセットアップ.
		PoolData skill_circle = new PoolData();
		skill_circle.prefab = m_skill_circle_prefab;
		skill_circle.max_count = m_skill_circle_max;
		skill_circle.prepare_count = 0;

		PoolData skill_straight = new PoolData();
		skill_straight.prefab = m_skill_straight_prefab;
		skill_straight.max_count = m_skill_straight_max;
		skill_straight.prepare_count = 0;
		
		PoolData skill_straight_grad = new PoolData();
		skill_straight_grad.prefab = m_skill_straight_grad_prefab;
		skill_straight_grad.max_count = m_skill_straight_grad_max;
		skill_straight_grad.prepare_count = 0;

		// The add order fixes the pool indices used below (0 circle, 1 straight, 2 graded
		// straight), so reordering these lines changes what every GetPooledObject and Relase call
		// refers to.
		pool_data.Add( skill_circle );
		pool_data.Add( skill_straight );
		pool_data.Add( skill_straight_grad );
		// m_pool_data holds the three entries by the time the base LoadPoolObject runs.
		m_pool_data = pool_data.ToArray();

		base.LoadPoolObject();
	}

	/// <summary>
	/// 作成処理.
	/// </summary>
	public static void Load()
	{
		// Does nothing when no pool instance exists.
		if( SkillAttackRangePool.Instance ){
			SkillAttackRangePool.Instance.LoadPoolObject();
		}
	}

	/// <summary>
	/// 攻撃範囲可視化円を作成.
	/// </summary>
	public static void ShowSkillAttackRangeCircle( Vector3 pos, float rot_y, float outer_range, float inner_range, bool turn )
	{
		if (SkillAttackRangePool.Instance != null) {

			// A second call while a circle is cached only moves and reshapes the same marker.
			if( s_skill_circle == null ){
				GameObject o = SkillAttackRangePool.Instance.GetPooledObject( 0 );
				if( o ){
					s_skill_circle = o.GetComponentInChildren<SkillAttackRangeCircle>();
				}
			}
			if( s_skill_circle != null ){
				s_skill_circle.Show( pos, rot_y, outer_range, turn );

				// The Animation is searched from the marker component's object downward, so one on
				// a parent of that object is not registered.
				Animation anime = s_skill_circle.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(anime);
			}
		}
	}

	/// <summary>
	/// 攻撃範囲可視化円を消す.
	/// </summary>
	public static void HideSkillAttackRangeCircle()
	{
		if (SkillAttackRangePool.Instance != null) {
			SkillAttackRangePool.Instance.Relase(0);
			// Clearing the cache after release makes the next Show take a pooled object again
			// rather than reuse the released one.
			s_skill_circle = null;
		}
	}
	
	/// <summary>
	/// 攻撃範囲可視化円を全て非表示.
	/// </summary>
	public static void HideSkillAttackRangeCircleAll()
	{
		if (SkillAttackRangePool.Instance != null) {
			// Releases everything in all three pools, so all three caches are cleared together.
			SkillAttackRangePool.Instance.RelaseAll();
			s_skill_circle = null;
			s_skill_straight = null;
			s_skill_straight_grad = null;
		}
	}

	/// <summary>
	/// 攻撃範囲可視化直線を作成.
	/// </summary>
	public static void ShowSkillAttackRangeStraight( Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn )
	{
		if (SkillAttackRangePool.Instance != null) {

			// Same lookup as the circle, but on pool index 1.
			if( s_skill_straight == null ){
				GameObject o = SkillAttackRangePool.Instance.GetPooledObject( 1 );
				if( o ){
					s_skill_straight = o.GetComponentInChildren<SkillAttackRangeStraight>();
				}
			}
			if( s_skill_straight != null ){
				s_skill_straight.Show( pos, rot_x, rot_y, scale_z, turn );

				Animation anime = s_skill_straight.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(anime);
			}
		}
	}

	/// <summary>
	/// 攻撃範囲可視化直線を消す.
	/// </summary>
	public static void HideSkillAttackRangeStraight()
	{
		if (SkillAttackRangePool.Instance != null) {
			SkillAttackRangePool.Instance.Relase(1);
			s_skill_straight = null;
		}
	}

	/// <summary>
	/// 攻撃範囲可視化直線を作成( グラデーションあり )
	/// </summary>
	public static void ShowSkillAttackRangeStraightGrad( Vector3 pos, float rot_x, float rot_y, float scale_z, bool turn )
	{
		if (SkillAttackRangePool.Instance != null) {
			
			if( s_skill_straight_grad == null ){
				// The graded line uses the same SkillAttackRangeStraight script as the plain one
				// and differs only in its pool index and prefab.
				GameObject o = SkillAttackRangePool.Instance.GetPooledObject( 2 );
				if( o ){
					s_skill_straight_grad = o.GetComponentInChildren<SkillAttackRangeStraight>();
				}
			}
			if( s_skill_straight_grad != null ){
				s_skill_straight_grad.Show( pos, rot_x, rot_y, scale_z, turn );
				
				Animation anime = s_skill_straight_grad.gameObject.GetComponentInChildren<Animation>();
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation(anime);
			}
		}
	}
	
	/// <summary>
	/// 攻撃範囲可視化直線を消す( グラデーションあり )
	/// </summary>
	public static void HideSkillAttackRangeStraightGrad()
	{
		if (SkillAttackRangePool.Instance != null) {
			SkillAttackRangePool.Instance.Relase(2);
			s_skill_straight_grad = null;
		}
	}
}
