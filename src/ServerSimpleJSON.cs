using System;
using System.Collections.Generic;

/// <summary>
/// JSON 文字列をその場で解析する。規則は ServerSimpleJSONAsync と同じで、失敗は例外で返る
/// </summary>
public class ServerSimpleJSON
{
	private ServerSimpleJSONAsync m_parser;

	/// <summary>
	/// 空文字列は JSONFormatException
	/// </summary>
	public ServerSimpleJSON(string stJSONString, bool boolAllString)
	{
		m_parser = new ServerSimpleJSONAsync(stJSONString, boolAllString);
	}

	/// <summary>
	/// 解析を行い、最上位のオブジェクトを辞書で返す
	/// </summary>
	public Dictionary<string, object> parse()
	{
		var en = m_parser.parseAsync();
		// The asynchronous parser stops at a format error and keeps it, so it is thrown here.
		while (m_parser.Exception == null && en.MoveNext())
		{
		}
		if (m_parser.Exception != null)
		{
			throw m_parser.Exception;
		}
		return m_parser.ResultDictionary;
	}
}
