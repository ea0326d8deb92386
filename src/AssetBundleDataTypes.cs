/*
 * Defines the per-file catalogue entry and the grouping of entries into packs. A DownloadData
 * tracks one file's state from the disk check through download to load. An entry with pack set
 * hands its readiness and state check to that pack entry, so one downloaded bundle stands for many
 * files. PackData gathers entries into a list plus lookups by path, directory, category and tag,
 * which ABD exposes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DownloadData
{
	public enum STATE
	{
		UNKNOWN = -1,
		NOT_EXISTS,
		OBSOLETE,
		DOWNLOADING,
		DL_ERROR,
		EXISTS,
		LOADING,
		LOAD_ERROR,
		LOADED,
	}
	
	public STATE state = STATE.UNKNOWN;
	public string type;
	public string file;
	public string ext;
	public string path;
	public string category;
	public string id;
	public int revision;
	public string md5;
	public int loader;
	public string[] tags;
	
	public AssetBundle asset = null;
	public byte[] bytes = null;
	
	public DownloadData pack = null;
	
	public int refcount = 0;
	
	public bool immediate;
	
	public bool NeedDownload
	{
		get
		{
			return state == STATE.NOT_EXISTS || state == STATE.OBSOLETE || state == STATE.DL_ERROR;
		}
	}
	
	
	public bool Downloading
	{
		get
		{
			return state == STATE.DOWNLOADING;
		}
	}
	
	
	public bool Exists
	{
		get
		{
			return state == STATE.EXISTS;	
		}
	}
	
	
	public bool Loading
	{
		get
		{
			return state == STATE.LOADING;	
		}
	}
	
	
	/// <summary>
	/// For a packed entry, only the pack's AssetBundle counts and the entry's own bytes are
	/// ignored; otherwise either raw bytes or a bundle is enough.
	/// </summary>
	public bool IsReadyToUse
	{
		get
		{
			if( pack != null )
			{
				return pack.asset != null;
			}
			
			return bytes != null || asset != null;
		}
	}
	
	
	public Action<DownloadData> dlgt;
	
	
	public bool expect_cache = false;
	
	
	public long file_size = 0;
	
	
	/////////////////////////////////////////////////////////////////////////////
	public void CheckState()
	{
		// A packed entry updates the pack's state and leaves its own state untouched.
		if( pack != null )
		{
			pack.CheckState();
			return;
		}
		
		if( IsReadyToUse == true )
		{
			state = STATE.LOADED;
			return;
		}
		
		// Builds the local name as download folder + path + file + "." + ext, adding ".unity3d"
		// for every type except rawdata. For example, path "ui/", file "title", ext "asset" and
		// type asset give <dir>ui/title.asset.unity3d.
		string data_path = ABD.GetAssetDownloadPath() + path + file + "." + ext;
		
		if( string.Compare( type, ABD.FILE_TYPE_RAWDATA ) != 0 )
		{
			data_path += ".unity3d";
		}
		
		if( System.IO.File.Exists( data_path ) == true )
		{
			// A missing hash record counts as OBSOLETE, just like a mismatching one.
			if( ABD.FileMD5.ContainsKey( id )
			    && ABD.FileMD5[ id ] == md5 )
			{
				state = STATE.EXISTS;
			}
			else
			{
				state = STATE.OBSOLETE;
			}
		}
		else
		{
			state = STATE.NOT_EXISTS;
		}
	}
}


public class PackData
{
	public List<DownloadData> data_list = new List<DownloadData>();
	public Dictionary<string, DownloadData> data_dic = new Dictionary<string, DownloadData>();
	public Dictionary<string, List<DownloadData>> directory_dic = new Dictionary<string, List<DownloadData>>();
	public Dictionary<string, List<DownloadData>> category_dic = new Dictionary<string, List<DownloadData>>();
	public Dictionary<string, List<DownloadData>> tag_dic = new Dictionary<string, List<DownloadData>>();
	
	
	public void Clear()
	{
		data_list.Clear();
		data_dic.Clear();
		directory_dic.Clear();
		category_dic.Clear();
		tag_dic.Clear();
	}
}
