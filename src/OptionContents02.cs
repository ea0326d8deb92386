/*
 * Drives the settings tab: Awake sets each on/off toggle pair from the stored GameFunction flags.
 * Each public handler stores one flag, applies the flag to the sound managers where it matters,
 * and plays the select sound.
 */
using UnityEngine;

public class OptionContents02 : MonoBehaviour
{
	[SerializeField]UIButton[] m_buttons;

	public void Awake()
	{
		SetToggle();
	}

	public void OnDestroy()
	{
	}

	void SetToggle()
	{
		// m_buttons holds pairs in GameFunction.Type order, with the "on" toggle at index 2i and
		// the "off" toggle at 2i+1. For example, Type 2 uses buttons 4 and 5, so the array needs
		// at least 10 entries.
		for(int i = 0; i < 5; i++){
			bool is_enabled = GameFunction.IsEnabledFunction((GameFunction.Type)i);
			int scale = i * 2;
			m_buttons[scale  ].GetComponent<UIToggle>().value =  is_enabled;
			m_buttons[scale+1].GetComponent<UIToggle>().value = !is_enabled;
		}
	}

	public void OnClickBgmOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.BGM, true );
		// The BGM manager is enabled before the "SIM_01" track starts.
		BgmManager.SetEnable(true);
		BgmManager.StartBGM("SIM_01");
		SeManager.PlaySelect();
	}
	public void OnClickBgmOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.BGM, false );
		BgmManager.SetEnable(false);
		BgmManager.StopBGM();
		SeManager.PlaySelect();
	}
	public void OnClickSeOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SE, true );
		SeManager.SetEnable(true);
		SeManager.PlaySelect();
	}
	public void OnClickSeOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SE, false );
		// The select sound plays before SE is disabled, so turning SE off still gives a click.
		SeManager.StopSE();
		SeManager.PlaySelect();
		SeManager.SetEnable(false);
	}
	public void OnClickPushOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.PUSH, true );
		SeManager.PlaySelect();
	}
	public void OnClickPushOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.PUSH, false );
		SeManager.PlaySelect();
	}
	public void OnClickSkipOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP, true );
		SeManager.PlaySelect();
	}
	public void OnClickSkipOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP, false );
		SeManager.PlaySelect();
	}
	public void OnClickLangJp()
	{
		// The LANG flag is true for Japanese and false for English.
		GameFunction.SetFunctionEnable( GameFunction.Type.LANG, true );
		SeManager.PlaySelect();
	}

	public void OnClickLangEn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.LANG, false );
		SeManager.PlaySelect();
	}

}
