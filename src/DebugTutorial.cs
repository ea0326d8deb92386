using UnityEngine;

/// <summary>
/// Debug switches of the tutorials. With intro.do_debug the intro runs without reporting its phases;
/// with ingame.do_debug the in-game tutorial numbered selected_index + 1 (IngameNumber) is forced
/// when requested. The switches start from the "debug_intro" and "debug_ingame" prefs.
/// </summary>
public class DebugTutorial : SingletonBase<DebugTutorial>
{
	public class Setting
	{
		public bool do_debug;
		public int selected_index;
	}

	public const string PREFS_INTRO = "debug_intro";
	public const string PREFS_INGAME = "debug_ingame";

	public Setting intro = new Setting();
	public Setting ingame = new Setting();

	/// <summary>
	/// The forced in-game tutorial (a TutorialIngameDef value), 0 when none.
	/// </summary>
	public int IngameNumber
	{
		get { return ingame.do_debug ? ingame.selected_index + 1 : 0; }
	}

	protected override void OnSingletonAwake()
	{
		intro.do_debug = PlayerPrefs.GetString(PREFS_INTRO, "false") == "true";
		ingame.do_debug = PlayerPrefs.GetString(PREFS_INGAME, "false") == "true";
	}
}
