/// <summary>
/// テーブルデータ
/// チュートリアルによる解除条件
/// </summary>
[System.Serializable]
public class TutorialUnlockCondition : IdRecord
{
	//----------------------------------------------------------------
	// 変数
	// 　※ここで定義した変数にはコンバータによりExcelからの
	// 　インポートデータが挿入される。
	//----------------------------------------------------------------
	//!解除条件のローカライズキー
	public string	localize_key;	

	//!解除条件の簡易版のローカライズキー(tipメッセージに用いる)
	public string	localize_key_short;


	//----------------------------------------------------------------
	//!	@brief	コンストラクタ
	//----------------------------------------------------------------
	public TutorialUnlockCondition() : base(null)
	{
	}

	//----------------------------------------------------------------
	//!	@brief	コンストラクタ
	//----------------------------------------------------------------
	public TutorialUnlockCondition(int _id, string _localize_key, string _localize_key_short) : base(new IdKey(_id))
	{
		// The keys are stored exactly as given, with no checks in this constructor.
		this.localize_key		= _localize_key;
		this.localize_key_short = _localize_key_short;
	}

	//----------------------------------------------------------------
	//!	@brief	サーバーチェック データの書き込み部分
	//----------------------------------------------------------------
	public override void TextWrite(TextWriter	tw)
	{
		// The base record is written first, then the two keys in field order.
		base.TextWrite(tw);

		// UIButtonLock_Tutorial shows localize_key in its lock dialog and localize_key_short in
		// its popup message.
		tw.WriteString(this.localize_key);
		tw.WriteString(this.localize_key_short);
	}
	
	//----------------------------------------------------------------
	//!	@brief	サーバーチェック データの読み込み部分
	//----------------------------------------------------------------
	public override void TextRead(TextReader	tr)
	{
		// Reads must mirror TextWrite: base data, then localize_key, then localize_key_short.
		// Changing the order in one method requires the same change in the other.
		base.TextRead(tr);
		
		this.localize_key		= tr.ReadString();
		this.localize_key_short = tr.ReadString();
	}
}
