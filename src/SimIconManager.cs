/*
 * Keeps a fixed pool of SimDef.SIM_ICON_COUNT_MAX icons, created once by Load and parked inactive
 * under this object. Being inactive is the only mark of a free icon. SetIcon takes the first
 * inactive one, activates it and gives it a sprite and a target, and ResetIcon deactivates it
 * again. Exec drives only the active icons.
 */
using UnityEngine;

/// <summary>
/// アイコンを管理するクラス
/// </summary>
public class SimIconManager : MonoBehaviour 
{
	private GameObject m_obj_icon_prefab;
	public SimIcon[]   m_sim_icon_;

	void Awake()
	{
		this.gameObject.layer = 18;
	}

	public void Load()
	{
		LoadPrefab();
		InstantiateObj();
	}
	
	private void LoadPrefab()
	{
		m_obj_icon_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_icon.prefab") as GameObject;
	}
	
	/// <summary>
	/// プレハブからオブジェクトをインスタンス化する処理
	/// </summary>
	private void InstantiateObj()
	{	
		// Until Load runs this array is null, so every other method needs Load first.
		m_sim_icon_ = new SimIcon[SimDef.SIM_ICON_COUNT_MAX];
		
		for(int i=0;i<SimDef.SIM_ICON_COUNT_MAX;i++){
			GameObject load_obj = SceneManager.Instantiate(m_obj_icon_prefab) as GameObject;
			// 0.2, multiplied into the prefab's own scale.
			float scale_rat = 2e-1f;
			
			SimIcon icon_script = load_obj.GetComponent<SimIcon>();
			m_sim_icon_[i] = icon_script;
			
			InitObj(load_obj, scale_rat);
		}		
	}

	/// <summary>
	/// 初期状態の設定を行う
	/// </summary>
	/// <param name="obj">インスタンス化したオブジェクト</param>
	/// <param name="scale_rate">大きさの倍率</param>
	private void InitObj(GameObject obj, float scale_rate = 1f)
	{
		obj.AddComponent<BillboardScript>();
		obj.transform.parent = this.transform;
		obj.transform.localScale *= scale_rate;
		obj.SetActive(false);
	}
	
	public SimIcon SetIcon(SIM_ICON_TYPE type, GameObject target)
	{
		SimIcon active_icon = GetEmptyIcon();
		
		if(active_icon != null){
			active_icon.gameObject.SetActive(true);
			active_icon.SetSprite(type);
			active_icon.SetTarget(target);
			
			return active_icon;
		}
		// Null when every pooled icon is in use.
		return null;
	}

	public SimIcon SetIcon(SIM_RESOURCE_ICON_TYPE type, GameObject target)
	{
		SimIcon active_icon = GetEmptyIcon();
		
		if(active_icon != null){
			active_icon.gameObject.SetActive(true);
			active_icon.SetSprite(type);
			active_icon.SetTarget(target);
			
			return active_icon;
		}
		return null;
	}

	/// <summary>
	/// アイコンを取り出す
	/// </summary>
	/// <returns>取り出したアイコン</returns>
	/// <param name="type">取りだす対象のアイコンのタイプ</param>
	public SimIcon GetIcon(SIM_ICON_TYPE type)
	{
		// Active state is not checked, and reset icons keep their last type, so this can return a
		// pooled icon that is hidden.
		foreach(var icon in m_sim_icon_){
			if(icon.m_icon_type == type){
				return icon;
			}
		}
		
		return null;
	}

	/// <summary>
	/// アイコンを取り出す
	/// </summary>
	/// <returns>取り出したアイコン</returns>
	/// <param name="target">取り出す対象のアイコンのターゲットのオブジェクト</param>
	public SimIcon GetIcon(GameObject target)
	{
		foreach(var icon in m_sim_icon_){
			if(icon.m_target_obj == target){
				return icon;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// アイコンをリセットする
	/// </summary>
	/// <param name="target">リセット対象のアイコンのターゲットのオブジェクト</param>
	public void ResetIcon(GameObject target)
	{
		foreach(var icon in m_sim_icon_){
			// Deactivates every icon with this target, not only the first; the target reference is
			// kept.
			if(icon.m_target_obj == target){
				icon.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// アクティブじゃないアイコンを返す
	/// </summary>
	/// <returns>アクティブではない適当なアイコン</returns>
	private SimIcon GetEmptyIcon()
	{
		foreach(var icon in m_sim_icon_){
			// activeInHierarchy is also false when this manager's object is inactive, which makes
			// every icon look free.
			if(!icon.gameObject.activeInHierarchy){
				return icon;
			}
		}
		
		return null;
	}

	public void Exec()
	{
		foreach(var icon in m_sim_icon_){
			if(icon.gameObject.activeInHierarchy)
			{
				icon.Exec();
			}
		}
	}
}
