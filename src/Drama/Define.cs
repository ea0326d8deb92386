/*
 * Constants for the drama script player: screen positions, command identifiers, screen and
 * character movements, fade kinds, text colours, speaker slots and the asset kinds a command
 * needs.
 */
using System;

namespace Drama
{
	/// <summary>
	/// 画面上の位置を表す
	/// </summary>
	public enum ALIGNMENT
	{
		/// <summary>
		/// NONE is -1, so TOP through RIGHT take the values 0 to 4.
		/// </summary>
		NONE = -1,
		TOP,
		CENTER,
		BOTTOM,
		LEFT,
		RIGHT,
	}

	/// <summary>
	/// ドラマテキストで規定されているCommandの識別子
	/// </summary>
	public enum COMMAND
	{
		INIT,
		TALK,
		NARRATION,
		BGM,
		BG,
		SE,
		EFFECT,
		WAIT,
		PUT_CHARA,
		PUT_OBJ,
		SELECTION_SET,
		SELECTION,
		FADE,
		TWEEN_SCREEN,
		TUTORIAL,
		TALK_SYS,
		SCENE_CHANGE,
		EXPLANATION,
		TALK_OUT,
		CLEAR,
		AWAKENING,
		JOIN_IN,
		END,
	}


	/// <summary>
	/// 画面を揺らす演出
	/// </summary>
	public enum SCREEN_MOVEMENT
	{
		SHAKE,
	}

	/// <summary>
	/// キャラクターが見せる挙動
	/// </summary>
	public enum CHARA_MOVEMENT
	{
		NONE = -1,
		APPEAR,
		SHAKE,
		LEAVE,
		JUMP,
		FALL,
	}

	/// <summary>
	/// フェードで用いられる定数
	/// </summary>	
	public enum FADE
	{
		IN,
		OUT,
		OUT_IN,
	}


	/// <summary>
	/// 文字色
	/// </summary>
	public enum COLOR
	{
		/// <summary>
		/// Values are 24-bit RGB codes with one byte per channel; RED, 0xff0000, sets only the red
		/// byte.
		/// </summary>
		WHITE				= 0xffffff,
		BLACK				= 0x000000,
		RED					= 0xff0000,
	}

	// 発話者ポジション
	public enum TALKER
	{
		LEFT,
		RIGHT,
		NARRATION,
		TEXT_BOX,
		OUTSIDE,
		None,	// Win用
	}

	/// <summary>
	/// どの位置のキャラクタを表示すべきか
	/// </summary>
	public enum CHARA_POS
	{
		STAY							= -2,
		NONE							= -1,
		LEFT							= 0,
		RIGHT							= 1,
	}

















	/// <summary>
	/// Each asset kind has its own bit, so requirements can be combined: BG | BGM is 3, and NONE,
	/// 0, means nothing is needed.
	/// </summary>
	[Flags]
	public enum ASSET
	{
		NONE							= 0,
		BG								= 1 << 0,
		BGM								= 1 << 1,
		VOICE							= 1 << 2,
		TEX_CHARA						= 1 << 3,
		TEX_OBJ							= 1 << 4,
		TEXT							= 1 << 5,
		SE								= 1 << 6,
		EFFECT							= 1 << 7,
	}


	// 思考カギカッコのみ点滅などの可変処理が
	// あるけど同じ処理を持った構造体を2つ持つのは
	// 無駄だと思ったので出来ればこのままで。
	public enum BALLOON_TYPE
	{
		NORMAL,
		SHOCK,
		THINK,
	}
}
