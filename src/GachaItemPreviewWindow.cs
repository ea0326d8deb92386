/*
 * Opens the lineup preview dialog for a gacha pack: it fills the list with the lineup, explanation
 * and rates, sends the list's close to Close, and destroys the window once it is closed.
 */
using UnityEngine;

public class GachaItemPreviewWindow : WindowContentBase
{
	public GachaItemPreviewList list;

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public static GachaItemPreviewWindow Open(SvGachaPack pack, string explanation)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_hero_preview_window.prefab";
		var window = WindowBase.Create<GachaItemPreviewWindow>(path, PANEL_TYPE.UI_DIALOG);
		window.list.SetItems(pack.lineup_list);
		window.list.onClose = window.Close;
		window.list.SetExplanation(explanation);
		window.list.SetRate(pack.rate_5, pack.rate_4, pack.rate_3);

		window.SetTitle(Localization.Get("GACHA_LIENUP_TITLE"));

		return window;
	}
}
