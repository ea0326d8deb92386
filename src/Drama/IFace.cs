/*
 * Drama command contracts: each command parses its string fields and reports its branch, type and
 * needed asset kinds, and each sub-interface exposes the name or ID for one asset kind.
 */
using UnityEngine;

namespace Drama
{
	public interface ICommand
	{
		string Branch { get; }
		COMMAND CmdType { get; }
		/// <summary>
		/// This value may hold several ASSET bits at once.
		/// </summary>
		ASSET AssetRequierment { get; }
		void Parse(string[] datas);
	}

	public interface IBgRequier : ICommand
	{
		string BgName { get; }
	}

	public interface ITexturesRequier : ICommand
	{
		string[] TexNames { get; }
	}

	public interface ITextureCharaRequier : ICommand
	{
		int IdCharacter { get; }
	}

	public interface ITextureObjectRequier : ICommand
	{
		string TexName { get; }
	}

	public interface ITextRequier : ICommand
	{
		string DramaTextName { get; }
	}

	public interface IVoiceRequier : ICommand
	{
		int IdVoice { get; }
	}

	public interface IEffectRequier : ICommand
	{
		string EffectName { get; }
	}
}
