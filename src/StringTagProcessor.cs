/*
 * Rewrites tags of the form <name=value> for an NGUI label. Icon tags become runs of spaces with
 * icon objects placed over them, param tags become user values, and color tags become NGUI colour
 * codes. Translate walks the regex matches and dispatches on each tag's position in trans_tags,
 * and it fills the shared icon_names list as it goes. Process then relies on that list to call
 * ReplaceIcon. Process, Translate, ContainsTag and Escape first run Initialize when needed, which
 * sets up the shared regex, tag names and icon prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class StringTagProcessor
{
	private enum TagType
	{
		icon,
		param,
		color
	}

	/// <summary>
	/// Matches, for example, &lt;param=gold&gt;, capturing tag as param and val as gold. Both sides
	/// allow word characters only, so a value with spaces or punctuation is not a tag.
	/// </summary>
	const string PATTERN = @"<(?<tag>\w+)=(?<val>\w+)>";

	/// <summary>
	/// Each value is an NGUI colour code that takes the place of a &lt;color=name&gt; tag.
	/// </summary>
	static Dictionary< string, string > color_tags = new Dictionary<string, string>()
	{
		{"character", "[00B0F0]"}, // character name list color
		{"emph", "[FF6600]"}, // empheres color
		{"warning", "[FF0000]"}, // warning , error color
		{"unread", "[FFFF00]"}, // unread message color
	};

	static bool initialized = false;
	public static bool Initialized { get { return initialized; } }
	static string[] tags = null;
	static Regex regex = null;

	static int ignore_length;

	static List<string> icon_names = null;
	static GameObject icon_prefab;

	public static void Initialize()
	{
		if( initialized ) return;
		tags = Enum.GetNames( typeof(TagType) );
		regex = new Regex( PATTERN );

		icon_names = new List<string>(3);
		string path = "Assets/Resources/Prefabs/Interfaces/UIIcon.prefab";
		icon_prefab = (GameObject)ResourceLoader.Load(path);

		// A string of this length or shorter skips the regex entirely, so a 9-character string
		// such as <icon=ab> is returned as is.
		ignore_length = 9; // icon parameter's length : <icon=??> <mush=??>

		initialized = true;
	}

	public static string Process(string str, UICustomLabel obj, out string icontag_processed_str)
	{
		if( !initialized ) Initialize();
		// Without icons the second output is simply the input.
		icontag_processed_str = str;

		// plain text translate
		string normalized = Translate( str );

		// icon text tag process
		if( 0 < icon_names.Count ) {
			// ReplaceIcon reads icon_names as filled by the Translate call above, so that call
			// must come first.
			normalized = ReplaceIcon(normalized, obj);

			// reprocess with icon only & save as icontag_processed_str
			icontag_processed_str = Translate(str, new string[]{ TagType.icon.ToString() } );

			// The icon-only pass refills icon_names and leaves param and color tags in place. Each
			// icon name is then swapped for the same run of spaces ReplaceIcon used.
			foreach( IconPlace place in obj.m_placer ) {
				icontag_processed_str = icontag_processed_str.Replace(place.replacer, place.replace_str);
			}
		}
		
		return normalized;
	}
	public static string Translate( string str )
	{
		if( !initialized ) Initialize();
		
		return Translate( str, tags );
	}

	public static string Translate( string str, params string[] trans_tags )
	{
		if( !initialized ) Initialize();
		// Cleared on every call, even for short strings, so icon_names reflects only the latest
		// string translated.
		icon_names.Clear();
		if( str.Length <= ignore_length ) return str;

		// Matches are taken from the original text while str is rewritten. Replace swaps every
		// occurrence of a tag's text, so repeated identical tags are all replaced at the first
		// match.
		for (Match m = regex.Match(str); m.Success; m = m.NextMatch())
		{
			string tag = m.Groups["tag"].Value;
			string val = m.Groups["val"].Value;

			for( int i=0; i< trans_tags.Length; ++i ) {
				if( trans_tags[i] == tag ) {
					
					// The switch takes the position i in trans_tags as the TagType, so trans_tags
					// must list names in TagType order. The icon-only array works because icon
					// comes first.
					switch((TagType)i) {
					case TagType.icon:
						str = str.Replace(m.Value, val);
						icon_names.Add(val);
						break;
					case TagType.param:
						str = ReplaceParam(str, m);
						break;
					case TagType.color:
						str = ReplaceColorTag(str, m);
						break;
					}

					break;
				}
			}
		}
		return str;
	}

		

	static string ReplaceParam(string str, Match match)
	{
		string ret_str = string.Empty;
		string val = match.Groups["val"].Value;
		string replace = string.Empty;

		// An unknown value replaces the tag with an empty string. The currency and ticket values
		// read 0 until UserDataManager is ready.
		switch( val ) {
		case "gold":
			replace = "0";
			if( UserDataManager.IsReady ) replace = UserDataManager.Param.gold.ToString();
			break;
		case "food":
			replace = "0";
			if( UserDataManager.IsReady ) replace = UserDataManager.Param.food.ToString();
			break;
		case "gem":
			replace = "0";
			if( UserDataManager.IsReady ) replace = UserDataManager.Cp.cp_total.ToString();
			break;
		case "gacha_tk":
			replace = "0";
			if( UserDataManager.IsReady ) {
				SvItemData data = UserDataManager.GetItemData( 10, 0);
				if( data != null ) replace = data.num.ToString();
			}
			break;
		case "player_name":
			replace = UserDataManager.Param.name;
			break;
		default:
			break;
		}

		ret_str = str.Replace(match.Value, replace);
		return ret_str;
	}

	static string ReplaceColorTag(string str, Match match)
	{
		string ret_str = str;
		string val = match.Groups["val"].Value;
		string replace = string.Empty;

		// An unknown colour name leaves the text as it is, tag included.
		if( color_tags.ContainsKey(val) ) {
			replace = color_tags[val];
			ret_str = str.Replace(match.Value, replace);
			// Every closing </color> in the string becomes NGUI's [-] end code, not only the one
			// paired with this tag.
			ret_str = ret_str.Replace("</color>", "[-]");
		}

		return ret_str;
	}

	static bool IsLeftAlignment(UILabel label)
	{
		return label.alignment == NGUIText.Alignment.Automatic && label.pivot.ToString().Contains("Left") || label.alignment == NGUIText.Alignment.Left;
	}

	static bool IsCenterAlignment(UILabel label)
	{
		return label.alignment == NGUIText.Alignment.Automatic && (label.pivot == UIWidget.Pivot.Center ||  label.pivot == UIWidget.Pivot.Top ||  label.pivot == UIWidget.Pivot.Bottom) || label.alignment == NGUIText.Alignment.Center;
	}

	/// <summary>
	/// Scratch buffers shared by every ReplaceIcon call and cleared before each use.
	/// </summary>
	static BetterList<Vector3> tempVerts = new BetterList<Vector3>();
	static BetterList<int> tempIndices = new BetterList<int>();

	static string ReplaceIcon(string str, UICustomLabel label)
	{
		label.UpdateNGUIText();
		// Sets NGUIText up with the label's settings so the width of a space glyph can be
		// measured.
		NGUIText.Prepare( " " );
		label.text = " ";

		char space = ' ';
		float space_width = NGUIText.GetGlyphWidth(space, 0);
		// A zero or negative width would break the division below, so a width of 10 is used
		// instead.
		if( space_width <= 0f ) space_width = 10;

		// placer
		label.m_placer = new IconPlace[icon_names.Count];
		IconPlace[] places = label.m_placer;

		// icons
		if( label.m_icons == null || label.m_icons.Length == 0 ) label.m_icons = new GameObject[icon_names.Count];

		for( int i=0; i<places.Length; ++i ) {
			places[i] = new IconPlace();
			places[i].replacer = icon_names[i];

			// determine where to place icon
			int replace_idx = str.IndexOf(icon_names[i]);
			// IndexOf finds the first remaining occurrence. Earlier names have already been turned
			// into spaces, so repeated names map to successive positions.
			places[i].start_idx = replace_idx;
			
			// set icon parent & local offset
			GameObject go_icon = (GameObject)UnityEngine.Object.Instantiate(icon_prefab);
			UIIcon script_icon = go_icon.GetComponent<UIIcon>();
			places[i].icon = script_icon;
			label.m_icons[i] = script_icon.gameObject;
			script_icon.SetIcon(icon_names[i]);
			int size = script_icon.m_sprite.width;
			// Enough spaces to cover the sprite width, rounded up: a 40-wide sprite with 10-wide
			// spaces needs 4 spaces, and a 45-wide one needs 5.
			int space_num = Mathf.CeilToInt(size / space_width);

			// Half the gap's width, added later to the gap's start to centre the icon; 4 spaces of
			// width 10 give 20.
			float space_center = space_width * space_num * 0.5f;
			places[i].space_center = space_center;

			string replace_str = string.Empty;
			// generate space_num * space
			for( int j=0; j<space_num; ++j ) {
				replace_str += space;
			}
			
			places[i].replace_str = replace_str;

			str = str.Remove(replace_idx, icon_names[i].Length);
			str = str.Insert(replace_idx, replace_str);
		}

		// replace icon keyword to space letter
		label.text = str;
		
		tempVerts.Clear();
		tempIndices.Clear();

		// Fills tempVerts with character positions and tempIndices with each character's string
		// index; the loop below searches these.
		NGUIText.PrintCharacterPositions(str, tempVerts, tempIndices);

		// move icon back to custom label
		label.ApplyOffset(
			tempVerts
			, 0 // vert start index
			);

		foreach(IconPlace place in places) {
			Vector3 icon_center = Vector3.zero;
			// When no position is found, the icon sits at the label origin plus the half-gap
			// offset.
			if( -1 < place.start_idx && 0 < tempIndices.size ) {
				// Finds the printed position of the gap's first space by its string index.
				int vert_idx = Array.BinarySearch(tempIndices.ToArray(), place.start_idx);
				icon_center = tempVerts[vert_idx];
			}
			icon_center.x += place.space_center;

			// update icon
			place.icon.transform.parent = label.transform;
			place.icon.gameObject.layer = label.gameObject.layer;
			// One depth above the label, so the icon draws over the text.
			place.icon.SetDepth(label.depth + 1);
			place.icon.transform.localPosition = icon_center;
			place.icon.transform.localScale = Vector3.one;

		}
		places = null;

		return str;
	}

	public static bool ContainsTag(string text)
	{
		if( !initialized ) Initialize();
		// True when the text holds at least one <word=word> tag.
		return regex.IsMatch(text);
	}

	public static string Escape(string text, string esc_str)
	{
		if( !initialized ) Initialize();
		// The named groups tag and val are groups 1 and 2 here, so <param=gold> becomes param=gold
		// without its angle brackets.
		return regex.Replace(text, "$1=$2");
	}

}
