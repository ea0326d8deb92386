/*
 * Abstract base for tap hit areas: subclasses build the collider from a center and optional
 * radius, toggle it and assign the owning ship; the index, owner and bounds properties are
 * settable only by subclasses.
 */
using UnityEngine;

//タップコリジョンの抽象クラス
public abstract class TapCollider : MonoBehaviour
{
	//ベースのコリジョンプロパティ
	public  abstract Collider BaseCollider { get; }
	
	//プレイヤーID
	public  int PlIndex			{ get; protected set; }

	//隻ID
	public  int ShipIndex		{ get; protected set; }
	
	//隻
	public  Ship Owner			{ get; protected set; }
	
	//座標・大きさ
	public  Bounds Bounds		{ get; protected set; }
	
	public abstract void SetColliderEnabled(bool is_enabled);

	public abstract void SetOwner(Ship owner);

	//子クラスのコリジョンを作成するメソッド
	public abstract void CreateCollider(Vector3 center, float radius = 0f);

}
