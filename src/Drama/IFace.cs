using UnityEngine;

namespace Drama
{
	/// <summary>
	/// One parsed scene command; AssetRequierment is an ASSET flag set.
	/// </summary>
	public interface ICommand
	{
		string Branch { get; }
		COMMAND CmdType { get; }
		ASSET AssetRequierment { get; }
		/// <summary>
		/// Fills the command from its split text fields.
		/// </summary>
		void Parse(string[] datas);
	}

	/// <summary>
	/// Each Requier interface exposes one asset a command needs loaded.
	/// </summary>
	public interface IBgRequier
	{
		string BgName { get; }
	}

	public interface ITexturesRequier
	{
		/// <summary>
		/// Several texture names may be required by one command.
		/// </summary>
		string[] TexNames { get; }
	}

	public interface ITextureCharaRequier
	{
		/// <summary>
		/// Character is named by numeric id, not by name.
		/// </summary>
		int IdCharacter { get; }
	}

	public interface ITextureObjectRequier
	{
		string TexName { get; }
	}

	public interface ITextRequier
	{
		string DramaTextName { get; }
	}

	public interface IVoiceRequier
	{
		/// <summary>
		/// Voice is named by numeric id.
		/// </summary>
		int IdVoice { get; }
	}

	public interface IEffectRequier
	{
		string EffectName { get; }
	}
}
