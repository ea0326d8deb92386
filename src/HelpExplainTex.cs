/*
 * An explain-texture record keyed by an EXPLAIN_TEXTURES id. It holds image names that are
 * serialized as a count followed by one string per name.
 */
using System.IO;

public class HelpExplainTex : IdRecord
{
	// 個々の画像が保存されているフォルダのパス格納
	public const string PATH = "Assets/Download/Textures/Explain/TW/";
	public string[] names;
	
	public HelpExplainTex():base(null) {}
	
	public HelpExplainTex(EXPLAIN_TEXTURES id, string[] names) : base(new IdKey((int)id))
	{
		this.names = names;
	}
	
	public override void TextRead(TextReader tr)
	{
		base.TextRead (tr);
		// The count prefix sizes the array; it must match the Length that TextWrite writes.
		int length = tr.ReadInt32();
		this.names = new string[length];
		for (int i = 0; i < length; i++)
		{
			this.names[i] = tr.ReadString();
		}
	}
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite (tw);
		tw.WriteInt32(this.names.Length);
		foreach (var val in this.names)
		{
			tw.WriteString(val);
		}
	}
}
