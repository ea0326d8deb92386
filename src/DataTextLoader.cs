/*
 * Loads text tables for one loader. LoadBinary reads each listed file as a TextAsset from a fixed
 * folder into a buffer. ThreadWorker then parses each buffered file into ID-keyed entries, stores
 * them in Datas under the file name and hands them to DataTableManager. Awake registers the loader
 * with the manager, and OnDestroy unregisters it, which also lets the manager drop its texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class DataTextLoader : DataLoaderBase
{
	private const string DATA_PATH = "Assets/Download/Data/Text/TW/";

	private Dictionary<string, string>			m_asset_datas = new Dictionary<string, string>();
	
	public abstract string[] FileNames { get; }

	protected DataTextLoader() : base()
	{
	}
	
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
		// ファイルの数だけ作成
		foreach (string name in FileNames)
		{
			// A file that fails to load as a TextAsset is skipped, and the other files still load.
			TextAsset text = ResourceLoader.Load(DATA_PATH + name.ToString()) as TextAsset;
			if (null == text)
			{
				continue;
			}

			m_asset_datas.Add(name, text.text);
		}
	}
	
	/// <summary>
	/// Parses only what LoadBinary buffered, then clears and releases the buffer.
	/// </summary>
	protected override void ThreadWorker()
	{
		foreach (KeyValuePair<string, string> data in m_asset_datas)
		{
			// 読み込んだバイナリを辞書に
			ToDictionary(data.Key, data.Value);
		}
		
		// 読み込んだバイナリは片付ける
		m_asset_datas.Clear();
		m_asset_datas = null;
	}
	
	private void ToDictionary( string file_name, string asset_data )
	{
		Dictionary<IPrimaryKey, object> data = CreateTextDictionary( file_name, asset_data );

		// データが１つも存在しないならばスルー
		if ( 0 < data.Count )
		{
			Datas.Add(file_name, data);
			DataTableManager.AddText(data);
		}
	}
	
	
	/// <summary>
	/// A line that parses as an integer starts a new entry with that ID, and the following lines up
	/// to the next integer line form its text. For example, "1", "Hello", "World", "2", "Bye" gives
	/// {1: "Hello\nWorld", 2: "Bye"}.
	/// </summary>
	public static Dictionary<IPrimaryKey, object> CreateTextDictionary( string file_name, string asset_data )
	{
		Dictionary<IPrimaryKey, object> datas = new Dictionary<IPrimaryKey, object>();
		
		using (StringReader reader = new StringReader(asset_data))
		{
			IdKey	key = null;
			int	id = -1;
			string	text = string.Empty;

			try
			{
				while (-1 < reader.Peek())
				{
					string line = reader.ReadLine();

					int value;
					// 整数だった場合はIDとみなす
					if ( int.TryParse( line, out value ) )
					{
						if ( -1 != id )
						{
							// Trailing newlines are trimmed, so blank lines at the end of an entry
							// are not kept.
							text = text.TrimEnd( '\n' );
							
							key = new IdKey( id );
							datas.Add(key, text);
							text = string.Empty;
						}

						id = value;
					}
					else
					{
						text += line + '\n';
					}
				}
			
				// The last entry is added after the loop ends. Empty input therefore still yields
				// one entry with ID -1 and empty text.
				text = text.TrimEnd( '\n' );

				key = new IdKey( id );
				datas.Add(key, text);
			}
			catch (ArgumentException)
			{
			}
			catch (Exception)
			{
			}
		}
		
		return datas;
	}
}
