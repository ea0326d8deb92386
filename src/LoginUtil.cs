/*
 * Builds the device data sent with login and hashes passwords. The parameterless LoginInfo takes
 * the saved account hash and a platform id chosen from the running platform. CreateHash treats
 * null as empty and returns the SHA-256 digest as 64 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// ログイン・アカウント登録・引き継ぎで送る端末情報とパスワードのハッシュ
/// </summary>
public static class LoginUtil
{
	/// <summary>
	/// 送信する端末情報
	/// </summary>
	public class LoginInfo
	{
		public string uuid;
		public string hash;			// アカウントハッシュ(引き継ぎで受け取ったもの、無ければ空)
		public string platform;
		public int platform_id;		// 1:Android 2:iOS 0:その他
		public string device;
		public string carrier;
		public int language;		// SaveContext.LANGUAGE

		public LoginInfo() : this(string.Empty, GetPlatformId())
		{
		}

		/// <summary>
		/// hash が空なら保存済みのアカウントハッシュを使う
		/// </summary>
		public LoginInfo(string hash, int platform_id)
		{
			this.uuid = BundleInfo.GetUUID();
			// An empty or null hash falls back to the saved one, which PlayerPrefs returns as an
			// empty string when none is stored.
			this.hash = string.IsNullOrEmpty(hash) ? PlayerPrefs.GetString("account_hash") : hash;
			this.platform = Application.platform.ToString();
			this.platform_id = platform_id;
			this.device = SystemInfo.deviceModel;
			this.carrier = string.Empty;
			this.language = (int)SaveContext.language;
		}

		private static int GetPlatformId()
		{
			switch (Application.platform) {
			case RuntimePlatform.Android:		return 1;
			case RuntimePlatform.IPhonePlayer:	return 2;
			default:							return 0;
			}
		}
	}

	/// <summary>
	/// パスワードのハッシュ(SHA-256、小文字16進)。平文は送らない
	/// </summary>
	public static string CreateHash(string password)
	{
		using (SHA256 sha = SHA256.Create()) {
			byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}
	}
}
