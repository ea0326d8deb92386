/*
 * Shows a ship icon texture. SetTexture starts an asset bundle load for the ship id and level,
 * Update steps the loader each frame and shows the texture once it finishes, and OnDestroy unloads
 * the last requested path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 船アイコン
/// </summary>
public class SimShipIcon : MonoBehaviour
{
	[SerializeField] private	UITexture		m_ship_texture;			// 船テクスチャー

	private IEnumerator<Texture2D> m_pict_loader = null;
	private string m_crnt_pict_path = string.Empty;

	private void Update()
	{
		// After the loader ends, MoveNext keeps returning false, so the texture is reassigned
		// every frame.
		if(m_pict_loader != null && m_pict_loader.MoveNext() == false )
		{
			m_ship_texture.gameObject.SetActive(true);
			m_ship_texture.mainTexture = m_pict_loader.Current as Texture;
		}
	}

	/// <summary>
	/// このGameObjectが破棄される時
	/// </summary>
	private void OnDestroy()
	{
		if(!string.IsNullOrEmpty(m_crnt_pict_path))
		{
			AssetBundleManager.UnloadFile(m_crnt_pict_path);
		}
	}

	/// <summary>
	/// アイコンテクスチャ設定
	/// </summary>
	public void SetTexture( int ship_id ,int ship_level )
	{
		string ship_tex_path = ShipBase.GetShipTexturePath(ship_id,ship_level);
		m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(ship_tex_path, true);
		m_crnt_pict_path = ship_tex_path;
	}
}
