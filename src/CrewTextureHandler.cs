/*
 * Loads a crew portrait's assets and applies them to the UITexture this component sits on.
 * LoadRequest collects the part widgets and asset paths from the chosen placer and asks
 * AssetBundleManager for them. If no download starts, it loads at once; otherwise Update polls
 * until the manager is done. After loading, Apply runs automatically when auto_apply is set, and
 * Unload destroys the part widgets and releases the files.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UITexture))]
public class CrewTextureHandler : MonoBehaviour
{
	[HideInInspector]
	public CrewTexture.Size size;

	[HideInInspector]
	public CrewTexture.SizeS size_s;

	[HideInInspector]
	public CrewTexture.SizeL size_l;

	[HideInInspector]
	public List<Transform> m_using_parts;

	private List<string> m_resouce_path;

	private CrewVisual m_data;

	private bool is_loading;

	private UITexture m_base_texture;

	public bool auto_apply = true;

	public bool IsLoading
	{
		get
		{
			return this.is_loading;
		}
	}

	private void Awake()
	{
		this.m_base_texture = base.GetComponent<UITexture>();
	}

	private void Update()
	{
		if (this.is_loading && AssetBundleManager.IsDone)
		{
			this.is_loading = false;
			this.LoadResourcesThenApply();
		}
	}

	/// <summary>
	/// Unloads only once a request has been made, since Unload reads the path list that LoadRequest
	/// sets.
	/// </summary>
	private void OnDestroy()
	{
		if (this.m_data != null)
		{
			this.Unload();
		}
	}

	/// <summary>
	/// Does nothing while a download is pending; the load step calls this after loading when
	/// auto_apply is on.
	/// </summary>
	public void Apply()
	{
		if (this.is_loading)
		{
			return;
		}
		if (this.size == CrewTexture.Size.S)
		{
			// Parts take their depth from the base texture's depth so they stack relative to it.
			this.size_s.base_depth = this.m_base_texture.depth;
			this.size_s.Set(this.m_data);
			this.m_base_texture.mainTexture = this.size_s.GetBaseTexture();
		}
		else if (this.size == CrewTexture.Size.L)
		{
			this.size_l.base_depth = this.m_base_texture.depth;
			this.size_l.Set(this.m_data);
			this.m_base_texture.mainTexture = this.size_l.GetBaseTexture();
		}
	}

	public void LoadRequest(CrewVisual data, CrewTexture.Size size)
	{
		// Only a different size or a different CrewVisual instance (compared by reference) unloads
		// the previous portrait; passing the same instance again reloads without unloading.
		if (this.m_data != null && (this.size != size || (object)this.m_data != (object)data))
		{
			this.Unload();
		}
		this.m_data = data;
		this.size = size;
		if (this.size == CrewTexture.Size.S)
		{
			this.m_resouce_path = CrewTexture.SizeS.GetAssetPathes(data);
			this.m_using_parts = this.size_s.CorrectPartsWidgets(data);
		}
		else if (this.size == CrewTexture.Size.L)
		{
			this.m_resouce_path = CrewTexture.SizeL.GetAssetPathes(data);
			this.m_using_parts = this.size_l.CorrectPartsWidgets(data);
		}
		AssetBundleManager.LoadStorageOrDownloadFile(this.m_resouce_path.ToArray(), false);
		if (!AssetBundleManager.LoadStorageOrDownloadStart())
		{
			this.LoadResourcesThenApply();
		}
		else
		{
			this.is_loading = true;
		}
	}

	private void LoadResourcesThenApply()
	{
		if (this.size == CrewTexture.Size.S)
		{
			this.size_s.Load(this.m_data);
		}
		else if (this.size == CrewTexture.Size.L)
		{
			this.size_l.Load(this.m_data);
		}
		if (this.auto_apply)
		{
			this.Apply();
		}
	}

	public void Unload()
	{
		if (this.m_using_parts != null)
		{
			foreach (Transform part in this.m_using_parts)
			{
				UnityEngine.Object.Destroy(part.gameObject);
			}
			this.m_using_parts.Clear();
		}
		this.m_base_texture.mainTexture = null;
		AssetBundleManager.UnloadFile(this.m_resouce_path.ToArray());
		this.m_resouce_path.Clear();
	}

	public void SetPartsActive(bool enable)
	{
		if (this.m_using_parts == null)
		{
			return;
		}
		foreach (Transform part in this.m_using_parts)
		{
			part.gameObject.SetActive(enable);
		}
	}
}
