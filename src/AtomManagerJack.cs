/*
 * Concrete reward sender. AtomReward posts the scheme with a platform id from a new
 * LoginUtil.LoginInfo and always returns true, so the base state machine stops until the callback
 * fires. On success it shows a confirmation dialog. On failure the response code decides the
 * callback value, which is false only for 107011 and -4, and those schemes stay stored. Rewards
 * are sent only outside the tutorial, while the sim scene is in its PLAY sequence, and with no
 * request in flight.
 */
using System;
public class AtomManagerJack : AtomManager
{
	ConnectBase m_connect = new ConnectBase();
	public static bool hoge = false;
	
	public override bool AtomReward(string urlScheme, Action<bool> resultCallback)
    {
    	LoginUtil.LoginInfo plInfo = new LoginUtil.LoginInfo("", 1);
        m_connect.Request(AtomAtomRewardRequest.Create(urlScheme, plInfo.platform_id, ""), 
        (bool success, ServerWebResponse resp) => 
        {
            if ( success )
            {
                DialogMessage.Open(DialogBase.Type.Confirm, Localization.Get("ATOM_REWARD_CONTEXT"),
                                   Localization.Get("ATOM_REWARD_TITLE"), Localization.Get("DIALOG_BUTTON_OK"), "", null, null);
                resultCallback(true);
            }
            else
            {
                // Every other code, including unknown ones through default, reports completion, so
                // the base class erases the scheme.
                switch ( resp.res_code )
                {
                    case 107030:
                    case 107032:
                        resultCallback(true);
                        break;
                    case 107040:
                    case 107041:
                    case 107042:
                    case 107043:
                    case 107044:
                        resultCallback(true);
                        break;
                    case 107011:
                        resultCallback(false);
                        break;
                    case 107031:
                        resultCallback(true);
                        break;
                    case -2:
                    case -1:
                    case 107000:
                    case 107001:
                    case 107010:
                        resultCallback(true);
                        break;
                    case -4:
                        resultCallback(false);
                        break;
                    default:
                        resultCallback(true);
                        break;
                }
            }
        },false, true, null,null);
        return true;
    }

	public override bool IsRequestBusy()
	{
		return m_connect.IsConnecting;
	}

	public override bool IsRewardProcessReady()
	{
		if (TutorialManager.IsTutorial)
		{
			return false;
		}
		
		var simMain = SimMain.GetSimMain();
		if (simMain == null || simMain.CrntSequence != SIM_SEQ.PLAY)
	    {
            return false;
	    }
		
		return (!m_connect.IsConnecting);
	}
}
