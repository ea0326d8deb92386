/*
 * Base cell type for grid data, with overridable reset and text-stream read/write hooks that do
 * nothing here.
 */
using System.IO;

public class CellBase
{
	// コンストラクタ
	public CellBase(){}
	
	// セル情報の初期化
	public virtual void Init() {}
	
	// バイナリ情報テキスト書き込み
	public virtual void TextWrite(TextWriter tw){}
	
	// バイナリ情報テキスト読み込み
	public virtual void TextRead(TextReader tr){}
}
