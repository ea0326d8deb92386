/*
 * Shows a carried-object icon. SetTexture starts an asset bundle load by path or by object id and
 * level, and Update steps the loader and shows the texture when it is done. SetTextureThin draws
 * it semi-transparent, and unloading happens only through an explicit Unload call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船搭載物アイコン
/// </summary>
public class SimShipObjectIcon : MonoBehaviour
{
	[SerializeField] private	UITexture		m_obj_texture;		// テクスチャー

	private IEnumerator<Texture2D> m_pict_loader = null;
	private float				 m_alpha = 190;	  // 透明時のアルファを受け渡し.
	private string m_crnt_pict_path = string.Empty;

	/// <summary>
	/// 更新メソッド
	/// </summary>
	private void Update()
	{ 
		// シムシーン上のアイコンを取得するためにロードを使用しています
		if(m_pict_loader != null && m_pict_loader.MoveNext() == false)
		{
			m_obj_texture.gameObject.SetActive(true);
			m_obj_texture.mainTexture = m_pict_loader.Current as Texture;
		}
	}

	/// <summary>
	/// このGameObjectが破棄される時
	/// </summary>
	private void OnDestroy()
	{
		// ここでUnload呼ぶとupdateがMonitor状態になってアセットが大量に溜まるので呼ばない
	}

	/// <summary>
	/// パスからテクスチャをセット.
	/// </summary>
	public void SetTexture(string path)
	{
		m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path,true);
		m_crnt_pict_path = path;
	}

	/// <summary>
	/// テクスチャをセット.
	/// </summary>
	public void SetTexture( int obj_id, int obj_level )
	{
		string path = ShipObject.GetShipObjctTexturePath(obj_id, obj_level);
		SetTexture(path);
	}

	/// <summary>
	/// テクスチャを薄くして表示する、船にのせる前のような.
	/// </summary>
	public void SetTextureThin( int obj_id, int obj_level )
	{
		SetTexture(obj_id, obj_level);
		// m_alpha is on a 0–255 scale, so 190 / 255 gives about 0.75.
		m_obj_texture.alpha = m_alpha / 255.0f;
	}

	/// <summary>
	/// アンロード
	/// </summary>
	public void Unload()
	{
		if(!string.IsNullOrEmpty(m_crnt_pict_path))
		{
			AssetBundleManager.UnloadFile(m_crnt_pict_path);
		}

		// Runs even when no path was set.
		AssetBundleManager.UnloadExec();
	}
}
