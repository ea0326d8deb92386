using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// Resource spending and its gem price, the server's JSON reader, the login hash, the request
// signature and the store layer, through the game's own classes.
[Collection("Engine")]
public class ConsumeAndServerTests
{
	[Fact]
	public void JsonReadsNestedObjectsArraysAndValues()
	{
		var dict = new ServerSimpleJSON("{\"res\": 0, \"user_data\": {\"param\": {\"gold\": 120, \"rate\": 1.5}},\n \"list\": [1, \"a\", true, null]}", false).parse();

		Assert.Equal(0L, dict["res"]);
		var param = (Dictionary<string, object>)((Dictionary<string, object>)dict["user_data"])["param"];
		Assert.Equal(120L, param["gold"]);
		Assert.Equal(1.5f, param["rate"]);
		Assert.Equal(new List<object> { 1L, "a", true, null }, (List<object>)dict["list"]);
	}

	[Fact]
	public void JsonAllStringModeKeepsNumbersAsText()
	{
		var dict = new ServerSimpleJSON("{\"gold\":120,\"rate\":1.5}", true).parse();
		Assert.Equal("120", dict["gold"]);
		Assert.Equal("1.5", dict["rate"]);
	}

	[Fact]
	public void JsonFormatErrorCarriesItsCode()
	{
		var name_error = Assert.Throws<JSONFormatException>(() => new ServerSimpleJSON("{res: 0}", false).parse());
		Assert.Equal(17, name_error.ErrorCode);
		var empty = Assert.Throws<JSONFormatException>(() => new ServerSimpleJSON("", false));
		Assert.Equal(1, empty.ErrorCode);
	}

	[Fact]
	public void RequestParametersEndWithTheMd5OfParamsAndAccount()
	{
		string signed = ServerParamsUtil.Encrypt_Core("a=1", "12345");
		string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a=1345ABCD "))).ToLowerInvariant();
		string key = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a=1")), 0, 4).ToLowerInvariant();
		Assert.Equal(8 + 2 * 3 + 32, signed.Length);
		Assert.StartsWith(key, signed);
		Assert.EndsWith(md5, signed);
	}
}
