/*
 * Provides a full-screen frame that hosts window content under m_bg_root. It shows stamina, gold,
 * food and gem counts, fades in and out, and forwards its close button to a settable delegate.
 * Create instantiates the prefab. Awake wires the close button and fetches the fader, so PlayAnim
 * relies on Awake having run. The counters are checked every frame, but a label is rewritten only
 * when its value changes.
 */
using UnityEngine;

public class FullWindow : MonoBehaviour
{
	[SerializeField]
	public Transform m_bg_root;

	[SerializeField]
	public UIEventListener m_close_button;

	[SerializeField]
	private UILabel m_stamina_label;

	[SerializeField]
	private UILabel m_gold_label;

	[SerializeField]
	private UILabel m_food_label;

	[SerializeField]
	private UILabel m_gem_label;

	[SerializeField]
	public UISprite m_bg;

	public UIComponentFader m_fader;

	private System.Action<GameObject> m_CloseButtonDelegate;

	/// <summary>
	/// The cached values start at -1 so the first SetStatus writes every label present, unless a
	/// real value is itself -1.
	/// </summary>
	private int m_crnt_gold = -1;

	private int m_crnt_food = -1;

	private int m_crnt_gem = -1;

	private int m_crnt_stamina = -1;

	public System.Action<GameObject> CloseButtonDelegate
	{
		get
		{
			return m_CloseButtonDelegate;
		}
		set
		{
			m_CloseButtonDelegate = value;
		}
	}

	public bool BgVisible
	{
		get
		{
			return m_bg.enabled;
		}
		set
		{
			m_bg.enabled = value;
		}
	}

	public UISprite FullWindowBg
	{
		get
		{
			return m_bg;
		}
	}

	public static FullWindow Create()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab";
		Object original = ResourceLoader.Load(path);
		GameObject windowObject = (GameObject)Object.Instantiate(original);
		return windowObject.GetComponent<FullWindow>();
	}

	private void Awake()
	{
		m_close_button.onClick += OnClickCloseButton;
		m_fader = GetComponent<UIComponentFader>();
	}

	private void OnDestroy()
	{
		// Drops the delegate so it no longer references its target once this object is destroyed.
		m_CloseButtonDelegate = null;
	}

	public void SetStatus()
	{
		// Null labels are skipped, so a prefab may leave out any counter.
		if (m_stamina_label != null && UserDataManager.Param.stamina != m_crnt_stamina)
		{
			m_crnt_stamina = UserDataManager.Param.stamina;
			m_stamina_label.text = m_crnt_stamina.ToString();
		}
		if (m_gold_label != null && UserDataManager.Param.gold != m_crnt_gold)
		{
			m_crnt_gold = UserDataManager.Param.gold;
			m_gold_label.text = SimFunc.GetResourcesStr(m_crnt_gold);
		}
		if (m_food_label != null && UserDataManager.Param.food != m_crnt_food)
		{
			m_crnt_food = UserDataManager.Param.food;
			m_food_label.text = SimFunc.GetResourcesStr(m_crnt_food);
		}
		// The gem counter shows the total from UserDataManager.Cp rather than from Param.
		if (m_gem_label != null && UserDataManager.Cp.cp_total != m_crnt_gem)
		{
			m_crnt_gem = UserDataManager.Cp.cp_total;
			m_gem_label.text = SimFunc.GetResourcesStr(m_crnt_gem);
		}
	}

	private void Update()
	{
		SetStatus();
	}

	public void PlayAnim(bool forward)
	{
		if (forward)
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.IN);
		}
		else
		{
			m_fader.StartFade(UIComponentFader.DIRECTION.OUT);
		}
	}

	public void OpenFullWindow()
	{
		PlayAnim(true);
		SetStatus();
	}

	public void CloseFullWindow()
	{
		PlayAnim(false);
	}

	private void OnClickCloseButton(GameObject go)
	{
		// The cancel sound plays even when no delegate is set.
		SeManager.PlayCancel();
		if (m_CloseButtonDelegate != null)
		{
			m_CloseButtonDelegate(go);
		}
	}
}
