/*
 * Sim debug page. From the title scene it enters the sim scene. Inside either sim scene it shows a
 * column of buttons that return to the title or send debug requests to add a friend or a ship.
 */
using UnityEngine;


public class DebugSimMenu : AbstractDebugMenu
{
    public override void OnGUI()
    {
        
        if (SceneManager.CurrentScene.name == "title")
        {
			float x			= 50f;
			float y			= 50f;
			float x_space	= 200f;
			float y_space	= 100f;
			int x_count		= 0;
			int y_count		= 0;

        	if (GUI.Button(GetRect(x + x_count*x_space, y + y_space*y_count, 120f, 60f), "AGITO"))
            {
                // Uses the same ChangeScene flags as the BACK button below, but targets the sim
                // scene.
                SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, true, true, true, true);
            }
        }
        else if (SceneManager.CurrentScene.name == "sim" || SceneManager.CurrentScene.name == "sim_ship")
        {
			// Under GUILayout these are maximum sizes, so a button may draw smaller than 100 by
			// 50.
			int btn_width	= 100;
			int btn_height	= 50;

            {
                //シーンチェンジ
				GUILayout.BeginVertical();
                {
                    //戻る
					if (GUILayout.Button("BACK", GUILayout.MaxWidth(btn_width), GUILayout.MaxHeight(btn_height)))
                    {
                        SceneManager.ChangeScene("title", SceneManager.Type.Object, false, true, true, true, true, true);
					}
				
				// FlexibleSpace between the buttons spreads them out along the vertical group.
				GUILayout.FlexibleSpace();

					if (GUILayout.Button("SIM PERFORMANCE", GUILayout.MaxWidth(btn_width), GUILayout.MaxHeight(btn_height)))
                    {
                    }

				GUILayout.FlexibleSpace();

					if (GUILayout.Button("HOGE", GUILayout.MaxWidth(btn_width), GUILayout.MaxHeight(btn_height)))
                    {
                    }

				GUILayout.FlexibleSpace();

					if (GUILayout.Button("ADD FRIEND", GUILayout.MaxWidth(btn_width), GUILayout.MaxHeight(btn_height)))
                    {
                        DebugAddFriend();
                    }

				GUILayout.FlexibleSpace();

					if (GUILayout.Button("ADD SHIP", GUILayout.MaxWidth(btn_width), GUILayout.MaxHeight(btn_height)))
                    {
                        DebugAddShip();
                    }
                }
				GUILayout.EndVertical();
            }
        }
    }

    public override string GetMenuName()
    {
        return "SIM";
    }

    public override DebugState ThisState()
    {
        return DebugState.Sim;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }


	//-----------------------------------------------
	// デバッグのためのフレンド追加など
	//---------
	public void DebugAddFriend()
	{
		// Builds the friend request from the single string "received" and sends it through a new
		// ConnectBase.
		ConnectBase send = new ConnectBase();

		send.Request(
			DbgDbgFriendRequest.Create(
				"received"
			),
			null, false, true, null, null
		);
	}

	public void DebugAddShip()
	{
		// All values are sent as strings. lv gives "0", lock_flag gives "False" through
		// bool.ToString, and the zero position gives "0" and "0".
		const int virtual_id = 20010000;
        const int lv    = 0;
        const bool lock_flag   = false;
        Vector2 pos = Vector2.zero;


		ConnectBase send = new ConnectBase();

		send.Request(
			DbgDbgUserShipRequest.Create(
				virtual_id.ToString(),
                lv.ToString(),
			    lock_flag.ToString(),
                pos.x.ToString(), pos.y.ToString(),
                "追加"
			),
			null, false, true, null, null
		);
	}
}
