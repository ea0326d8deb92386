/// <summary>
/// Shows one gacha section of a page and turns its button presses into gacha runs. The page calls
/// Setup with itself and a GachaExecutor. Subclasses read the packs placed in GachaPack through
/// ApplyGachaPack, refresh their widgets in UpdateContent, and pass a chosen pack and count to
/// DoGacha, which forwards them to the executor. GachaContent_Free takes the first pack, builds a
/// banner, labels one or two buttons from the pack's prices, and asks for confirmation in a dialog
/// before running. GachaContent_Area leaves both steps empty.
/// </summary>
public abstract class GachaContentBase : UnityEngine.MonoBehaviour {

	protected GachaExecutor executor;
	protected GachaPageBase owner;

	private System.Collections.Generic.List<SvGachaPack> gacha_pack = new System.Collections.Generic.List<SvGachaPack>();
	/// <summary>
	/// Returns the list object itself, so packs are added to it in place; the field is assigned
	/// only at construction.
	/// </summary>
	public System.Collections.Generic.List<SvGachaPack> GachaPack {
		get { return gacha_pack; }

	}

	/// <summary>
	/// Does nothing until Setup has stored an executor, and the executor itself ignores the call
	/// while a run is still in progress.
	/// </summary>
	protected void DoGacha(SvGachaPack pack, int count)
	{
		if (executor != null)
		{
			this.executor.DoGacha(pack, count);
		}
	}

	public abstract GachaTypeDef GachaContentType { get; }

	public void Setup(GachaPageBase owner, GachaExecutor exec)
	{
		this.owner = owner;
		this.executor = exec;
	}

	public abstract void ApplyGachaPack();
	/// <summary>
	/// Gachaのコンテンツが変わった時に更新
	/// </summary>

	public abstract void UpdateContent();

	/// <summary>
	/// 部品化
	/// </summary>
	[System.Serializable]
	public class GachaButton
	{
		public UIEventListener m_button;
		public UICustomLabel m_label;

		public void Init(UIEventListener.VoidDelegate del)
		{
			m_button.onClick = del;
		}

		public void SetName(string text)
		{
			m_label.Clear();
			m_label.SetTagText(text);
		}

		public void SetActive(bool active)
		{
			// Toggles only when the state differs, so repeated calls with the same value leave the
			// object alone.
			if (m_button.gameObject.activeSelf != active)
			{
				m_button.gameObject.SetActive(active);
			}
		}
	}
}

public class GachaContent_Area : GachaContentBase
{
	public override GachaTypeDef GachaContentType { get { return GachaTypeDef.Area; } }

	public override void UpdateContent()
	{
	}

	public override void ApplyGachaPack()
	{
	}
}

public class GachaContent_Free : GachaContentBase
{
	public GachaButton m_button_single;
	public GachaButton m_button_1;
	public GachaButton m_button_10;

	public UILabel m_title;
	public UILabel m_title_2;
	public UILabel m_title_2_term;
	public UICustomLabel m_gacha_point_label;

	public UnityEngine.Transform m_banner_node;

	private bool selected_multi = false;
	private SvGachaPack m_gacha_pack;
	private GachaBanner m_banner;

	public override GachaTypeDef GachaContentType {get {return GachaTypeDef.Normal;}}

	/// <summary>
	/// ApplyGachaPack must run first, because SetBanner and UpdateContent both read m_gacha_pack.
	/// The single and 1 buttons share one behaviour; only the 10 button sets selected_multi, which
	/// OnClick_Gacha reads to choose the count.
	/// </summary>
	void Start()
	{
		this.ApplyGachaPack();

		this.m_button_single.Init(delegate
			{
				selected_multi = false;
				OnClick_Gacha(m_gacha_pack);
			});

		this.m_button_1.Init(delegate
		{
			selected_multi = false;
			OnClick_Gacha(m_gacha_pack);
		});

		this.m_button_10.Init(delegate
		{
			selected_multi = true;
			OnClick_Gacha(m_gacha_pack);
		});
		this.SetBanner();
		this.UpdateContent();
	}

	void SetBanner()
	{
		UnityEngine.Object obj = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free_banner.prefab");
		UnityEngine.GameObject banner_obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(obj);
        banner_obj.transform.parent = m_banner_node;
        banner_obj.transform.localScale = UnityEngine.Vector3.one;
        banner_obj.transform.localPosition = UnityEngine.Vector3.zero;

		m_banner = banner_obj.GetComponent<GachaBanner>();
        m_banner.Init(m_gacha_pack.banner);
	}

	public override void UpdateContent()
	{
		UpdateGachaButton();
		m_gacha_point_label.SetTagText(Localization.Get("GACHA_POSSESS") + "<icon=font_pp_icon_24>" + SimFunc.GetResourcesStr(UserDataManager.Param.free_gacha_point));

		// A non-empty term message switches to the two-line layout with name and term; otherwise
		// only the plain title is shown.
		bool need_term_message = ! string.IsNullOrEmpty(m_gacha_pack.term_message);

		m_title_2.gameObject.SetActive(need_term_message);
		m_title_2_term.gameObject.SetActive(need_term_message);

		m_title.gameObject.SetActive(!need_term_message);

		string name = m_gacha_pack.name;
		if (need_term_message)
		{
			m_title_2.text = name;
			m_title_2_term.text = m_gacha_pack.term_message;
		}
		else
		{
			m_title.text = name;
		}
	}

	public override void ApplyGachaPack()
	{
		// Takes only the first pack. With an empty list, m_gacha_pack keeps its previous value,
		// which is null before any pack arrives.
		if ((0 < GachaPack.Count))
		{
			m_gacha_pack = GachaPack[0];
		}
	}

	private void UpdateGachaButton()
	{
		// The pack's bulk count picks the layout: 0 or 1 shows only the single button, and
		// anything larger shows the 1 and bulk buttons. The bulk label is GetPrice times the
		// count, so price 50 with count 10 shows 500. The one-shot label uses
		// state_1.discounted_point instead.
		int matome_num = GachaUtil.GetMatomeNum(m_gacha_pack);
		string num_format = Localization.Get("GACHA_NUM");

		string text1 = string.Format(num_format, 1)
			+ "<icon=font_pp_icon_32>"
			+ SimFunc.GetResourcesStr(m_gacha_pack.state_1.discounted_point);

		if (matome_num == 0)
		{
			this.m_button_single.SetActive(true);
			this.m_button_1.SetActive(false);
			this.m_button_10.SetActive(false);
			this.m_button_single.SetName(text1);
		}
		else if (matome_num == 1)
		{
			this.m_button_single.SetActive(true);
			this.m_button_1.SetActive(false);
			this.m_button_10.SetActive(false);
			this.m_button_single.SetName(text1);
		}
		else
		{
			this.m_button_single.SetActive(false);
			this.m_button_1.SetActive(true);
			this.m_button_10.SetActive(true);

			string matome_num_text = string.Format(num_format, matome_num)
				+ "<icon=font_pp_icon_32>"
				+ SimFunc.GetResourcesStr(GachaUtil.GetPrice(m_gacha_pack) * matome_num);

			this.m_button_1.SetName(text1);
			this.m_button_10.SetName(matome_num_text);
		}
	}

	private void OnClick_Gacha(SvGachaPack pack )
	{
		// Ignores clicks while a request or a direction is still running.
		if (executor.IsExecuting)
		{
			return;
		}

		// A single pull uses count 1, or 0 when free_gacha_point is below the price (30 points
		// against price 50 gives 0), which leaves CanGacha to decide. A bulk pull uses the pack's
		// bulk count.
		int count = 1;
		if (selected_multi)
		{
			count = GachaUtil.GetMatomeNum(pack);
		}
		else 
		{
			if (UserDataManager.Param.free_gacha_point < GachaUtil.GetPrice(pack))
			{
				count = 0;
			}
		}

		//回く数の判定 回せるかどうか 
		if (! GachaUtil.CanGacha(pack, count))
		{
			return;
		}

		UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.GACHA_CONFIRMATION_NORMAL);

		// The pack name and count fill the dialog text; the accept button shows the primary ticket
		// icon and the price times the count.
		DialogBase.SetContextFormatStrings(new string[]{pack.name, count.ToString()});

		DialogBase.SetButtonAcceptFormatString(new string[]{IconTagDef.Get_32(GachaUtil.GetPrimaryTicket_BetweenG1G2(pack)), SimFunc.GetResourcesStr(GachaUtil.GetPrice(pack) * count)});

		dialog_data.alignment = NGUIText.Alignment.Center;

		// The gacha runs only on a POSITIVE reply; any other reply sends no request.
		DialogMessage.Open(dialog_data, null, delegate(WindowResponse.Reply rep)
		                   {
			if (rep == WindowResponse.Reply.POSITIVE)
			{
				DoGacha(pack, count);
			}
		} );
	}
}
