/*
 * Checks every drama script under the drama root for format errors and reports one integration
 * test result. Start walks country, story and chapter folders, skipping chapter folders whose
 * names end in _txt. For each chapter, check_format loads each .txt file there, splits its lines
 * on commas, and sends each row to a check_ method chosen by its command cell. The field
 * drama_file holds the file being checked so the check methods can name it in messages. Every
 * problem is appended to errorLog, and the test passes only if that list is still empty after the
 * whole walk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class DramaFormatTest : MonoBehaviour {
	/// <summary>
	/// Collects one message per problem found; Start creates it before the walk, and its count at
	/// the end decides pass or fail.
	/// </summary>
	private List<string> errorLog;
	/// <summary>
	/// Path of the drama file now being checked. check_format sets it before each file, and the
	/// check methods and get_talk_id_from_txt read it, so they must run inside that loop.
	/// </summary>
	private string      drama_file;
	private string drama_root = "Assets/Download/Data/Drama/";

	private void Start() {
		// Both sound managers are set up before the walk because check_bgm plays each BGM named in
		// a script to see whether it exists.
		BgmManager.Initialize();
		SeManager.Initialize();

		errorLog = new List<string>();

		// Only the top level is listed here, and roop_stories and roop_chapters each list one more
		// level, so scripts are found at root/country/story/chapter. A trailing slash is added
		// before each step down.
		string[] dir_array = Directory.GetDirectories( drama_root , "*" , SearchOption.TopDirectoryOnly );
		foreach( string country_path in dir_array ) {
			roop_stories( country_path + "/" );
		}

		if( errorLog.Count == 0 ) {
			IntegrationTest.Pass( gameObject );
		}
		else {
			// On failure every collected message is printed between separator lines before the
			// test is marked failed.
			Debug.Log( "================" );
			foreach( string log in errorLog ) {
				Debug.Log( log );
			}
			Debug.Log( "================" );
			IntegrationTest.Fail( gameObject );
		}
	}

	/// <summary>
	/// 大文字が含まれているかどうか
	/// </summary>
	/// <returns><c>true</c>, if has upper char was ised, <c>false</c> otherwise.</returns>
	/// <param name="file_name">File name.</param>
	private bool HasUpperChar( string file_name )
	{
		// Returns at the first uppercase character, so "Forest01" stops at index 0 with true,
		// while "forest01" scans all eight characters and returns false; an empty name also
		// returns false.
		bool flag = false;
		for (int i = 0; i < file_name.Length; i++)
		{
			flag = Char.IsUpper(file_name[i]);
			if (flag)
			{
				break;
			}
		}
		return (flag);
	}

	private void roop_stories( string country_path ) {
		string[] dir_array = Directory.GetDirectories( country_path , "*" , SearchOption.TopDirectoryOnly );
		foreach( string story_path in dir_array ) {
			roop_chapters( story_path + "/" );
		}
	}

	private void roop_chapters( string story_path ) {
		string[] dir_array = Directory.GetDirectories( story_path , "*" , SearchOption.TopDirectoryOnly );
		foreach( string chapter_path in dir_array ) {
			// Folders ending in _txt hold the speech text files that belong to a chapter, not
			// command scripts, so they are not format-checked here.
			if(!chapter_path.EndsWith("_txt")){
				check_format( chapter_path + "/" );
			}
		}
	}

	/// <summary>
	/// セリフファイルからセリフを取る
	/// </summary>
	private List<string> get_talk_id_from_txt( string chapter_path ) {
		List<string> talk_id_list = new List<string>();

		// Derives the text file path from the chapter folder. With chapter_path "a/ch01/" and a
		// drama file x.txt, the trailing slash is removed, "_txt/" is appended and the file name
		// follows, giving "a/ch01_txt/x.txt".
		string txt_path = chapter_path.Remove( chapter_path.Length - 1 ) + "_txt/" + Path.GetFileName( drama_file );

		var drama_text = (TextAsset)ResourceLoader.Load(txt_path );

		// Any exception while reading, including one caused by a load that gave no TextAsset, is
		// recorded as the text file not existing, and the list gathered so far is returned.
		try {
			using( StringReader drama_reader = new StringReader( drama_text.text ) ) {
				int count = 1;
				while( drama_reader.Peek() > -1 ) {
					// Peek sees the same line until ReadLine takes it, so a pass with an even count
					// reads nothing and every line is kept.
					if( count % 2 == 1 ) {
						string line = drama_reader.ReadLine();
						talk_id_list.Add( line );
					}
					count++;
				}
			}
		}
		catch( Exception ) {
			errorLog.Add( txt_path + "（ドラマのセリフファイル）が存在しません" );
		}

		return talk_id_list;
	}

	private void check_format( string chapter_path ) {
		// Searches the chapter folder and all of its subfolders, so nested .txt files are checked
		// too.
		string[] files = Directory.GetFiles( chapter_path , "*.txt", SearchOption.AllDirectories );
		foreach( string path in files ) {
			drama_file = path;
			List<string>  talk_id_list = new List<string>();

			var drama_text = (TextAsset)ResourceLoader.Load(drama_file );

			List<string[]> line_list = new List<string[]>();
			using( StringReader drama_reader = new StringReader( drama_text.text ) ) {
				while( drama_reader.Peek() > -1 ) {
					string line   = drama_reader.ReadLine();
					// Cells are split on every comma with no quoting rules, so a cell that itself
					// contains a comma shifts all later cells one column to the right.
					string[] data = line.Split( new char[] { ',' } );

					line_list.Add( data );
				}
			}

			// 空データがあったら確認を始めない
			try {
				// Reading cell index 10 of the first row probes whether the file has rows of at
				// least eleven cells. A short first row throws IndexOutOfRangeException. An empty
				// file leaves line_list empty, and the list indexer then throws
				// ArgumentOutOfRangeException, which the ArgumentException handler catches. These
				// outcomes are only logged, and the row loop below runs either way.
				string tmp = line_list[0][10];
				if ( tmp == null)
				{
					IntegrationTest.Fail(this.gameObject,"空データを検出");
				}
			}
			catch(IndexOutOfRangeException) {
				errorLog.Add( "V列までデータが出力されてません：" + drama_file );
			}
			catch(ArgumentException) {
				errorLog.Add( "コンバートが失敗して空ファイルになっている模様：" + drama_file );
			}
			catch(Exception e) {
				errorLog.Add( drama_file + "\n" + e.Message );
			}

			// count is the 1-based row number within the file. Messages report a cell row of count
			// + 2, so row 1 of the file is shown as, for example, H3.
			int count = 1;
			foreach( string[] line_str in line_list ) {
				try {
					// Enum.Parse maps the command cell to Drama.COMMAND by name. An unknown name
					// or an empty cell throws ArgumentException. A numeric string parses to that
					// number even when no member has it, and such a value falls to the default
					// branch.
					switch( (Drama.COMMAND)Enum.Parse( typeof( Drama.COMMAND ) , line_str[(int)Drama.DATA.COMMAND] ) ) {

						case Drama.COMMAND.INIT:
							this.check_init( line_str , count );
							break;

						case Drama.COMMAND.TALK:
							this.check_talk( line_str , count , talk_id_list );
							break;

						// TALK_OUT rows are accepted with no cell checks, as are END rows below.
						case Drama.COMMAND.TALK_OUT:
							break;

						case Drama.COMMAND.NARRATION:
							this.check_narration( line_str , count );
							break;

						case Drama.COMMAND.BGM:
							this.check_bgm( line_str , count );
							break;

						case Drama.COMMAND.BG:
							this.check_bg( line_str , count );
							break;

						case Drama.COMMAND.SE:
							this.check_se( line_str , count );
							break;

						case Drama.COMMAND.EFFECT:
							this.check_effect( line_str , count );
							break;

						case Drama.COMMAND.WAIT:
							this.check_wait( line_str , count );
							break;

						case Drama.COMMAND.PUT_CHARA:
							this.check_put_chara( line_str , count );
							break;

						case Drama.COMMAND.PUT_OBJ:
							this.check_put_obj( line_str , count );
							break;

						case Drama.COMMAND.SELECTION_SET:
							this.check_selection_set( line_str , count );
							break;

						case Drama.COMMAND.SELECTION:
							this.check_selection( line_str , count );
							break;

						case Drama.COMMAND.FADE:
							this.check_fade( line_str , count );
							break;

						case Drama.COMMAND.TWEEN_SCREEN:
							this.check_tween_screen( line_str , count );
							break;

						case Drama.COMMAND.TUTORIAL:
							this.check_tutorial( line_str, count);
							break;

						case Drama.COMMAND.TALK_SYS:
							this.check_talk_sys( line_str, count);
							break;

						case Drama.COMMAND.SCENE_CHANGE:
							this.check_scene_change( line_str, count );
							break;

                        case Drama.COMMAND.EXPLANATION:
							this.check_explanation( line_str, count );
							break;

						case Drama.COMMAND.CLEAR:
							this.check_clear( line_str, count );
							break;

						case Drama.COMMAND.END:
							break;

						default:
							errorLog.Add( "コマンドIDが不正です : " + drama_file + " Line : " + count );
							break;
					}
				}
				catch( ArgumentException ) {
					// F is the command column in this message; the row is skipped and checking
					// goes on with the next row.
					errorLog.Add( "コマンドが不正です(F" + ( count + 2 ) + "セル) : " + drama_file + " Line : " + count );
				}
				catch( IndexOutOfRangeException ) {
					// A check_ method that reads a column beyond the row's cell count also lands
					// here. One short row therefore gives this single message, and the rest of
					// that row's checks are skipped.
					errorLog.Add( "列数が不足しています : " + drama_file + " Line : " + count );
				}
				count++;
			}
		}
	}

	private void check_init( string[] str , int line ) {
		if( str[(int)Drama.DATA.FILENAME] == string.Empty ) {
			errorLog.Add( "INIT(H" + ( line + 2 ) + "セル) : ファイル名が指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_talk( string[] str , int line , List<string> talk_id_list ) {
		// Only a branch cell holding exactly one space is flagged; an empty cell or other
		// whitespace passes.
		if( str[(int)Drama.DATA.BRANCH] == " " ) {
			errorLog.Add( "TALK(D" + ( line + 2 ) + "セル): 分岐セルに空白が入ってます : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.CHARAID] == string.Empty ) {
			errorLog.Add( "TALK(H" + ( line + 2 ) + "セル): 話者IDが指定されていません : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.TEXTID] == string.Empty ) {
			errorLog.Add( "TALK(K" + ( line + 2 ) + "セル): セリフIDが指定されていません : " + drama_file + " Line : " + line );
		}

		// An empty balloon cell is allowed. Otherwise Enum.IsDefined with a string matches member
		// names only, case-sensitively, so a numeric value is flagged even if a member has that
		// number.
		if( ( str[(int)Drama.DATA.BALLOON_DIRECT] != string.Empty ) && ( Enum.IsDefined( typeof( Drama.BALLOON_TYPE ) , str[(int)Drama.DATA.BALLOON_DIRECT] ) == false ) ) {
			errorLog.Add( "TALK(O" + ( line + 2 ) + "セル): フキダシIDが不正です : " + drama_file + " Line : " + line );
		}

		if( ( str[(int)Drama.DATA.CHARA_MOVEMENT] != string.Empty ) && ( Enum.IsDefined( typeof( Drama.CHARA_MOVEMENT ) , str[(int)Drama.DATA.CHARA_MOVEMENT] ) == false ) ) {
			errorLog.Add( "TALK(Q" + ( line + 2 ) + "セル): 動作IDが不正です : " + drama_file + " Line : " + line );
		}
	}

	private void check_narration( string[] str , int line ) {
		if( str[(int)Drama.DATA.TEXTID] == string.Empty ) {
			errorLog.Add( "NARRATION(H" + ( line + 2 ) + "セル): セリフIDが指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_bgm( string[] str , int line ) {
		if( str[(int)Drama.DATA.BGM] == string.Empty ) {
			errorLog.Add( "BGM(H" + ( line + 2 ) + "セル): BGMが指定されていません : " + drama_file + " Line : " + line );
		}

		// StartBGM's return value serves as the existence check. It runs even after an empty cell,
		// so an empty cell gives two messages.
		if( BgmManager.StartBGM( str[(int)Drama.DATA.BGM] ) == false ) {
			errorLog.Add( string.Format( "BGM(H{0}セル): {1} BGMが存在しません : Line : {2}" , line + 2 , str[(int)Drama.DATA.BGM] , line ) );
		}
		BgmManager.StopBGM();
	}

	private void check_bg( string[] str , int line ) {
		// 背景
		string bg_path = str[(int)Drama.DATA.BG];
		// -1 は廃止なのでチェックしない
		if (bg_path != "-1")
		{
			// The uppercase check only adds a message and the load below is still tried, so one
			// name can yield both errors.
			if(HasUpperChar(bg_path))
			{
				// 文字列に大文字が含まれている場合ImageがAssetBUndleから見つからずエラーになる
				errorLog.Add( string.Format( "BG(H{0}セル): {1} 画像指定に大文字が含まれておりAssetBundleのロードができません。 {2}" , line + 2 ,bg_path ,drama_file) );
			}
			// For example, a cell of forest loads Assets/Download/Textures/Drama/Bg/forest.png.
			UnityEngine.Object bg = ResourceLoader.Load( "Assets/Download/Textures/Drama/Bg/" + bg_path + ".png" );
			if( bg == null ) {
				errorLog.Add( string.Format( "BG(H{0}セル): {1} 画像が存在しません {2}" , line + 2 , bg_path ,drama_file) );
			}
		}
	}

	private void check_se( string[] str , int line ) {
		// For SE only emptiness is checked; unlike BGM, the sound itself is not looked up.
		if( str[(int)Drama.DATA.SE] == string.Empty ) {
			errorLog.Add( "SE(H" + ( line + 2 ) + "セル): SEが指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_effect( string[] str , int line ) {
		// ALIGNMENT must be given by member name; an empty cell is not a defined name and is
		// flagged.
		if( !Enum.IsDefined( typeof( Drama.ALIGNMENT ) , str[(int)Drama.DATA.EFFECT_ALIGNMENT] ) ) {
			errorLog.Add( "EFFECT(K" + ( line + 2 ) + "セル) : ALIGNMENTが不正です : " + drama_file + " Line : " + line );
		}

		string effect_path = str[(int)Drama.DATA.EFFECT_PATH];
		// -1 はエフェクト無しとして許容されるのでチェックしない
		if (effect_path != "-1")
		{
			if(HasUpperChar(effect_path))
			{
				// 文字列に大文字が含まれている場合PrefabがAssetBUndleから見つからずエラーになる
				errorLog.Add( string.Format( "EFFECT(H{0}セル): {1} ファイル指定に大文字が含まれておりAssetBundleのロードができません。 {2}" , line + 2 , effect_path ,drama_file) );
			}
			// The prefab path has .prefab appended, so a cell of spark resolves to
			// Assets/Download/Prefabs/Effects/Drama/spark.prefab.
			UnityEngine.Object effect = ResourceLoader.Load("Assets/Download/Prefabs/Effects/Drama/" + effect_path + ".prefab");
			if( effect  == null  )
            {
				errorLog.Add( string.Format( "EFFECT(H{0}セル): {1} エフェクトのPrefabが存在しません。 {2}" , line + 2 ,effect_path,drama_file) );
			}
		}
	}

	private void check_wait( string[] str , int line ) {
		// Only presence is checked, so a non-numeric wait value passes.
		if( str[(int)Drama.DATA.WAIT] == string.Empty ) {
			errorLog.Add( "WAIT(H" + ( line + 2 ) + "セル) : 待機ミリ秒が指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_put_chara( string[] str , int line ) {
		if( !Enum.IsDefined( typeof( Drama.CHARA_POS ) , str[(int)Drama.DATA.CHARA_POS] ) ) {
			errorLog.Add( "PUT_CHARA(K" + ( line + 2 ) + "セル) : POSITIONが不正です : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.CHARA_CODE] == string.Empty ) {
			errorLog.Add( "PUT_CHARA(N" + ( line + 2 ) + "セル) : キャラ画像番号が指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_put_obj( string[] str , int line ) {
		// オブジェクト(PUT_OBJ コマンド)
		string obj_path = str[(int)Drama.DATA.OBJ];
		// -1 は廃止なのでチェックしない
		if (obj_path != "-1")
		{
			if(HasUpperChar(obj_path))
			{
				// 文字列に大文字が含まれている場合ImageがAssetBUndleから見つからずエラーになる
				errorLog.Add( string.Format( "OBJ(H{0}セル): {1} 画像指定に大文字が含まれておりAssetBundleのロードができません。 {2}" , line + 2 ,obj_path ,drama_file) );
			}
			UnityEngine.Object obj = ResourceLoader.Load( "Assets/Download/Textures/Drama/Object/" + obj_path + ".png" );
			if( obj == null ) {
				errorLog.Add( string.Format( "OBJ(H{0}セル): {1} 画像が存在しません {2}" , line + 2 , obj_path ,drama_file) );
			}
		}
	}

	private void check_selection_set( string[] str , int line ) {
		if( str[(int)Drama.DATA.TENKI_TAGNO] == string.Empty ) {
			errorLog.Add( "SELECTION_SET(H" + ( line + 2 ) + "セル) : 選択肢タグ付けが指定されていません : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.TENKI_TEXTID] == string.Empty ) {
			errorLog.Add( "SELECTION_SET(K" + ( line + 2 ) + "セル) : テキストIDが指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_selection( string[] str , int line ) {
		if( str[(int)Drama.DATA.TENKI_SKIPPABLE] == string.Empty ) {
			errorLog.Add( "SELECTION(H" + ( line + 2 ) + "セル) : スキップ可不可が指定されていません : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.TENKI_TEXTID] == string.Empty ) {
			errorLog.Add( "SELECTION(K" + ( line + 2 ) + "セル) : テキストIDが指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_fade( string[] str , int line ) {
		// Direction and color must both be member names, while the fade time, like WAIT, is only
		// checked for presence.
		if( !Enum.IsDefined( typeof( Drama.FADE ) , str[(int)Drama.DATA.FADE_DIRECTION] ) ) {
			errorLog.Add( "FADE(H" + ( line + 2 ) + "セル) : FADE方向が不正です : " + drama_file + " Line : " + line );
		}

		if( !Enum.IsDefined( typeof( Drama.COLOR ) , str[(int)Drama.DATA.COLOR_ID] ) ) {
			errorLog.Add( "FADE(K" + ( line + 2 ) + "セル) : COLOR_IDが不正です : " + drama_file + " Line : " + line );
		}

		if( str[(int)Drama.DATA.FADE_TIME] == string.Empty ) {
			errorLog.Add( "FADE(N" + ( line + 2 ) + "セル) : フェード時間が指定されていません : " + drama_file + " Line : " + line );
		}
	}

	private void check_tween_screen( string[] str , int line ) {
		if( !Enum.IsDefined( typeof( Drama.SCREEN_MOVEMENT ) , str[(int)Drama.DATA.SCREEN_MOVEMENT] ) ) {
			errorLog.Add( "TWEEN_SCREEN(H" + ( line + 2 ) + "セル) : 動きの種類が不正です : " + drama_file + " Line : " + line );
		}
	}

	private void check_tutorial( string[] str , int line ) {
		string tutorial = str[(int)Drama.DATA.TUTORIAL];

		// Split never yields null cells, so this test amounts to an empty-cell check.
		if ( String.IsNullOrEmpty( tutorial ) ) {
			errorLog.Add( string.Format( "TUTORIAL(H{0}セル)：チュートリアルパラメータが空欄です： {1} Line：{2}" , line + 2 , drama_file , line ) );
		}
	}

	private void check_talk_sys( string[] str , int line ) {
		string text_id = str[(int)Drama.DATA.TEXTID];
		string alignment = str[(int)Drama.DATA.TALKSYS_ALIGNMENT];

		// The alignment must name a member, and only then is it parsed, so Enum.Parse below cannot
		// throw for it.
		if ( Enum.IsDefined( typeof( Drama.ALIGNMENT ) , alignment ) == false ) {
			errorLog.Add( string.Format( "TALK_SYS(K{0}セル)：場所の指定が不正です： {1} Line：{2}" , line + 2 , drama_file , line ) );
		}
		else {
			Drama.ALIGNMENT ali = (Drama.ALIGNMENT)Enum.Parse( typeof( Drama.ALIGNMENT ) , alignment );

			// NONE で TALK_SYS が発動しない場合はここのチェック以外要らない
			if ( ali != Drama.ALIGNMENT.NONE ) {
				int ret = 0;

				// TryParse gives false for text such as abc, and -1 parses but is rejected as
				// negative; 12 passes.
				bool flag = int.TryParse( text_id , out ret );

				if ( flag == false || ret < 0 ) {
					errorLog.Add( string.Format( "TALK_SYS(H{0}セル)：テキストIDが不正です： {1} Line：{2}" , line + 2 , drama_file , line ) );
				}
			}
		}
	}


	private void check_scene_change( string[] str , int line ) {

		string scene_name = str[(int)Drama.DATA.CHANGE_SCENE_ID];
		if ( String.IsNullOrEmpty( scene_name ) ) {
			errorLog.Add( string.Format( "CHANGE_SCENE(H{0}セル)：シーン遷移先が指定されていません： {1} Line：{2}" , line + 2 , drama_file , line ) );
		}

		// The load is tried even when the cell is empty, which can add a second message. The name
		// is appended as is, with no extension added.
		UnityEngine.Object scene = ResourceLoader.Load( "Assets/Resources/Prefabs/Scenes/" + scene_name );
		if ( scene == null ) {
			errorLog.Add( string.Format( "CHANGE_SCENE(H{0}セル)：シーンPrefabが存在しない->{1} ： {2} Line：{3}" , line + 2, scene_name , drama_file , line ) );
		}
	}

	private void check_explanation( string[] str , int line ) {
		string explain_image_code = str[(int)Drama.DATA.EXPLAIN_IMAGE_CD];

		if ( String.IsNullOrEmpty( explain_image_code ) ) {
			errorLog.Add( string.Format( "EXPLANATION(H{0}セル)：解説図IDが指定されていません： {1} Line：{2}" , line + 2 , drama_file , line ) );
		}

		try {
			// Enum.Parse accepts a member name or any numeric string, so a number passes here even
			// without a matching member. Empty or unknown names throw and are caught below, so an
			// empty cell yields both messages.
			Enum.Parse( typeof( EXPLAIN_TEXTURES ) , explain_image_code );
		}
		catch {
			errorLog.Add( string.Format( "EXPLANATION(H{0}セル)：解説図ID「{1}」は存在しません： {2} Line：{3}" , line + 2 , explain_image_code , drama_file , line ) );
		}

	}

	/// <summary>
	/// CLEAR rows are accepted with no cell checks.
	/// </summary>
	private void check_clear( string[] str , int line ) {
	}
}
