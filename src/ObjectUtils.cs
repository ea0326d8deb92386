using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Helpers that create objects and attach them under a parent while keeping their local transform
/// values.
/// </summary>
public static class ObjectUtils
{
	/**
	 * @brief   gameobjectの生成
	 * @param 	parent	親のtransform
	 * @param 	name	オブジェクト名
	 * @return	生成したオブジェクト
	 */
	public static GameObject Instantiate(Transform parent, string name = null)
	{
		// A new empty object goes straight through SetChild, so a null parent fails there.
		GameObject obj = new GameObject ();
		SetChild (obj, parent, name);
		return obj;
	}
	
	/**
	 * @brief   リソースを読み込んでprefabを生成
	 * @param 	path	リソースのpath	
	 * @param 	parent	親のtransform
	 * @param 	name	オブジェクト名
	 * @return	生成したオブジェクト
	 */
	public static T Instantiate<T>(string path, Transform parent, string name = null)
		where T : Component
	{
		GameObject prefab = ResourceLoader.Load (path) as GameObject;
		// Throws if the resource at the path is not a GameObject, because prefab is then null.
		return Instantiate (prefab.GetComponent<T> (), parent, name);
	}

	/**
	 * @brief   prefabからの生成
	 * @param 	prefab	生成するprefab
	 * @param 	parent	親のtransform
	 * @param 	name	オブジェクト名
	 * @return	生成したオブジェクト
	 */
	public static T Instantiate<T>(T prefab, Transform parent, string name = null)
		where T : Component
	{
		// A null prefab gives back null instead of throwing, and no parent is set.
		T obj = (prefab != null)
			? UnityEngine.Object.Instantiate (prefab) as T
				: default(T);
		if (obj != null) {
			SetChild(obj.gameObject, parent, name);
		}
		return (obj);
	}

	/**
	 * @brief   親子関係の設定
	 * @param 	go	親子関係をつけるgameobject
	 * @param	parent	親のtransform
	 * @param 	name	オブジェクト名
	 */
	public static void SetChild(GameObject go, Transform parent, string name = null)
	{
		Transform t = go.transform;
		// The local position and scale are read before reparenting and written back afterwards, so
		// the child keeps its authored offsets under the new parent.
		Vector3 pos = t.localPosition;
		Vector3 scale = t.localScale;
		t.parent = parent;
		t.localPosition = pos;
		t.localScale = scale;
		// A null or empty name leaves the object's current name as it is.
		if (string.IsNullOrEmpty (name) == false) {
			go.name = name;
		}
		// Moves the object and its children onto the parent's layer, so a camera that culls by
		// layer handles them as it handles the parent.
		NGUITools.SetLayer (go, parent.gameObject.layer);
	}

	/**
	* @brief    2つのディクショナリの値が等しいかを判断する
	* <param name="a">ディクショナリ</param>
	* <param name="b">ディクショナリ</param>
	* <returns>bool値</returns>
	*/
	public static bool IsEqualDictionary<TKey, TValue>(Dictionary<TKey,TValue> a, Dictionary<TKey,TValue> b)
	{
		// When both references are the same, including both null, the result is true without
		// comparing entries.
		if (a != b) {
			if (a == null || b == null)
				return false;

			// 個数が違う
			if (a.Count != b.Count)
				return false;

			// 値を比較する為の関数
			System.Func<TKey,bool> check_dict =
				(key)=>{
					TValue v;
					if (a.TryGetValue (key, out v) == false)
						return false;

					// ValueがClassのDictionaryの場合、こちらはnullチェックが必要
					if (object.Equals(v, b[key]) == false)
						return false;

					return true;
				};

			// チェック
			foreach(var kv in b)
			{
				if(check_dict(kv.Key) == false)
					return false;
			}
		}
		return (true);
	}
}
