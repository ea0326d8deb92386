/*
 * Holds the sentinel constants the drama commands use and the command classes that turn one row of
 * drama data into typed fields. Each Parse reads a string array by column: column 0 is the branch,
 * column 1 is never read, and parameters start at column 2. Empty cells fall back to defaults,
 * while non-empty cells go through int.Parse, bool.Parse or Enum.Parse and throw on text those
 * cannot convert. CmdType selects the command kind and AssetRequierment flags which assets the
 * command needs.
 */
using UnityEngine;
using System;

/**
定数定義クラス
*/
public class DramaDef
{
	////////////
	// データ //
	////////////
	public const string INVALID_DRAMA_NAME = "NONE";

	public const string EMPTY_PARAM = "";
	/// <summary>
	/// The text "-1" is the common cancel value in data cells; BgmCommand and the voice columns of
	/// the talk commands check for the same text.
	/// </summary>
	public const string CANCEL_PARAM = "-1";
	//キャラ
	public const int INVALID_CHARA_ID = -1;
	/// <summary>
	/// Also the voice sentinel: the talk commands store it in IdVoice when the voice cell is empty
	/// or reads "-1".
	/// </summary>
	public const int INVALID_OUTER_ID = -1;
	//背景
	public const string INVALID_BG_ID = null;
	//BGM
	public const string INVALID_BGM_ID = null;
	//オブジェクト
	public const string INVALID_OBJ_ID = null;
	//エフェクト
	public const string INVALID_EFFECT_ID = null;
	//ボイス
	public const int INVALID_VOICE_ID = -1;
	//会話
	public const string BALLOON_DEACTIVATE_PARAM = "-1";
	public const string INVALID_CHARA_TEX = "-1";
	public const int INVALID_TEXT_ID = -1;
	//メール送信SE
	public const string MSG_SEND_SE = "SIM_18";
	public const float MSG_SEND_SE_VOL = 0.5f;

	public const int DYNAMIC_CHARA_HERO_ID = 10000;
	/// <summary>
	/// PutCharaHandler checks DYNAMIC_CHARA_CREW_ID to take the texture from the entering crew
	/// member instead of a hero texture.
	/// </summary>
	public const int DYNAMIC_CHARA_CREW_ID = 20000;

}

namespace Drama
{
	//==============
	/**
	終了コマンド
	*/
	public class EndCommand : ICommand
	{
		public string Branch {get {return string.Empty;}}
		public COMMAND CmdType{get{return COMMAND.END;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}

		/// <summary>
		/// END, AWAKENING and JOIN_IN carry no parameters, so their Parse ignores the row.
		/// </summary>
		public void Parse(string[] datas)
		{}
	}

	/**
	改造コマンド
	*/
	public class AwakeningCommand : ICommand
	{
		public string Branch {get {return string.Empty;}}
		public COMMAND CmdType{get{return COMMAND.AWAKENING;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}

		public void Parse(string[] datas)
		{}
	}

	/**
	英雄加入コマンド
	*/
	public class JoinInCommand : ICommand
	{
		public string Branch {get{return string.Empty;}}
		public COMMAND CmdType{get{return COMMAND.JOIN_IN;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}

		public void Parse(string[] datas)
		{}
	}

	//==============
	/**
	初期化コマンド
	*/
	public class InitCommand : ITextRequier
	{
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.INIT;}}
		public ASSET AssetRequierment {get{return ASSET.TEXT;}}
		//
		public string DramaTextName { get; private set; }

		/// <summary>
		/// Columns: 0 branch, 2 drama text name, which AssetRequierment marks as a TEXT asset.
		/// </summary>
		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			//パラメータ
			DramaTextName = datas[i++];
		}
	}

	/**
	話す話す
	*/
	public class TalkCommand : IVoiceRequier, ITextureCharaRequier
	{
		public int id_text;			//変わるはず
		public int index_tex;
		public BALLOON_TYPE balloon;
		public CHARA_MOVEMENT tween;
		public int id_voice;
		public int id_font_size;		//!< フォントサイズ id
		public int id_speed;
		public bool is_need_tap;
		//
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.TALK;}}
		public ASSET AssetRequierment {get{return ASSET.VOICE | ASSET.TEX_CHARA;}}
		public int IdCharacter { get; private set; }
		public int IdVoice { get; private set; }

		/// <summary>
		/// Column layout: 2 character, 3 text id, 4 texture index, 5 balloon, 6 movement, 7 voice,
		/// 8 font size, 9 speed, 10 tap flag. Columns 2 and 3 are required; the rest fall back to
		/// defaults when empty.
		/// </summary>
		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			string param = string.Empty;
			IdCharacter = int.Parse(datas[i++]);
			// When DramaDataManager has an entering hero, the parsed id is passed through
			// EnteringHero.Replace before being stored.
			if(SingletonBase<DramaDataManager>.Instance.EnteringHero!=null)
			{ /* 仮英雄データが存在する場合元のキャラIDを仮英雄キャラIDに置き換える */
				IdCharacter = SingletonBase<DramaDataManager>.Instance.EnteringHero.Replace(IdCharacter);
			}
			id_text = int.Parse(datas[i++]);

			//--------
			param = datas[i++];
			if(string.IsNullOrEmpty(param)) index_tex = 0;
			else index_tex = int.Parse(param);

			param = datas[i++];
			if(string.IsNullOrEmpty(param)) balloon = BALLOON_TYPE.NORMAL;
			else balloon = (BALLOON_TYPE)Enum.Parse(typeof(BALLOON_TYPE), param);

			param = datas[i++];
			if(string.IsNullOrEmpty(param)) tween = CHARA_MOVEMENT.NONE;
			else tween = (CHARA_MOVEMENT)Enum.Parse(typeof(CHARA_MOVEMENT), param);

			//--------
			param = datas[i++];
			// Convert.ToString(-1) gives "-1", so both an empty cell and "-1" leave IdVoice at -1,
			// while "12" gives 12.
			if(string.IsNullOrEmpty(param) || param == System.Convert.ToString(DramaDef.INVALID_OUTER_ID))
			{
				IdVoice = DramaDef.INVALID_OUTER_ID;
			}
			else IdVoice = int.Parse(param);

			param = datas[i++];
			if(string.IsNullOrEmpty(param)) id_font_size = 0;
			else id_font_size = int.Parse(param);

			i++;							//フォント
			// Speed and the tap flag come from fixed columns 9 and 10; the i increments beside
			// them do not change which cells are read.
			param = datas[9];
			if(string.IsNullOrEmpty(param)) id_speed = 0;
			else id_speed = int.Parse(param);

			i++;									//ノータップ
			param = datas[10];
			// An empty tap cell means a tap is needed; bool.Parse accepts "true" or "false" in any
			// letter case.
			if(string.IsNullOrEmpty(param)) is_need_tap = true;
			else is_need_tap = bool.Parse(param);
		}
	}

	/**
	話す話す（キャラ外）
	ボイスと口パクのみ対応
	*/
	public class TalkOutsideCommand : IVoiceRequier
	{
		public int id_text;		//変わるはず
		public BALLOON_TYPE balloon;
		public int id_voice;
		public int id_font_size;		//!< フォントサイズ id
		public int id_speed;
		public bool is_need_tap;
		//
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.TALK_OUT;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}
		public int IdCharacter { get; private set; }
		public int IdVoice { get; private set; }

		/// <summary>
		/// Same column layout as TalkCommand, except that columns 4 and 6 are skipped and the id
		/// cells may be empty: an empty character cell becomes TALKER.OUTSIDE cast to int, and an
		/// empty text cell becomes INVALID_TEXT_ID.
		/// </summary>
		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			string param = string.Empty;
			param = datas[i++];
			if(string.IsNullOrEmpty(param)) IdCharacter = (int)TALKER.OUTSIDE;
			else IdCharacter = int.Parse(param);

			param = datas[i++];
			if(string.IsNullOrEmpty(param)) id_text = DramaDef.INVALID_TEXT_ID;
			else id_text = int.Parse(param);

			i++;
			param = datas[i++];
			if(string.IsNullOrEmpty(param)) balloon = BALLOON_TYPE.NORMAL;
			else balloon = (BALLOON_TYPE)Enum.Parse(typeof(BALLOON_TYPE), param);

			i++;

			param = datas[i++];
			if(string.IsNullOrEmpty(param) || param == System.Convert.ToString(DramaDef.INVALID_OUTER_ID))
			{
				IdVoice = DramaDef.INVALID_OUTER_ID;
			}
			else IdVoice = int.Parse(param);

			param = datas[i++];
			if(string.IsNullOrEmpty(param)) id_font_size = 0;
			else id_font_size = int.Parse(param);

			i++;							//フォント
			param = datas[9];
			if(string.IsNullOrEmpty(param)) id_speed = 0;
			else id_speed = int.Parse(param);

			i++;									//ノータップ
			param = datas[10];
			if(string.IsNullOrEmpty(param)) is_need_tap = true;
			else is_need_tap = bool.Parse(param);
		}
	}

	/**
	話す話す
	*/
	public class TalkSystemCommand : ICommand
	{
		public int id_text;		//変わるはず
		public ALIGNMENT position;
		public int id_speed;
		public bool is_need_tap;
		//
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.TALK_SYS;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}

		/// <summary>
		/// Columns: 2 text id and 3 ALIGNMENT name, both required, then speed at 9 and tap flag at
		/// 10 with the same defaults as TalkCommand.
		/// </summary>
		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			//パラメータ
			id_text = int.Parse(datas[i++]);
			position = (ALIGNMENT)Enum.Parse(typeof(ALIGNMENT), datas[i++]);

			i++;							//フォント
			string param = datas[9];
			if(string.IsNullOrEmpty(param)) id_speed = 0;
			else id_speed = int.Parse(param);

			i++;									//ノータップ
			param = datas[10];
			if(string.IsNullOrEmpty(param)) is_need_tap = true;
			else is_need_tap = bool.Parse(param);
		}

	}

	/**
	ナレーションコマンド
	Talkコマンドのインスタンス数削減の為、ボイスと口パクをなくしたTalkCommand
	バイブレーションもなし
	*/
	public class NarrationCommand : ICommand
	{
		public int id_text;		//変わるはず
		//
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.NARRATION;}}
		public ASSET AssetRequierment {get{return ASSET.NONE;}}

		/// <summary>
		/// Only column 2, the text id, is read, and it must be an integer.
		/// </summary>
		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			//パラメータ
			id_text = int.Parse(datas[i++]);
		}
	}

	/**
	バックグラウンド
	*/
	public class BgmCommand : ICommand
	{
		public string Branch {get; private set;}
		public COMMAND CmdType{get{return COMMAND.BGM;}}
		public ASSET AssetRequierment {get{return ASSET.BGM;}}
		//
		public string BgmName { get; private set; }

		public void Parse(string[] datas)
		{
			int i = 0;
			Branch = datas[i++];
			i++;
			//パラメータ
			BgmName = datas[i++];
			// "-1" becomes null, which BgmHandler treats as stopping the BGM.
			if(BgmName == "-1") BgmName = null;
		}
	}
	//==============
}
