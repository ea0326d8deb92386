/*
 * Decides once per check whether to ask the server for the daily login bonus, and shows the bonus
 * window when one is granted. The decision uses the last bonus time stored in PlayerPrefs and a
 * 05:00 daily boundary. After a successful request it may log in again, then records the new bonus
 * time. m_done is static state that callers poll through IsDone to learn when the flow has
 * finished, including after the bonus window closes.
 */
using System;
using UnityEngine;

public class LoginBonus
{
    private static bool m_done;
    /// <summary>
    /// One connector is shared by the bonus request and the login request.
    /// </summary>
    private static ConnectBase m_Connector = new ConnectBase();

    public static bool IsDone()
    {
        return m_done;
    }

    public static void Check()
    {
        // Reset on every check. It only becomes true on the paths below.
        m_done = false;
        bool need_regist = true;
        // "NONE" means no bonus was ever recorded, and then a request is always made.
        string ymd = PlayerPrefs.GetString("LOGIN_BONUS_TIME","NONE");
        bool need_login = false;
        //--------------------------------------
        // 初回起動
        //--------------------------------------
        if(ymd != "NONE")
        {
            DateTime dt = DateTime.Parse(ymd);
            DateTime now = TimeUtil.Now;
            // The bonus day rolls over at 05:00 of the current day.
            DateTime bonus_time = now.Date.AddHours(5d);

            //--------------------------------------
            // ここらは時刻変更で登録NoはずにークリアされるのでLogin時間でチェックしたりする必要がある
            //--------------------------------------
            if( dt > bonus_time || now < bonus_time)
            {
                need_regist = false;
            }
            else
            {
                string login_ymd = PlayerPrefs.GetString("LOGIN_TIME", "NONE");
                DateTime login_dt = DateTime.Parse(login_ymd);
                // If the stored login time is before today's boundary and now is past it, a new
                // login follows the successful bonus request.
                if( login_dt < bonus_time && now > bonus_time)
                {
                    need_login = true;
                }
            }

        }

        if(need_regist)
        {
            // If the request fails, m_done stays false and the stored bonus time is not updated.
            m_Connector.Request( GameGetLoginBonusRequest.Create(),
                                 (bool success, ServerWebResponse resp)=>
                                    {
                                        if( success == true )
                                        {
                                            //--------------------------------------
                                            //ログインできてなければループインする
                                            //--------------------------------------
                                            if(need_login == true)
                                            {
                                                Login();
                                            }

                                            GameGetLoginBonusResponse  res = (GameGetLoginBonusResponse)resp;
                                            // A non-zero seq_no means a bonus was granted. m_done
                                            // is then set only when the window closes.
                                            if(res.received_bonus != null && res.received_bonus.seq_no != 0)
                                            {
                                                LoginBonusWindow.Open(res.received_bonus, res.bonus_calendar, () =>
                                                {
                                                    m_done = true;
                                                });
                                            }
                                            else
                                            {
                                                m_done = true;
                                            }

                                            DateTime now = TimeUtil.Now;
                                            // The bonus time is written after success, so the next
                                            // check within the same day skips the request.
                                            PlayerPrefs.SetString("LOGIN_BONUS_TIME", now.ToString());
                                        }
                                    });
        }
        else
        {
            m_done = true;
        }
    }

    //--------------------------------------
    //ボーナスの後でログインを実行しないといけない
    //--------------------------------------
    private static void Login()
    {
        LoginUtil.LoginInfo  LoginInfo;
        string GuestCID = PlayerPrefs.GetString("account_id");
        // Each hashed SNS id is sent only when it matches the active login type. Otherwise it is
        // sent as an empty string.
        string FacebookCID = BootMain.m_sns_login_type == BootMain.SNS_LOGIN_TYPE.FACEBOOK ? SingletonBase<FacebookManager>.Instance.UserIdHashed : string.Empty;
        string GPGUserID = BootMain.m_sns_login_type == BootMain.SNS_LOGIN_TYPE.GOOGLE ? GooglePlayGameServiceUtil.UserIdHashed : string.Empty;

        LoginInfo = new LoginUtil.LoginInfo( string.Empty, 1);

        // アイテムチケットコードを送る
        string register_code_tmp = string.Empty;
        m_Connector.Request(GameLoginRequest.Create(GuestCID,
                            FacebookCID,
                            GPGUserID,
                            LoginInfo.uuid,
                            LoginInfo.hash,
                            "JA",
                            LoginInfo.platform,
                            LoginInfo.device,
                            LoginInfo.carrier,
                            LoginInfo.platform_id,
							register_code_tmp),
                             (bool success, ServerWebResponse resp) =>
                             {
                                 // The login time is written and purchase initialisation starts on
                                 // every response, success or not.
                                 PlayerPrefs.SetString("LOGIN_TIME", DateTime.Now.ToString());
                                 SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
                             });
    }
}
