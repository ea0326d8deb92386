/*
 * Loads a texture through an enumerator from AssetBundleManager and shows it on this UITexture.
 * SetTexture steps the loader once, and if it is not finished, OnUpdate keeps stepping it each
 * frame and fades the result in. AssetBundleData.Unload is called for the previous path when the
 * texture is replaced and when the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AsyncTexture : UITexture {

	private IEnumerator<Texture2D> m_pict_loader;
	private string m_crnt_pict_path;

	protected override void OnUpdate () {
		base.OnUpdate ();
		// The loader is only advanced while no texture is shown, and MoveNext returning false
		// means the load has finished.
		if (mainTexture == null && m_pict_loader != null && !m_pict_loader.MoveNext ()) {
			mainTexture = m_pict_loader.Current;
			m_pict_loader = null;
			// Alpha starts at zero so the tween fades it to 1 over 0.2 seconds.
			alpha = 0.0f;
			TweenAlpha tween = TweenAlpha.Begin (gameObject, 0.2f, 1.0f);
			tween.SetStartToCurrentValue ();
		}
	}

	public void SetTexture (string path) {
		if (m_crnt_pict_path != null) {
			AssetBundleData.Unload (m_crnt_pict_path, true);
		}
		m_crnt_pict_path = path;
		mainTexture = null;
		m_pict_loader = AssetBundleManager.LoadAsset<Texture2D> (path, true);
		if (!m_pict_loader.MoveNext ()) {
			mainTexture = m_pict_loader.Current;
			m_pict_loader = null;
			alpha = 1.0f;
		}
	}

	public void Dispose () {
		StartCoroutine (DisposeWorker ());
	}

	private IEnumerator DisposeWorker () {
		if (m_pict_loader != null) {
			yield return null;
		}
		Destroy (gameObject);
	}

	protected virtual void OnDestroy () {
		if (m_crnt_pict_path != null) {
			AssetBundleData.Unload (m_crnt_pict_path, true);
		}
	}
}
