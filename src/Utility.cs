/*
 * Static helpers: MD5 digests of UTF-8 text or raw bytes, the digest as lowercase hex, setting one
 * layer on an object and its descendants, and finding a direct child by name.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 汎用関数(MD5、レイヤー設定、子オブジェクト検索)
/// </summary>
public static class Utility
{
	/// <summary>
	/// MD5 値(文字列は UTF-8 で計算)
	/// </summary>
	public static byte[] GetMD5Value(string text)
	{
		return GetMD5Value(Encoding.UTF8.GetBytes(text));
	}

	public static byte[] GetMD5Value(byte[] bytes)
	{
		using (MD5 md5 = MD5.Create()) {
			return md5.ComputeHash(bytes);
		}
	}

	/// <summary>
	/// MD5 値の小文字16進文字列(32文字)
	/// </summary>
	public static string GetMD5String(string text)
	{
		// Each of the 16 digest bytes becomes two hex digits, giving the 32-character lowercase
		// string.
		return Convert.ToHexString(GetMD5Value(text)).ToLowerInvariant();
	}

	/// <summary>
	/// 自身と子孫すべてのレイヤーを設定する。include_inactive が false なら非アクティブな子孫は飛ばす
	/// </summary>
	public static void SetLayerRecursively(GameObject go, int layer, bool include_inactive = true)
	{
		if (go == null) {
			return;
		}
		go.layer = layer;
		foreach (Transform t in go.GetComponentsInChildren<Transform>(include_inactive)) {
			t.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// parent の直下から名前で子を探す。無ければ null
	/// </summary>
	public static GameObject FindGameObject(GameObject parent, string name)
	{
		if (parent == null) {
			return null;
		}
		// Only direct children are checked, and when names repeat the first match in child order
		// wins.
		foreach (Transform child in parent.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}
}
