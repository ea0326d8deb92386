/*
 * Parses a JSON object string into nested Dictionary<string, object>, List<object>, long, float,
 * bool, string and null values, with one reader per value kind. Each reader is an IEnumerator that
 * hands its value to a callback and yields between steps, and parseAsync drives them so the caller
 * can spread parsing over several iterations. All readers share one cursor, iIndex, and one line
 * counter, so each must leave the cursor just past what it consumed. When boolAllString is set,
 * numbers are kept as their source text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// サーバから受領したデータを、JSON形式に従って解析を行う
/// </summary>
public class ServerSimpleJSONAsync
{
	// 解析する対象
	private string stBuffer;

	// 解析する位置
	private int iIndex;

	// 何行目
	private int iLine;

	// ほとんど正規化しない
	private bool boolAllString = false;

	// 解析終了後にセットされる辞書オブジェクト
	Dictionary<string, object> oResultDictionary = null;

	// 解析に失敗すると格納される
	Exception oException = null;

	/// <summary>
	/// An empty buffer is rejected here, before any parsing starts.
	/// </summary>
	public ServerSimpleJSONAsync(string stJSONString, bool boolAllString)
	{
		// JSON の文字列を格納する
		this.stBuffer = stJSONString;

		// 解析する場所を初期化する
		this.iIndex = 0;

		// 何行目か初期化する
		this.iLine = 1;

		// ほとんど変換を行わない
		this.boolAllString = boolAllString;

		// 文字列のないところを対象としたときは例外を投げる
		if (this.stBuffer.Length > 0)
		{
		}
		else
		{
			throw new JSONFormatException(1, 0, "*** NO RESPONSE ***");
		}
	}

	/// <summary>
	/// 解析結果の Dictionary オブジェクト
	/// </summary>
	public Dictionary<string, object> ResultDictionary
	{
		get
		{
			return this.oResultDictionary;
		}
	}


	/// <summary>
	/// 解析に失敗したとき、例外が入る
	/// </summary>
	public Exception Exception
	{
		get
		{
			return oException;
		}
	}

	/// <summary>
	/// 解析を行う関数
	/// </summary>
	public IEnumerator parseAsync()
	{
		// 解析結果の Dictionary オブジェクトを初期化
		this.oResultDictionary = null;

		// CrLf -> LF
		try
		{
			// Folding CRLF and lone CR into LF lets skipSpace count each line break once.
			this.stBuffer = this.stBuffer.Replace("\r\n", "\n").Replace("\r", "\n");
		}
		catch (Exception ex)
		{
			this.oException = ex;
			yield break;
		}

		// オブジェクトに解析する
		var en = jObject(o => { this.oResultDictionary = o as Dictionary<string, object>; });
		// ResultDictionary is assigned only when the top-level object closes successfully, so it
		// stays null after any failure.
		while (en.MoveNext())
		{
			yield return en;
		}
	}

	/// <summary>
	/// 読み込み位置のインデックスを進める
	/// </summary>
	public void updateIndex()
	{
		this.iIndex++;
	}

	/// <summary>
	/// 読み込み位置のインデックスを戻す
	/// </summary>
	public void backwardIndex()
	{
		this.iIndex--;
	}

	/// <summary>
	/// 読み込み候補位置から空白を読み飛ばす
	/// </summary>
	public void skipSpace()
	{
		// Stops on the first non-blank character. Reaching the end of the buffer throws
		// IndexOutOfRangeException, which the try blocks in jObject store in Exception.
		while (this.stBuffer[this.iIndex] == ' ' || this.stBuffer[this.iIndex] == '\t' || this.stBuffer[this.iIndex] == '\r' || this.stBuffer[this.iIndex] == '\n')
		{
			// 行番号を数える
			if (this.stBuffer[this.iIndex] == '\n')
				this.iLine++;

			this.iIndex++;
		}
	}

	/// <summary>
	/// 文字のチェック
	/// </summary>
	/// <param name="chKeyword">チェックしたいキーワード</param>
	/// <returns>読み取った内容とキーワードが同じならばtrueを返す</returns>
	public bool checkChar(char chKeyword)
	{
		// Only a match consumes the character; a mismatch leaves the cursor where it was.
		if (this.stBuffer[iIndex] == chKeyword)
		{
			this.updateIndex();
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 読み取り位置がここから Object
	/// </summary>
	/// <returns>JSON の Object を辞書化したもの</returns>
	public IEnumerator jObject(Action<object> callback)
	{
		// 返却用の Object
		Dictionary<string, object> oObject = new Dictionary<string, object>();

		// JSON Object は"{"で始まることを確認
		try
		{
			if (this.checkChar('{') == false)
				throw new JSONFormatException(16, iIndex, iIndex + ": オブジェクトは '{' ではじまるべきです、'{' がありません (" + this.stBuffer[iIndex] + ")");

			// 読み飛ばす
			this.skipSpace();

		}
		catch (Exception ex)
		{
			// Failures inside these try blocks end the enumeration quietly with Exception set.
			// Exceptions thrown by jValue and the readers it calls instead propagate out of
			// MoveNext to whoever drives parseAsync.
			this.oException = ex;
			yield break;
		}
		yield return null;

		// JSON Object のオブジェクトに取り組む
		string stName;
		while (this.stBuffer[this.iIndex] != '}')
		{
			// ダブルクォーテーションであることを確認
			try
			{
				this.skipSpace();
				if (this.checkChar('"') == false)
					throw new JSONFormatException(17, iIndex, iIndex + ": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" + this.stBuffer[iIndex] + ")");
			}
			catch (Exception ex)
			{
				this.oException = ex;
				yield break;
			}

			// オブジェクト名を読み込む
			stName = null;
			// The name is drained synchronously; checkChar has already consumed the opening quote,
			// as jString expects.
			var en = this.jString(o => { stName = o as string; });
			while (en.MoveNext());

			// ":" であることを確認
			try
			{
				this.skipSpace();
				if (this.checkChar(':') == false)
					throw new JSONFormatException(18, iIndex, iIndex + ": オブジェクト名の次はコロンであるべきです、コロンがありません (" + this.stBuffer[iIndex] + ")");

				// ":" 後は、空白を読み飛ばす
				this.skipSpace();
			}
			catch (Exception ex)
			{
				this.oException = ex;
				yield break;
			}

			// オブジェクトに格納される値を格納する。
			en = this.jValue(o => { oObject[stName] = o; });
			// A repeated name overwrites the earlier value, so the last one wins.
			while (en.MoveNext())
			{
				yield return en;
			}

			// Commas act as optional separators: a missing comma between members is accepted, and
			// so is a comma immediately followed by the closing brace.
			try
			{
				// 値のあとは、空白を読み飛ばす
				this.skipSpace();

				// "," があれば、インデックスを1つ進める
				if (this.stBuffer[this.iIndex] == ',')
					this.updateIndex();
			}
			catch (Exception ex)
			{
				this.oException = ex;
				yield break;
			}
		}

		// "}" であることを確認
		try
		{
			// 読み飛ばす
			this.skipSpace();

			if (this.checkChar('}') == false)
				throw new JSONFormatException(19, iIndex, iIndex + ": オブジェクトの最後は '}' であるべきです、'}'がありません (" + this.stBuffer[iIndex] + ")");
		}
		catch (Exception ex)
		{
			this.oException = ex;
			yield break;
		}

		callback(oObject);
		yield return null;
	}

	/// <summary>
	/// JSON の String を解析を行う
	/// </summary>
	/// <returns>解析された JSON</returns>
	public IEnumerator jString(Action<object> callback)
	{
		// "で開始されていることを確認
		int iStart = iIndex;

		// "が登場するまでの文字を取り出す
		while (stBuffer[iIndex] != '"')
		{
			// Starts just after the opening quote and stops at the first quote not preceded by a
			// backslash, because a backslash makes the loop step over the next character. For a b
			// backslash quote c quote, the slice is ab\"c, which Regex.Unescape turns into ab"c.
			if (this.stBuffer[this.iIndex] == '\\')
				this.updateIndex();
			this.updateIndex();
		}
		this.updateIndex();

		// Subtracting one drops the closing quote that the cursor has just passed.
		var str = Regex.Unescape(this.stBuffer.Substring(iStart, this.iIndex - iStart - 1));

		callback(str);
		yield return null;
	}

	/// <summary>
	/// 値の解析を行う
	/// </summary>
	/// <returns>値を格納した Object</returns>
	public IEnumerator jValue(Action<object> callback)
	{
		// Only the first character picks the reader. For strings and the three literals that
		// character is consumed here, while numbers, objects and arrays are read starting from it.
		IEnumerator en = null;

		// JSON
		switch (this.stBuffer[this.iIndex])
		{
			// ="Name" のようなStringのはじまり
			case '"':
				this.updateIndex();
				en = jString(callback);
				break;

			// -123 のような数値のはじまり
			case '-':
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				en = jNumber(callback);
				break;

			// { で始まればオブジェクト
			case '{':
				en = jObject(callback);
				break;

			// [ で始まれば配列
			case '[':
				en = jArray(callback);
				break;

			// t(r,R)ue と入っていれば、 true
			case 'T':
			case 't':
				this.updateIndex();
				en = jTrue(callback);
				break;

			// f(a,A)lse と入っていれば、 false
			case 'F':
			case 'f':
				this.updateIndex();
				en = jFalse(callback);
				break;

			// null と入っていれば、それを判定する
			case 'N':
			case 'n':
				this.updateIndex();
				en = jNull(callback);
				break;

			// その他は、処理できないので、 例外
			default:
				throw new JSONFormatException(32, iIndex, iIndex + ": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + this.stBuffer[iIndex] + ")");
		}

		if (en == null)
			yield break;

		while (en.MoveNext())
		{
			yield return en;
		}
	}

	/// <summary>
	/// 取り出した文字から数値を出力する
	/// </summary>
	/// <returns>抽出された数値</returns>
	public IEnumerator jNumber(Action<object> callback)
	{
		// ポインタの初期化
		int iStart = this.iIndex;

		// 数値の取り出し
		while (this.stBuffer[this.iIndex] != '}' && this.stBuffer[this.iIndex] != ']' && this.stBuffer[this.iIndex] != ',')
		{
			// Everything up to the next '}', ']' or ',' is taken, including trailing blanks, which
			// both TryParse calls accept under their number styles.
			this.updateIndex();
		}

		// 取り込んだ数値の取り出し
		string stNumber = this.stBuffer.Substring(iStart, (this.iIndex - iStart));


		// すべて文字列で取得する
		if (this.boolAllString)
		{
			callback(stNumber);
			yield break;
		}

		// 数値に変換する
		long iNumber = 0;
		// A dot selects float, otherwise long: 3.5 becomes the float 3.5 and -42 the long -42. An
		// exponent form without a dot, such as 1e5, fails long.TryParse and throws.
		float fNumber = 0;

		// 取り込んだ数値から、"."が見つかれば、浮動小数点として扱う
		if (stNumber.IndexOf('.') >= 0)
		{
			// 浮動小数点としての解析を試みる
			if (float.TryParse(stNumber, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fNumber) == false)
				throw new JSONFormatException(33, iIndex, iIndex + ": 値（浮動小数点）の取得に失敗しました、構文解析を中止します");

			callback(fNumber);
		}
		// 取り込んだ数値から、"."が見つからなければ、整数として扱う
		else
		{
			// 整数としての解析を試みる
			if (long.TryParse(stNumber, out iNumber) == false)
				throw new JSONFormatException(34, iIndex, iIndex + ": 値（整数）の取得に失敗しました、構文解析を中止します");

			callback(iNumber);
		}
		yield return null;
	}
	
	/// <summary>
	/// 配列
	/// </summary>
	public IEnumerator jArray(Action<object> callback)
	{
		// 格納する配列
		List<object> lsObject = new List<object>();
		
		// [でなければ終了
		if (this.checkChar('[') == false)
			throw new JSONFormatException(40, iIndex, iIndex + ": 配列は '[' ではじまるべきです、'[' がありません (" + this.stBuffer[iIndex] + ")");
		
		// 空白を読み飛ばす
		this.skipSpace();
		yield return null;

		// 配列の要素に取りかかる
		while (this.stBuffer[this.iIndex] != ']')
		{
			// 空白を読み飛ばす
			this.skipSpace();
			
			// 配列の要素に取り掛かる
			var en = this.jValue(o => { lsObject.Add(o); });
			// Elements follow the same optional-comma rule as object members.
			while (en.MoveNext())
			{
				yield return en;
			}
			
			// 空白を読み飛ばす
			this.skipSpace();
			
			// ",",があれば読み飛ばす
			if (this.stBuffer[this.iIndex] == ',')
				this.updateIndex();
		}
		
		// 空白を読み飛ばす
		this.skipSpace();
		
		// ]で終了する
		if (this.checkChar(']') == false)
			throw new JSONFormatException(41, iIndex, iIndex + ": 配列の最後は ']' であるべきです、']'がありません (" + this.stBuffer[iIndex] + ")");

		callback(lsObject);
		yield return null;
	}

	/// <summary>
	/// true を取り出す
	/// </summary>
	public IEnumerator jTrue(Action<object> callback)
	{
		{
			// Matching is case-insensitive after the leading t or T, so True and TRUE are both
			// accepted. If fewer than three characters remain, Substring throws.
			if (this.stBuffer.Substring(this.iIndex, 3).ToUpper() == "RUE")
			{
				this.iIndex += 3;
				callback(true);
			}
			else
			{
				throw new JSONFormatException(35, iIndex, iIndex + ": true を検知できませんでした");
			}
		}
		yield return null;
	}

	/// <summary>
	/// false を取り出す
	/// </summary>
	public IEnumerator jFalse(Action<object> callback)
	{
		{
			// Same rule as jTrue, with four characters after the leading f or F.
			if (this.stBuffer.Substring(this.iIndex, 4).ToUpper() == "ALSE")
			{
				this.iIndex += 4;
				callback(false);
			}
			else
			{
				throw new JSONFormatException(36, iIndex, iIndex + ": false を検知できませんでした");
			}
		}
		yield return null;
	}

	/// <summary>
	/// null を取り出す
	/// </summary>
	/// <returns>null なら null オブジェクト</returns>
	public IEnumerator jNull(Action<object> callback)
	{
		{
			// Same rule, with three characters after the leading n or N. The callback receives
			// null, which an object stores as a present key with a null value.
			if (this.stBuffer.Substring(this.iIndex, 3).ToUpper() == "ULL")
			{
				this.iIndex += 3;
				callback(null);
			}
			else
			{
				throw new JSONFormatException(37, iIndex, iIndex + ": null を検知できませんでした");
			}
		}
		yield return null;
	}
}
