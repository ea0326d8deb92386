/*
 * Moves an existing account onto this device with a password, a Facebook ID or a Google ID. Each
 * public method fills in one credential and passes empty strings for the others to a shared core.
 * The core removes the stored account hash and sends the transfer request with this device's uuid
 * and platform id. On success it saves the returned account id and hash and calls the callback; on
 * failure it puts back the old hash.
 */
using UnityEngine;
using System;

public class DataTransferUtil {
	/// <summary>
	/// 引き継ぎ
	/// </summary>
	public static bool AccountTransferWithPassword(string account_id, string password, System.Action callback_success)
	{
		return AccountTransferCore(account_id, password, string.Empty, string.Empty, callback_success);
	}

	public static bool AccountTransferWithFacebookID(string account_id, string fb_user_id, System.Action callback_success)
	{
		return AccountTransferCore(account_id, string.Empty, fb_user_id, string.Empty, callback_success);
	}

    public static bool AccountTransferWithGoogleID(string account_id, string google_id, System.Action callback_success)
    {
        return AccountTransferCore(account_id, string.Empty, string.Empty, google_id, callback_success);
    }

	private static bool AccountTransferCore(string account_id, string password, string fb_user_id, string google_id, System.Action callback_success)
	{
        //ここでPlayerPrefsのaccount_hashを削除してしまう
        //その後取ってきたhashで上書きするので一度消しておいて問題ない
        bool had_hash = PlayerPrefs.HasKey("account_hash");
        // The old hash is kept so a failed request can put it back; if no key existed, nothing is
        // restored.
        string old_hash = PlayerPrefs.GetString("account_hash");
        PlayerPrefs.DeleteKey("account_hash");

		var login_info = new LoginUtil.LoginInfo();

		// Only a hash of the password goes into the request.
		string hash_uuid = LoginUtil.CreateHash(password);

        ConnectBase client = new ConnectBase();
		var req = CommonAccountTransferRequest.Create(account_id, login_info.uuid, hash_uuid, fb_user_id, google_id, login_info.platform_id);
		// Returns the result of Request, not of the transfer; the outcome arrives later in the
		// callback.
		return client.Request(req, (bool success, ServerWebResponse response) => 
		{
			if (success)
			{
				CommonAccountTransferResponse res = response as CommonAccountTransferResponse;
				PlayerPrefs.SetString("account_id", res.account_id);
				PlayerPrefs.SetString("account_hash", res.account_hash);
				
				if (callback_success != null)
				{
					callback_success();
				}
			}
			else if (had_hash)
			{
				PlayerPrefs.SetString("account_hash", old_hash);
			}
		});
	}
}
