/*
 * Shows gold, food and gem counts in UI labels and gauges. Update polls the user data every frame,
 * and when a value differs from the cached copy it calls the matching setter, which animates or
 * writes the display and then refreshes the cache.
 */
using UnityEngine;

public class SimStatus : MonoBehaviour{
	/// <summary>
	/// Set in Awake, so it points to the most recently woken instance.
	/// </summary>
	static public SimStatus s_sim_status;
	[SerializeField] private UILabel	m_gold_label = null;
	[SerializeField] private UISprite	m_gold_gauge = null;
	[SerializeField] private UILabel	m_food_label = null;
	[SerializeField] private UISprite	m_food_gauge = null;
	[SerializeField] private UILabel	m_gem_label  = null;
	[SerializeField] private UISprite	m_gem_gauge  = null;

	private GaugeAnimation	m_gold_anim;
	private GaugeAnimation	m_food_anim;

	private int m_gold = 0;
	private int m_food = 0;
	private int m_gem  = 0;

	private void Awake(){
		s_sim_status = this;
	}

	// Update is called once per frame
	private void Update () {
		// Comparing against cached values means the setters run only on change, not every frame.
		if(UserDataManager.Param != null) {
			if(m_gold != UserDataManager.Param.gold) {
				SetGold();
			}
			if(m_food != UserDataManager.Param.food) {
				SetFood();
			}
			if(m_gem != UserDataManager.Cp.cp_total) {
				SetGem();
			}
		}
	}

	public void SetGold(){
		// The gauge animation is added lazily on the first change and reused afterwards.
		if(m_gold_anim == null) {
			m_gold_anim = m_gold_gauge.gameObject.AddComponent<GaugeAnimation>();
			m_gold_anim.Set(m_gold_gauge, m_gold_label, 0f);
		}

		// The animation plays only while the previous value is below the maximum, but the cache is
		// updated either way; with gold_max 1000 and a cached 1000, a drop to 800 is stored
		// without animating.
		if(m_gold < UserDataManager.Param.gold_max) {
			m_gold_anim.Play(m_gold, UserDataManager.Param.gold, UserDataManager.Param.gold_max, false, null, null);
		}

		m_gold = UserDataManager.Param.gold;
	}

	public void SetFood(){
		if(m_food_anim == null) {
			m_food_anim = m_food_gauge.gameObject.AddComponent<GaugeAnimation>();
			m_food_anim.Set(m_food_gauge, m_food_label, 0f);
		}

		if(m_food < UserDataManager.Param.food_max) {
			m_food_anim.Play(m_food, UserDataManager.Param.food, UserDataManager.Param.food_max, false, null, null);
		}

		m_food = UserDataManager.Param.food;
	}

	public void SetGem(){
		SetAmount(m_gem_label, m_gem_gauge, UserDataManager.Cp.cp_total);
		
		m_gem	= UserDataManager.Cp.cp_total;
	}

	private void SetAmount(UILabel label, UISprite gauge, int now, int max = 0) {
		string str = string.Empty;

		str += now.ToString();
		// The "/max" part is appended only for a positive max, and SetGem passes none, so the gem
		// label shows just the count.
		if(max > 0) {
			str += "/" + max.ToString();
		}

		label.text = str;
		gauge.fillAmount = ((float)now / (float)max);
	}
}
