// Stands in for NGUI 3.5: NGUIText (measuring with a plain per-character width, as no font is loaded) and Localization.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static int fontSize = 16;
	public static Alignment alignment = Alignment.Left;
	public static float spacingX;
	public static float spacingY;
	public static bool encoding = true;

	public static float finalLineHeight { get { return fontSize + spacingY; } }

	/// <summary>Would load the glyphs of the text into the font; there is no font here.</summary>
	public static void Prepare(string text) { }

	/// <summary>Half the font size for narrow (single-byte) characters, the full size for wide ones; none for control characters.</summary>
	public static float GetGlyphWidth(int ch, int prev)
	{
		if (ch < ' ') return 0f;
		return (ch < 0x2E80 || (ch >= 0xFF61 && ch <= 0xFF9F) ? fontSize * 0.5f : fontSize);
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		float x = 0f, maxX = 0f;
		int lines = 1;
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '\n') { ++lines; x = 0f; continue; }
			if (encoding && ParseSymbol(text, ref i)) { --i; continue; }
			x += GetGlyphWidth(text[i], 0) + spacingX;
			maxX = Mathf.Max(maxX, x);
		}
		return new Vector2(maxX, lines * finalLineHeight - spacingY);
	}

	/// <summary>Left edge (at the line's middle) of each printed character, with its index in the text.</summary>
	public static void PrintCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
	{
		if (string.IsNullOrEmpty(text)) return;
		float x = 0f, y = 0f;
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '\n') { x = 0f; y += finalLineHeight; continue; }
			if (encoding && ParseSymbol(text, ref i)) { --i; continue; }
			verts.Add(new Vector3(x, -y - fontSize * 0.5f));
			indices.Add(i);
			x += GetGlyphWidth(text[i], 0) + spacingX;
		}
	}

	static readonly string[] sTags = { "[-]", "[b]", "[/b]", "[i]", "[/i]", "[u]", "[/u]", "[s]", "[/s]", "[c]", "[/c]", "[sub]", "[/sub]", "[sup]", "[/sup]", "[/url]" };

	/// <summary>If a markup symbol ([-], [b], [RRGGBB], [RRGGBBAA], [url=...] ...) starts at index, moves index past it and answers true.</summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[') return false;
		foreach (string tag in sTags)
		{
			if (string.CompareOrdinal(text, index, tag, 0, tag.Length) == 0) { index += tag.Length; return true; }
		}
		if (string.CompareOrdinal(text, index, "[url=", 0, 5) == 0)
		{
			int end = text.IndexOf(']', index + 5);
			if (end > 0) { index = end + 1; return true; }
			return false;
		}
		foreach (int n in new int[] { 6, 8 })
		{
			if (index + n + 1 < text.Length && text[index + n + 1] == ']' && IsHex(text, index + 1, n)) { index += n + 2; return true; }
		}
		return false;
	}

	static bool IsHex(string text, int start, int count)
	{
		for (int i = start; i < start + count; ++i) if (!System.Uri.IsHexDigit(text[i])) return false;
		return true;
	}
}

public static class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = new string[0];
	static string mLanguage = "";

	public static string language { get { return mLanguage; } set { mLanguage = value ?? ""; } }

	/// <summary>The text of the key in the current language, or the key itself when there is none.
	/// Before any CSV is loaded, the "Localization" text of Resources is, as NGUI loads it.</summary>
	public static string Get(string key)
	{
		if (mLanguages.Length == 0) LoadCSV(UnityEngine.Resources.Load("Localization") as TextAsset);
		string[] vals;
		int index = System.Array.IndexOf(mLanguages, mLanguage);
		if (key != null && index >= 0 && mDictionary.TryGetValue(key, out vals) && index < vals.Length) return vals[index];
		return key;
	}

	public static bool LoadCSV(TextAsset asset) { return asset != null && LoadCSV(asset.text); }

	/// <summary>Reads "KEY,Language1,Language2..." and then one row per key (quoted fields may hold commas, quotes and line breaks).</summary>
	public static bool LoadCSV(string text)
	{
		List<List<string>> rows = ReadCSV(text);
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		mDictionary = new Dictionary<string, string[]>();
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] vals = new string[mLanguages.Length];
			for (int i = 0; i < vals.Length; ++i) vals[i] = i + 1 < row.Count ? row[i + 1] : "";
			mDictionary[row[0]] = vals;
		}
		return true;
	}

	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		if (string.IsNullOrEmpty(text)) return rows;
		text = text.TrimStart('\uFEFF');
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}
