/*
 * Map debug page. From the title scene it offers a jump to the map scene. While a MapMain exists,
 * it toggles quest skipping and passes a chosen response code to MapCommunication.
 */
using UnityEngine;

public class DebugMapMenu : AbstractDebugMenu
{
    int m_error_index = 0;
	public override void OnGUI()
	{
		float x = 50f;
		float y = 50f;
        float x_space = 200f;
        float y_space = 75f;
		int x_count = 0;
		// y_count never changes, so the buttons share one row at x 50, 250 and 450 before scaling.
		int y_count = 0;

		{
			if(SceneManager.CurrentScene.name == "title")
			{
				if (GUI.Button(GetRect(x + x_count*x_space, y + y_space*y_count, 120f, 60f), "MAP SCENE"))
				{
					SceneManager.ChangeScene("map", SceneManager.Type.Object, true, true, false, true, true, true);
				}
				x_count++;
			}
			else if (SingletonBase<MapMain>.Instance != null)
			{
                if (SingletonBase<MapMain>.Instance != null)
                {
                    if (GUI.Button(GetRect(x + x_count * x_space, y + y_space * y_count, 120f, 60f), "QUEST SKIP\n" + SingletonBase<MapMain>.Instance.m_quest_skip))
                    {
                        SingletonBase<MapMain>.Instance.m_quest_skip = !SingletonBase<MapMain>.Instance.m_quest_skip;
                    }
                    x_count++;
                }

                if (GUI.Button(GetRect(x + x_count * x_space, y + y_space * y_count, 120f, 60f), "ERROR TEST"))
                {
                    // Passes the res value of the entry selected with the ERROR CODE button to
                    // GetResCode.
                    SingletonBase<MapCommunication>.Instance.GetResCode(BaseDataManager.GetBaseData().resCodeList[m_error_index].res);
                }
                x_count++;
                if (GUI.Button(GetRect(x + x_count * x_space, y + y_space * y_count, 120f, 60f), "ERROR CODE:" + BaseDataManager.GetBaseData().resCodeList[m_error_index].res))
                {
                    // Steps through resCodeList and wraps around. With three codes, the index goes
                    // 0, 1, 2, 0.
                    m_error_index++;
                    m_error_index %= BaseDataManager.GetBaseData().resCodeList.Length;
                }
                x_count++;
			}
		}

	}

	public override string GetMenuName()
	{
		return "MAP";
	}

	public override DebugState ThisState()
	{
		return DebugState.Map;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
