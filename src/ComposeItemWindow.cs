/*
 * Shows an item's training data in a dialog: name, explanation, flavor, large icon and rarity
 * stars. Open creates the window from its prefab, fills it through SetupInfo, stores the optional
 * reply handler and shows the window. Close reports Deny before closing, and OnClosed destroys the
 * window and clears the handler.
 */
using System;
using UnityEngine;

public class ComposeItemWindow : WindowContentBase
{
	[SerializeField]
	protected UILabel m_description;

	[SerializeField]
	protected UILabel m_fravor;

	[SerializeField]
	protected AsyncTexture m_texture;

	[SerializeField]
	protected GameObject m_rarity_star;

	[SerializeField]
	protected UIGrid m_rarity_grid;

	public event Action<WindowResponse.Reply> eventWindowResponce;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed whenever it closes, so each Open builds a new one.
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		eventWindowResponce = null;
	}

	public static ComposeItemWindow Open(int item_category, int item_id, Action<WindowResponse.Reply> closed)
	{
		var window = WindowBase.Create<ComposeItemWindow>(
			"Assets/Resources/Prefabs/Interfaces/Compose/compose_item_window.prefab",
			PANEL_TYPE.UI_DIALOG,
			UIAnchor.Side.Center);

		window.SetupInfo(item_category, item_id);

		if (closed != null)
		{
			window.eventWindowResponce = closed;
		}
		window.Open();

		return window;
	}

	/// <summary>
	/// Notifies the response handler, when Open was given one, and closes the window.
	/// </summary>
	public override void Close()
	{
		if (null != eventWindowResponce)
		{
			eventWindowResponce(WindowResponse.Reply.Deny);
		}
		m_window.Close();
	}

	public void SetupInfo(int item_category, int item_id)
	{
		SvItemTrainingData item = BaseDataManager.GetItemTraningData(item_category, item_id);

		m_window.TitleText = item.name;
		m_description.text = item.explanation;
		m_fravor.text = item.flavor;
		m_texture.SetTexture("Assets/Download/Textures/Item/LL/" + item.icon_ll_name + ".png");

		// Draws rarity − 1 stars: rarity 4 gives 3 stars, and rarity 1 or lower gives none.
		// repositionNow then lays them out.
		for (int i = 1; i < item.rarity; ++i)
		{
			Transform star = ((GameObject)SceneManager.Instantiate(m_rarity_star)).transform;
			star.parent = m_rarity_grid.transform;
			star.localPosition = Vector3.zero;
			star.localScale = Vector3.one;
		}

		m_rarity_grid.repositionNow = true;
	}
}
