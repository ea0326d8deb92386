using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

using System;
using System.Security.Cryptography;
using ExtensionMethods;

/// <summary>
/// デバッグメニュー
/// </summary>
public class DebugManager : SingletonBase<DebugManager>
{
	//デバッグモードが追加されたらここに追加してください
	public AbstractDebugMenu[] debug_menu = new AbstractDebugMenu[]
	{
		new DebugTopMenu(),
		new DebugSysMenu(),
        new DebugBtlMenu(),
        new DebugSimMenu(),
        new DebugMapMenu(),
        new DebugToolMenu(),
        new DebugLogViewMenu(),
        new DebugTutorialMenu(),
	};
	public bool is_charaset_free;

    public static bool monkeyTest = false;
    public static bool chimpanzeeTest = false;
    private static Vector2 last_tap;
    private static TapPoint tap_point;
    int monkey_count = 0;
	//********************************
	private DebugState current_state = DebugState.Close;
	GUIScaler gui_scaler = GUIScaler.Instance;

	const float btn_width = 120f;
	const float btn_height = 60f;

	int add_chara_pl_idx = -1;
	public float m_chara_scale = 1f;
	private AbstractDebugMenu current_menu	// 現在のデバッグメニュー
	{
		get { return debug_menu[(int)current_state]; }
	}

	public void Init()
	{
		add_chara_pl_idx = -1;
		is_charaset_free = false;
		m_chara_scale = 1f;
	}

	private void ShowFixedButton()
	{
		string btn_name;
		DebugState next_state;
		if (current_state == DebugState.Close)
		{
			btn_name = "Debug";
			next_state = DebugState.Top;
		}
		else
		{
			btn_name = "Back";
			next_state = current_menu.PrevState();
		}

		Rect rect = GetRectBasedOnScreenSize(Screen.width, -150f, 0f, 100f);
		CreateGUIButton(rect, btn_name, next_state);
	}

	private void ShowUIButton()
	{
		//*******UIテスト
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null)
		{
			return;
		}

		BtlPlayer[] player = btl_main.m_player;
		if (player.IsNullOrEmpty())
		{
			return;
		}

		// 残機ボタン
		GUI.color = Color.black;
		{
			if (add_chara_pl_idx >= 0)
			{
				GUI.color = Color.red;
				string str_pl_idx = (add_chara_pl_idx == 0) ? "PLAYER" : "ENEMY";

				Rect rect0 = GetRectBasedOnScreenSize(Screen.width, -200f, 0f, 240f, 350f, 50f);
				GUI.Label(rect0, "Add :" + str_pl_idx);
			}
		}
		GUI.color = Color.white;
	}

	public void CreateGUIButton(float x, float y, string btn_name, DebugState state)
	{
		CreateGUIButton(x, y, DebugManager.btn_width, DebugManager.btn_height, btn_name, state);
	}

	public void CreateGUIButton(float x, float y, float btn_w, float btn_h, string btn_name, DebugState state)
	{
		if (UnityEngine.GUI.Button(GetRect(x, y, btn_w, btn_h), btn_name))
		{
			if (current_state != DebugState.Close)
			{
				current_menu.End();
			}

			current_state = state;

			if (current_state != DebugState.Close)
			{
				current_menu.Begin();
			}
		}
	}
	public void CreateGUIButton(Rect rect, string btn_name, DebugState state)
	{
		if (UnityEngine.GUI.Button(rect, btn_name))
		{
			if (current_state != DebugState.Close)
			{
				current_menu.End();
			}

			current_state = state;

			if (current_state != DebugState.Close)
			{
				current_menu.Begin();
			}
		}
	}

	public Rect GetRect(float x, float y, float width, float height)
	{
		return gui_scaler.GetRect(x, y, width, height);
	}

	public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
	{
		return GetRectBasedOnScreenSize(screen_width, x, screen_height, y, DebugManager.btn_width, DebugManager.btn_height);
	}

	public Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
	{
		return gui_scaler.GetRectBasedOnScreenSize(screen_width, x, screen_height, y, width, height);
	}

	public void SetPlIdx(int pl_idx)
	{
		add_chara_pl_idx = pl_idx;
	}
	public Vector3 GetCharacterScale()
	{
		return Vector3.one * m_chara_scale;
	}

	void OnGUI()
	{
		ShowFixedButton();
		if (current_state != DebugState.Close)
		{
			current_menu.OnGUI();
		}
		ShowUIButton();
	}

    void Update()
    {
        if (monkeyTest)
        {
            if (tap_point == null) { tap_point = GameObject.FindObjectOfType<TapPoint>(); }
            Vector2 pos = Vector2.zero;
            if ((monkey_count & 1) == 1)
            {
                if (chimpanzeeTest)
                {
                    if (Input.GetButtonDown("Fire1")) { last_tap = Input.mousePosition; }
                    pos = last_tap;
                }
                else
                {
                    pos = new Vector2(UnityEngine.Random.Range(0f, (float)Screen.width), UnityEngine.Random.Range(0f, (float)Screen.height));
                    last_tap = pos;
                }
                TestUtil.TryClick(pos);
            }
            monkey_count++;

            if (tap_point && monkey_count % 4 == 0)
            {
                tap_point.OnTap(pos);
            }
        }
    }

    

    }
