/*
 * Battle debug page. Its buttons toggle static test flags on BtlDef and cycle through a choice of
 * debug ocean model. Other code reads that choice through UseDebugOceanMdl and DebugOceanMdl. The
 * buttons sit on a grid scaled by GUIScaler.
 */
using UnityEngine;

public class DebugBtlMenu : AbstractDebugMenu
{
    /// <summary>
    /// Index into s_ocean_type. Index 0 selects "None", which UseDebugOceanMdl treats as off. It is
    /// static, so the choice outlives any one menu instance.
    /// </summary>
    static int s_ocean_id = 0;
    static string[] s_ocean_type = new string[]{
        "None",
        "01_01",
        "03_01",
        "05_01",
        "06_01",
    };

    public static bool UseDebugOceanMdl
    {
        get
        {
            return (s_ocean_id != 0);
        }
    }
    public static string DebugOceanMdl
    {
        get
        {
            // With s_ocean_id 2 this yields "_other_rtsarea_ocean_03_01_".
            return string.Format("_other_rtsarea_ocean_{0}_", s_ocean_type[s_ocean_id]);
        }
    }

	public override void OnGUI()
	{
		BtlMain btl_main = BtlMain.GetBtlMain();

        // The buttons are drawn only while GetBtlMain yields nothing. Once a battle main exists,
        // the page returns without drawing anything.
        if (btl_main)
        {
            return;
        }

		int w = 120;
		int h = 60;

        int cnt = 0;
        int line = 0;

        GUIScaler scaler = GUIScaler.Instance;

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++*140, 50 + 100*line, w, h), "TARU_MDL : " + BtlDef.TEST_TARU_MODEL))
        {
            BtlDef.TEST_TARU_MODEL = !BtlDef.TEST_TARU_MODEL;
        }

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100*line, w, h), "REPLAY : " + BtlDef.TEST_REPLAY))
        {
            BtlDef.TEST_REPLAY = !BtlDef.TEST_REPLAY;
        }


        cnt = 0;
        line++;

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100*line, w, h), "OCEAN : " + s_ocean_type[s_ocean_id]) )
        {
            // Cycles 0, 1, 2, 3, 4 and then wraps back to 0 ("None") after the last of the five
            // entries.
            s_ocean_id++;
            if (s_ocean_id >= s_ocean_type.Length)
                s_ocean_id = 0;
        }
            
        cnt = 0;
        line++;

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100*line, w, h), "AUTO_FORM:" + BtlDef.TEST_FORCE_SHIPFORM))
        {
            BtlDef.TEST_FORCE_SHIPFORM = !BtlDef.TEST_FORCE_SHIPFORM;
        }

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100*line, w, h), "ITEMGET:" + BtlDef.TEST_FORCE_ITEMGET))
        {
            BtlDef.TEST_FORCE_ITEMGET = !BtlDef.TEST_FORCE_ITEMGET;
        }

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100 * line, w, h), "RESULT_TEST : " + BtlDef.TEST_RESULT))
        {
            BtlDef.TEST_RESULT = !BtlDef.TEST_RESULT;
        }


        cnt = 0;
        line++;

        if (UnityEngine.GUI.Button(scaler.GetRect(50 + cnt++ * 140, 50 + 100 * line, w, h), "SP_SHIP:" + BtlDef.TEST_FORCE_SPSHIP))
        {
            BtlDef.TEST_FORCE_SPSHIP = !BtlDef.TEST_FORCE_SPSHIP;
        }
	}

	public override string GetMenuName()
	{
		return "Battle";
	}

	public override DebugState ThisState()
	{
		return DebugState.Battle;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
