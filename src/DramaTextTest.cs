/*
 * Scans every drama speech text file and logs lines that may not fit their display space, plus
 * lines containing "[". Start walks country, story and chapter folders like the format test but
 * enters only chapter folders ending in _txt. check_text_format reads each file's lines and passes
 * each to check_special_character and check_number_of_character, which append to two separate
 * logs. Both outcomes mark the test passed, so findings only appear in the debug log. The "[" list
 * is printed only when errorLog has entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// ドラマのテキストチェック
/// 仕様上最大表示できない文字数はチェック項目から外して、
/// 文字数と改行が可能かどうかのチェックをメインに行う
/// </summary>
public class DramaTextTest : MonoBehaviour 
{
	/// <summary>
	/// Added once to a speech's length when it contains the player name tag, however many times the
	/// tag appears.
	/// </summary>
	private const int PLAYER_NAME_MAX = 10; // 上限未確認のためひとまず10文字

	private List<string> errorLog;
	/// <summary>
	/// Lines containing "[" are kept here apart from errorLog, so they never affect which branch
	/// Start takes.
	/// </summary>
	private List<string> findSpecialCharacterLog;
	private string      drama_file;
	private string drama_root = "Assets/Download/Data/Drama/";

	private void Start() {
		errorLog = new List<string>();
		findSpecialCharacterLog = new List<string>();

		string[] countries = Directory.GetDirectories( drama_root , "*" , SearchOption.TopDirectoryOnly );
		foreach( string country_path in countries ) {
			roop_stories( country_path + "/" );
		}

		if( errorLog.Count == 0 ) {
			IntegrationTest.Pass( gameObject );
		}
		else {
			Debug.Log( "== 文字数チェックエラー ==========================================================================\n" );
			foreach( string log in errorLog ) {
				Debug.Log( log );
			}
			Debug.Log( "== 特殊文字チェック ==============================================================================\n" );
			foreach( string log in findSpecialCharacterLog ) {
				Debug.Log( log );
			}
			Debug.Log( "================" );
			IntegrationTest.Pass( gameObject );
		}
	}

	private void roop_stories( string country_path ) 
	{
		string[] dir_array = Directory.GetDirectories( country_path , "*" , SearchOption.TopDirectoryOnly );
		foreach( string story_path in dir_array ) {
			roop_chapters( story_path + "/" );
		}
	}

	private void roop_chapters( string story_path ) 
	{
		string[] dir_array = Directory.GetDirectories( story_path , "*" , SearchOption.TopDirectoryOnly );
		foreach( string chapter_path in dir_array ) {
			if(chapter_path.EndsWith("_txt")){
				check_text_format( chapter_path + "/" );
			}
		}
	}

	private void check_text_format( string chapter_path ) {
		string[] files = Directory.GetFiles( chapter_path , "*.txt", SearchOption.AllDirectories );
		foreach( string path in files ) {
			drama_file = path;

			var drama_text = (TextAsset)ResourceLoader.Load(drama_file );

			List<string> speech_list = new List<string>();
			using( StringReader drama_reader = new StringReader( drama_text.text ) ) {
				int count = 0;
				while( drama_reader.Peek() > -1 ) {
					// Peek sees the same line until ReadLine takes it, so a pass with an odd count
					// reads nothing and every line is kept: each id line as well as the speech after
					// it. An id line is a bare number and adds no finding.
					if( count % 2 == 0 ) {
						string line = drama_reader.ReadLine();

						speech_list.Add( line );
					}
					count++;
				}
			}

			// すべてのセリフに対し処理
			foreach (string speech in speech_list)
			{
				// 「[」を含むセリフを探す処理
				if (check_special_character(speech))
				{
					var log = drama_file + " : " + speech + "\n";
					findSpecialCharacterLog.Add(log);
				}

				// 吹き出しタグ、フォント開始・終了タグを排除して、適切な文字数かどうかをチェック
				check_number_of_character(speech);
			}
		}
	}

	/// <summary>
	/// セリフ内に「[」が含まれているかをチェック
	/// </summary>
	/// <returns></returns>
	public bool check_special_character(string speech)
	{
		// Regex.Escape makes the bracket literal, so this is a plain substring test. Balloon tags
		// like [abc] match too, since they are not stripped here.
		var regex = new Regex(Regex.Escape("["));
		var mc = regex.Match(speech);
		var ret = mc.Success;
		return ret;
	}

	/// <summary>
	/// 1行で表示可能な文字数かどうかをチェック
	/// </summary>
	/// <param name="speech">セリフ</param>
	public void check_number_of_character(string speech)
	{
		string speech_1 = string.Empty;
		string speech_2 = string.Empty;
		//<br>が含まれていたら、1行目と2行目を分ける
		if (speech.IndexOf("<br>") != -1)
		{
			// Only the first <br> splits the text, and each half may hold 16 characters. For
			// abc<br>defg the halves are abc (3) and defg (4); any further <br> stays in the
			// second half and counts as four characters.
			speech_1 = speech.Substring(0, speech.IndexOf("<br>"));
			speech_2 = speech.Substring(speech.IndexOf("<br>") + 4);

			var count_1 = get_speech_length(speech_1);
			if (count_1 > 16)
			{
				errorLog.Add( drama_file + " : 1行目:" + speech_1 + "(" + count_1 + "文字)\n" );
			}

			var count_2 = get_speech_length(speech_2);
			if (count_2 > 16)
			{
				errorLog.Add( drama_file + " : 2行目:" + speech_2 + "(" + count_2 + "文字)\n" );
			}
		}
		//含まれていなかったら文字数チェック
		else
		{
			// Without <br> the limit is 32, twice the per-row limit above.
			int count = get_speech_length(speech);
			if (count > 32)
			{
				errorLog.Add( drama_file + " : 1行目:" + speech + "(" + count + "文字)\n" );
			}
		}
	}	

	/// <summary>
	/// タグ除外した文字数を返す
	/// </summary>
	/// <returns>タグ除外した文字数</returns>
	/// <param name="speech">セリフ</param>
	private int get_speech_length(string speech)
	{
		string str = speech;
		bool has_player_name = false;

		/* タグ除外 */
		int count;
		//フキダシタグ「[xxx]」「[-]」を消す
		string has_start_chara_reg = Regex.Escape("[") + "[a-z0-9]*" + Regex.Escape("]");
		string has_end_chara_reg = Regex.Escape("[") + "-" + Regex.Escape("]");
		//フォントタグ開始・終了を消す
		string has_start_color_tag = "<color=[a-z0-9]*>";
		string has_end_color_tag = "</color>";
		//主人公名を消す
		string has_player_name_tag = "<param=player_name>";
		//資源タグ（食糧とゴールド）を消す
		string food_tag = "<param=food>";
		string gold_tag = "<param=gold>";
		//アイコンタグを消す
		string icon_tag = "<icon=.*?>";

		str = Regex.Replace(str, has_start_chara_reg, string.Empty);
		str = Regex.Replace(str, has_end_chara_reg, string.Empty);
		str = Regex.Replace(str, has_start_color_tag, string.Empty);
		str = Regex.Replace(str, has_end_color_tag, string.Empty);
		// Presence is noted before removal because the tag is gone after the next Replace.
		if (str.IndexOf(has_player_name_tag) != -1)
		{
			has_player_name = true;
		}
		str = Regex.Replace(str, has_player_name_tag, string.Empty);
		str = Regex.Replace(str, food_tag, string.Empty);
		str = Regex.Replace(str, gold_tag, string.Empty);
		str = Regex.Replace(str, icon_tag, string.Empty);		

		// Example: <color=red>Hi</color> <param=player_name> becomes "Hi " (3 characters), plus 10
		// for the name, returning 13.
		count = str.Length;
		if (has_player_name)
		{
			count += PLAYER_NAME_MAX;
		}

		return count;
	}
}
