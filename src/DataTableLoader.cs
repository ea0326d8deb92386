/*
 * DataLoaderBase waits in Start for asset bundles, calls LoadBinary, then calls ThreadWorker on
 * the main thread and clears IsLoading. DataTableLoader reads each DataDefine file into a
 * MemoryStream keyed by record type, then parses each stream into records keyed by primary key,
 * stores each table in Datas and DataTableManager, and closes the streams.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System;
using System.IO;

public abstract class DataLoaderBase : MonoBehaviour
{
	public bool m_error_flag = false;
	
	public Dictionary<object, Dictionary<IPrimaryKey, object>> Datas { get; private set; }
	protected Thread m_thread;
	protected bool m_exit_flag;
	protected bool m_is_loading = true;
	public bool IsLoading { get { return m_is_loading; } }

	protected virtual void Awake()
	{
		m_error_flag = false;
		Datas = new Dictionary<object, Dictionary<IPrimaryKey, object>>();
		m_thread = new Thread(ThreadWorker);
	}

	protected virtual void OnDestroy()
	{
		if (Datas != null)
		{
			Datas.Clear();
			Datas = null;
		}
	}
	
	public void Destroy()
	{
		OnDestroy();
		UnityEngine.Object.DestroyObject(this);
	}

	System.Collections.IEnumerator Start()
	{
		// Waits for AssetBundleManager.IsDone before LoadBinary reads files through
		// ResourceLoader.
		while (AssetBundleManager.IsDone == false) { yield return null; }
		LoadBinary();

		m_exit_flag = false;
		m_is_loading = true;
		m_error_flag = false;
		// Runs synchronously, so IsLoading turns false only after all parsing has finished.
		ThreadWorker();
		m_is_loading = false;
	}
	
	protected abstract void LoadBinary();
	protected abstract void ThreadWorker();

	void OnApplicationQuit()
	{
		// If ThreadWorker runs after this, it skips parsing and only closes the streams.
		m_exit_flag = true;
		if (m_thread.IsAlive) m_thread.Abort();	// never started (see above): .NET, unlike Unity's Mono, throws on aborting it
	}
}

public abstract class DataTableLoader : DataLoaderBase
{
	public abstract Dictionary<string, System.Type> DataDefine { get; }
	const string DATA_PATH = "Assets/Download/Data/GameConst/";
	Dictionary<Type, MemoryStream> m_stream = new Dictionary<Type, MemoryStream>();

	protected override void Awake()
	{
		base.Awake();

		DataTableManager.Add(this);
	}

	protected override void OnDestroy()
	{
		DataTableManager.Remove(this);
		base.OnDestroy();
	}

	protected override void LoadBinary()
	{
		foreach (KeyValuePair<string, Type> file in DataDefine) {
			// Example path: DATA_PATH + "item_data.txt".
			TextAsset text = ResourceLoader.Load(DATA_PATH + file.Key) as TextAsset;
			if( text == null ) {
				BtlFunc.DEBUG_WARNING("テーブルデータが読み込めませんでした : " + file.Key);
				BtlFunc.DEBUG_BREAK();
			}
			else {
				// Missing files get no stream, so ThreadWorker skips that type.
				m_stream.Add(file.Value, new MemoryStream( text.bytes ));
			}
			text = null;
		}
	}
	
	protected override void ThreadWorker()
	{
		if (m_exit_flag == false) {
			foreach (KeyValuePair<string, Type> file in DataDefine) {
				MemoryStream stream;
				if (m_stream.TryGetValue(file.Value, out stream)) {
					ToDictionary(file.Value, stream);
				}
			}
		}
		foreach (var elem in m_stream) {
			elem.Value.Close();
		}
		m_stream.Clear();
		m_stream = null;
	}

	private void ToDictionary(System.Type load_type, MemoryStream mem_stream)
	{
		TextReader reader = new TextReader(mem_stream);
		// Each stream holds a file name, a record count, and then that many records, each read by
		// its TextRead.
		string fileName = reader.ReadString();
		int rec_num = reader.ReadInt32();
		Dictionary<IPrimaryKey,object> data = new Dictionary<IPrimaryKey,object>();

		for (int i = 0; i < rec_num; ++i) {
			// Each record type must derive from BinaryData and have a parameterless constructor.
			BinaryData bd = (BinaryData)Activator.CreateInstance(load_type);
			if (bd != null)
			{
				IPrimaryKey key = null;
				try
				{
					bd.TextRead(reader);
					key = GetKey(bd, i);
					// A duplicate key or a failed read sets m_error_flag and drops only that
					// record; the loop goes on.
					data.Add(key, bd);
				}
				catch (ArgumentException)
				{
					m_error_flag = true;
				}
				catch (Exception) {
					m_error_flag = true;
				}
			}
		}
		
		reader.Close();
		
		try
		{
			// Empty tables are not registered; exceptions from registering are swallowed.
			if (0 < data.Count)
			{
				Datas.Add(load_type, data);
				DataTableManager.AddData(load_type, data);
			}
		}
		catch (Exception) {}
	}

	IPrimaryKey GetKey(BinaryData instance, int index)
	{
		IdRecord idRecord = instance as IdRecord;
		if (idRecord != null) { return idRecord.key; }
		PairIdRecord pairIdRecord = instance as PairIdRecord;
		if (pairIdRecord != null) { return pairIdRecord.key; }
		LevelRecord levelRecord = instance as LevelRecord;
		if (levelRecord != null) { return levelRecord.key; }

		// Records without an id, pair or level key are keyed by row index, so the third row gets
		// IdKey(2).
		return new IdKey(index);
	}
}// DataTableLoader
