/*
 * Builds the encoded GET parameter string from three parts: a key taken from the digest of the
 * request, the request XORed with a digest of that key, and a trailing hash that also mixes in
 * part of the account id.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// サーバーアクセス時の GET パラメータ暗号化・メッセージ認証用。
/// </summary>
public class ServerParamsUtil
{
	/// <summary>
	/// 暗号化する関数
	/// </summary>
	public static string Encrypt(string reqparam, bool account_in_session)
	{
		// Outside a session, a fixed literal replaces the saved account id.
		string s = account_in_session ? PlayerPrefs.GetString("account_id") : "__1AK0NNES__";
		return Encrypt_Core(reqparam, s);
	}
	
	public static string Encrypt_Core(string reqparam, string account_id)
	{
		var params_md5 = Utility.GetMD5Value(reqparam);

		var keybytes = new[] {params_md5[0], params_md5[1], params_md5[2], params_md5[3]};
		var keybytesStr = new StringBuilder();
		for (var i = 0; i < 4; ++i)
		{
			if (params_md5[i] < 0x10)
				keybytesStr.Append('0');
			keybytesStr.Append(System.Convert.ToString(params_md5[i], 16));
		}
		var dec_key = keybytesStr.ToString();

		var encrypted_keys = Utility.GetMD5Value(keybytes);

		var reqbytes = Encoding.ASCII.GetBytes(reqparam);

		var dec_req = new StringBuilder();
		for (var i = 0; i < reqbytes.Length; ++i)
		{
			reqbytes[i] ^= encrypted_keys[i % encrypted_keys.Length];
			if (reqbytes[i] < 0x10)
				dec_req.Append('0');
			dec_req.Append(System.Convert.ToString(reqbytes[i], 16));
		}
		var dec_i = dec_req.ToString();

		var temp_id			= string.Format("{0}ABCDEFGHIJKL", account_id);
		var add_string		= temp_id.Substring(2, 7) + " ";
		var add_hash		= Utility.GetMD5String(reqparam + add_string);

		// The output is 8 hex digits of key, then two hex digits per request byte, then the hash.
		// Padding the id with twelve letters keeps Substring(2, 7) in range, so id 12345
		// contributes 345ABCD plus a space.
		string params_string = dec_key + dec_i + add_hash;

		return params_string;
	}
}
