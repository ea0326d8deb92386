/*
 * Holds a drama's loaded resources and shared scene objects, and turns text assets into tables
 * that map ids to lines. DramaProperty.Load walks a sequence of path and kind pairs and loads each
 * one through ResourceLoader. It strips the folder and extension from the path and files the asset
 * by kind into the texture, text or effect dictionary, so those dictionaries must already exist.
 * Text assets become DramaTextData, which reads alternating id and text lines. Unload clears and
 * drops the collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	public class DramaTextData
	{
		public Dictionary<int,string>	texts = new Dictionary<int, string>();

		public DramaTextData(string str)
		{
			using(System.IO.StringReader reader = new System.IO.StringReader(str))
			{
				Parse(reader);
			}
		}

		private void	Parse(System.IO.StringReader reader)
		{
			int id = 0;

			int line_index = 0;
			while(-1 < reader.Peek())
			{
				// Even lines (0, 2, ...) hold an integer id and the odd line after each holds its
				// text, so "3" followed by "Hello" stores 3 → "Hello". A repeated id makes
				// Dictionary.Add throw, and a trailing id with no text line is never stored.
				if (line_index % 2 == 0)
				{
					id = int.Parse(reader.ReadLine());
				}
				else
				{
					string text = reader.ReadLine();
					// The markup <br> stands for a line break inside one entry, because a real
					// newline would start the next id line.
					text = text.Replace("<br>", System.Environment.NewLine);
					texts.Add(id, text);
				}
				line_index ++;
			}
		}
	}

	/// <summary>
	/// ドラマの情報や関数を駆使するハンドラに受け渡す。ドラマプレイヤの管理用。
	/// </summary>
	public class DramaProperty
	{
		public Transform position;
		public Dictionary<ALIGNMENT, Transform> alignment_nodes;
		public Dictionary<CHARA_POS, TalkerCharacter> characters;
		public UITexture tex_obj;

		public Dictionary<TALKER, IDramaTalker> talkers;
		public GameObject		buttons;
		public Dictionary<string, Texture2D>	textures;
		public Dictionary<string, DramaTextData>	texts;
		public Dictionary<string, Object>	effects;
		public List<SelectionSetCommand>	sel_set_pool;
		public List<string>			selected_tags;
		public DramaFade	fade;
		public LogRecord	log;
		public DramaTextData	serif_data;

		public void	Load(IEnumerator<KeyValuePair<string, ASSET>> assets)
		{
			while(assets.MoveNext())
			{
				string file_name = assets.Current.Key;
				Object asset = null;

				switch (assets.Current.Value)
				{
				case ASSET.BG:
					LoadAsset(ref file_name, ref asset);
					textures.Add(file_name, (Texture2D)asset);
					break;
				case ASSET.TEX_CHARA:
					LoadAsset(ref file_name, ref asset);
					textures.Add(file_name, (Texture2D)asset);
					break;
				case ASSET.TEX_OBJ:
					LoadAsset(ref file_name, ref asset);
					textures.Add(file_name, (Texture2D)asset);
					break;
				case ASSET.TEXT:
					LoadAsset(ref file_name, ref asset);
					TextAsset text = (TextAsset)asset;
					texts.Add(file_name, new DramaTextData(text.text));
					break;
				case ASSET.EFFECT:
					LoadAsset(ref file_name, ref asset);
					effects.Add(file_name, asset);
					break;
				default:
					// nothing
					break;
				}
			}
		}

		private void	LoadAsset(ref string file_name, ref Object asset)
		{
			asset = (Object)ResourceLoader.Load(file_name);

			// Turns a path such as "Textures/bg/forest.png" into the key "forest", the part after
			// the last slash without its extension. The ref parameter hands this key back to Load.
			int left = file_name.LastIndexOf('/') + 1;
			string s = file_name.Substring(left);

			int right = s.LastIndexOf('.');
			file_name = s.Remove(right);
		}
		public void	Unload()
		{
			if (textures != null){ textures.Clear(); textures = null; }
			if (texts != null){ texts.Clear(); texts = null; }
			if (effects != null){ effects.Clear(); effects = null; }
			if (talkers != null){ talkers.Clear(); talkers = null; }
			if (characters != null){ characters.Clear(); characters = null; }
			if (sel_set_pool != null){ sel_set_pool.Clear(); sel_set_pool = null; }
			if (selected_tags != null){ selected_tags.Clear(); selected_tags = null; }

			serif_data = null;
		}
	}
}
