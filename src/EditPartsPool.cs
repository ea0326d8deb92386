/*
 * Pools editor part objects by EditPartsType and offers static wrappers over the shared instance.
 * Releasing deactivates each pooled object, parents it back under the pool and moves it to the
 * origin, for one type or for all types.
 */
using System.Collections.Generic;
using UnityEngine;

public class EditPartsPool : ObjectPoolBase<EditPartsPool>
{
	// ----------------------------------------
	// public method
	// ----------------------------------------
	public override void RelaseAll()
	{
		foreach (List<GameObject> recoreds in pool_obj.Values)
		{
			foreach (var record in recoreds)
			{
				record.SetActive( false );
				record.transform.parent = base.transform;
				record.transform.position = Vector3.zero;
			}
		}
	}
	
	public override void Relase( int index )
	{
		foreach (var record in pool_obj[index])
		{
			record.SetActive( false );
			record.transform.parent = base.transform;
			record.transform.position = Vector3.zero;
		}
	}
	
	// 開始読み込み呼び出し
	public static void Load()
	{
		// Unlike the other static calls, this one does nothing when no pool instance exists.
		if( Instance ) { Instance.LoadPoolObject(); }
	}
	// 取得
	public static GameObject GetParts( EditPartsType type )
	{
		return Instance.GetPooledObject( (int)type );
	}
	// 解放
	public static void Relase( EditPartsType type )
	{
		Instance.Relase( (int)type );
	}
	
	public static void Relase()
	{
		Instance.RelaseAll();
	}
}
