/*
 * Runs one landmark in the sim town. It handles taps on the building and on its floating icon, the
 * arrival and departure animations of resource ships, and the build/upgrade countdown.
 * SimBuildingManager creates each instance and calls Load and then SetTapEffect, and afterwards
 * calls Exec every frame; Exec drives the set UI, the build timer and the resource icon. A
 * non-null m_building_set_ui means the building is selected. The effect index/uniq pair is -1/-1
 * while no construction effect is live. m_coroutine and m_playing_animation let OnEnable resume a
 * ship animation after the object is reactivated.
 */
using System.Collections;
using System;
using System.Collections.Generic;

public class SimBuilding : SimTapObject
{
	/// <summary>
	/// Sends the landmark fetch request when a build timer runs out; CompleteUpgrade runs from its
	/// callback.
	/// </summary>
	private ConnectBase m_connector = new ConnectBase();

	/// <summary>
	/// Effect number shared by SetEffect, SetPos and EndEffect for the construction effect; all of
	/// them must use the same value to address the same effect.
	/// </summary>
	private const int BUILDING_EFFECT_NUM = 112;

	// internal
	public int m_sim_building_type;
	public SimIcon m_sim_icon;
	private SimBuildingSetUI m_building_set_ui;
	private SimBuildingManager m_manager;
	/// <summary>
	/// Seconds of construction left; any value above zero means a build is in progress to
	/// ExecLandmarkTime, OnResult and BuildImmediate.
	/// </summary>
	public float m_build_time;
	public long m_last_build_start_time;
	/// <summary>
	/// Only the end time is read in this class: it is compared with TimeUtil.Now to get the
	/// remaining seconds.
	/// </summary>
	public long m_last_build_end_time;

	// effect
	private int m_building_effect_index = -1;
	/// <summary>
	/// ExecLandmarkTime creates the construction effect only while both this field and
	/// m_building_effect_index are -1, so resetting both is what allows a new effect.
	/// </summary>
	private int m_building_effect_uniq = -1;

	/// <summary>
	/// Set from the parent's Animation in SetTapEffect; OnTapEvent plays it, so SetTapEffect must
	/// run before the first tap.
	/// </summary>
	private UnityEngine.Animation m_tap_animation = null;
	public ParticleManager m_tap_effect;
	private int m_landmark_id;
	public long m_landmark_user_id;
	/// <summary>
	/// True while an icon is shown or a ship arrival is under way; ExecResourceIcon starts an
	/// arrival only while this is false, so it doesn't start one on every frame.
	/// </summary>
	private bool m_is_disp_icon;
	/// <summary>
	/// False while a resource ship is away; ExecLandmarkTime then runs no build timer and ends any
	/// live construction effect.
	/// </summary>
	private bool m_enable;
	private string m_playing_animation;
	/// <summary>
	/// Updated every frame by the ship coroutines so that OnEnable can restart the clip at the same
	/// point.
	/// </summary>
	private float m_playing_animation_time;

	/// <summary>
	/// The running arrive or leave coroutine. Unity stops coroutines when the object is
	/// deactivated, so OnEnable passes the same enumerator back to StartCoroutine and it continues
	/// from its last yield. The coroutine clears this field when it finishes.
	/// </summary>
	private IEnumerator m_coroutine = null;

	private void Awake()
	{
		// 建物クエストの吹き出しと干渉しないようにUIの右レイヤーに変更。
		this.gameObject.layer = 17;
	}

	private void OnEnable()
	{
		// Without a SimMain nothing is restored.
		if (SimMain.GetSimMain() == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(m_playing_animation))
		{
			animation.Play(m_playing_animation);
			animation[m_playing_animation].time = m_playing_animation_time;
		}

		if (m_coroutine != null)
		{
			StartCoroutine(m_coroutine);
		}
	}

	/// <summary>
	/// Toggles selection. On the first tap it fetches the set UI and asks it to show buttons for
	/// this landmark. If the UI accepts, it sets the tutorial trigger (training only), plays the
	/// select sound and plays the parent's tap animation. While m_building_set_ui is non-null, a
	/// tap cancels instead. The field stays assigned even when SetActiveButtonObj returns false, so
	/// the next tap takes the cancel branch.
	/// </summary>
	public override void OnTapEvent()
	{
		if (m_building_set_ui == null)
		{
			m_building_set_ui = SimMain.GetSimMain().GetSimUI.m_building_set_ui;
			if (m_building_set_ui.SetActiveButtonObj(this, m_landmark_id, m_landmark_user_id))
			{
				// オブジェクトが隠れるようにするなどはbutton OnEnableのSetのあとで
				UIButtonLock_Tutorial uibutton = m_building_set_ui.ActionButton.GetComponentInChildren<UIButtonLock_Tutorial>();
				if (uibutton != null)
				{
					if (m_sim_building_type == 4) // トレーニング
					{
						uibutton.unlockTrigger = TutorialIngameDef.SIM_Training;
					}
					else
					{
						uibutton.unlockTrigger = TutorialIngameDef.None;
					}
					uibutton.Apply();	// lockボタンでない場合のため、明示的に呼んでクエストノーティフィケーションの生成判定を行う
					// Runs the action button's OnEnable handlers again so that they act after the
					// unlock trigger set above.
					m_building_set_ui.ActionButton.SendMessage("OnEnable");
				}
				SeManager.PlaySelect();
				m_tap_animation.Play();
			}
		}
		else
		{
			SeManager.PlayCancel();
			Cancel();
		}
	}

	/// <summary>
	/// Dispatches on building type and then always calls Cancel to drop any selection. Types 5, 6,
	/// 8 and 14 collect resources 1 to 4 in that order.
	/// </summary>
	public override void OnIconTapEvent()
	{
		switch(m_sim_building_type)
		{
		case 1:	// SC_PUB, // 酒場
			SeManager.PlaySelect();
			ChangeScene();
			break;
		case 3:	// SC_HERO_LIST, // 名簿
			SimMain.GetSimMain().GetSimUI.m_hero_list_new.OpenWindow();
			break;
		case 4:	// SC_TRAINING, // 修行
			SeManager.PlaySelect();
			SimMain.ChangeSceneFromSim("compose", SceneManager.Type.Object, false, false, false, true, true, true, ComposeAssets.GetPaths());
			break;
		case 5:		// SC_RESOURCE_SHIP_GOLD, // 金船
			OnTapResourceShip(1);
			break;
		case 6:		// SC_RESOURCE_SHIP_FOOD, // フードトラック
			OnTapResourceShip(2);
			break;
		case 8:		// SC_GEM_MARKET, // クリスタルマーケット
			OnTapResourceShip(3);
			break;
		case 14:	//SC_GEM_MARKET_PAID, // 有料クリスタル獲得
			OnTapResourceShip(4);
			break;
		default:
			break;
		}

		Cancel();
	}

	/// <summary>
	/// Collects a resource. The campaign's param1 is passed to SimFunc.CorrectUserResource, or 1
	/// when no campaign is valid. A zero result outside the earn-resource tutorial shows a message
	/// (gold and food only) and stops. Otherwise it plays the tap particle, removes the icon, plays
	/// the HUD effect and shows a label with the collected amount.
	/// </summary>
	private void OnTapResourceShip(int resource_type)
	{
		// 獲得量キャンペーン
		bool is_acquisition_value = CampaignUtil.IsCampaignValid(CampaignTypeDef.SIM_RESOURCE_SHIP_RATE);
		SvCampaignData camp = null;
		int camp_param1 = 1;
		if(is_acquisition_value)
		{
			camp = UserDataManager.Campaign.Find(c => c.type == (int)CampaignTypeDef.SIM_RESOURCE_SHIP_RATE);
			camp_param1 = camp.param1;
		}
		
		int correct = SimFunc.CorrectUserResource(resource_type, camp_param1);
		// The label shows this unclamped amount; only the effect length uses the clamped value.
		int disp_correct = correct;
		// During the earn-resource tutorial a zero collection still plays the effects.
		if (correct == 0 && !TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_EarnResource))
		{
			switch (resource_type)
			{
			case 1:
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_GOLD"));
				break;
			case 2:
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LANDMARK_ERROR_NO_MORE_COLLECT_FOOD"));
				break;
			default:
				break;
			}
			return;
		}

		int per_hour = UserDataManager.Products[resource_type].per_hour;
		// Caps the amount at two hours of production, so the effect lasts at most 2.3 seconds.
		if (correct > per_hour * 2)
		{
			correct = per_hour * 2;
		}

		// Example: per_hour 100 and correct 150 give 1.5 + 0.3 = 1.8 s; correct 500 is clamped to
		// 200, giving 2.3 s.
		float effect_duraration = (float)correct / (float)per_hour + (float)0.3;

		if (m_tap_effect != null)
		{
			m_tap_effect.StartWithDuraration(effect_duraration);
		}

		// For ships this starts the departure coroutine; for gem markets it only removes the icon.
		ResetIcon();
		SingletonBase<UIPlayerParameter>.Instance.PlayResourceEffect(resource_type);

		RESOURCE_TYPE res_type = RESOURCE_TYPE.GOLD;
		switch (resource_type)
		{
		// Unknown ids fall back to gold; ids 3 and 4 both show CP.
		case 1: default: res_type = RESOURCE_TYPE.GOLD; break;
		case 2: res_type = RESOURCE_TYPE.FOOD; break;
		case 3: case 4: res_type = RESOURCE_TYPE.CP; break;
		}

		CollectResourceValueLabel.Create(res_type, disp_correct, this.gameObject, UnityEngine.Vector3.zero, is_acquisition_value);
	}

	private void ChangeScene()
	{
		// Unmanages ground objects before leaving the sim scene for the gacha scene.
		SimGround.UnmanageObject();
		SimMain.ChangeSceneFromSim("gacha", SceneManager.Type.Object, false, true, false, true, true, true);
	}

	/// <summary>
	/// Passing null and zeros hides the set UI buttons. SimBuildingManager.OnCancelAll calls this
	/// on every other building.
	/// </summary>
	public override void Cancel()
	{
		if (m_building_set_ui != null)
		{
			m_building_set_ui.SetActiveButtonObj(null, 0, 0);
			m_building_set_ui = null;
		}
	}

	public override bool IsSetOK()
	{
		return true;
	}

	/// <summary>
	/// Resets all per-landmark state. The manager calls it both for new objects and when it reloads
	/// existing ones. The icon is decided first and the effect ids are reset afterwards. If the
	/// landmark is under construction, a friend visit only shows the effect; otherwise the
	/// timestamps are copied and LoadBuildTime sets the timer or finishes an expired build.
	/// </summary>
	public void Load(int index, int type, int id, long user_id, SimBuildingManager manager)
	{
		// タップ関係のパラメータのセット
		base.Load(TAP_OBJ_TYPE.OBJECT, 0);

		//
		m_enable = true;
		m_landmark_id = id;
		m_landmark_user_id = user_id;
		m_index = index;
		m_manager = manager;
		m_sim_building_type = type;
		m_is_disp_icon = false;
		m_playing_animation = string.Empty;
		m_coroutine = null;
		if (animation != null)
		{
			animation.Stop();
		}

		// landmarkによりアイコンの処理を決定
		SetIcon();
		m_building_effect_index = -1;
		m_building_effect_uniq = -1;

		SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
		// 建築中
		if (param.is_building == 1)
		{
			if (FriendSimMain.GetFriendSimMain != null)
			{
				// 訪問時は見た目だけエフェクト構築
				FriendSimMain.GetFriendSimMain.GetEffectManager.SetEffect(
					ref m_building_effect_index,
					ref m_building_effect_uniq,
					BUILDING_EFFECT_NUM,
					this.transform.position,
					0.0f,
					true);
			}
			else
			{
				// 建築時間の経過計算
				m_last_build_start_time = param.last_build_start_time;
				m_last_build_end_time = param.last_build_end_time;
				LoadBuildTime();
			}
		}
	}
	#region アイコンの設定
	/// <summary>
	/// In the friend scene no icon is set. A resource ship is shown, with its icon, idle clip,
	/// collider and name tag, only when SimFunc.UpdateUserResource returns more than zero;
	/// otherwise its meshes, collider and name tag are turned off and m_enable is cleared. Pub,
	/// hero list and training always get an icon. Gem markets get theirs from ExecResourceIcon on
	/// the first Exec.
	/// </summary>
	private void SetIcon()
	{
		if (SceneManager.CurrentScene.name == "sim_friend")
		{
			// 訪問時はアイコン設定しない
			return;
		}
		switch (m_sim_building_type)
		{
		case 5:		// SC_RESOURCE_SHIP_GOLD,
			if (SimFunc.UpdateUserResource(1) > 0)
			{
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GOLD, this.gameObject);

				animation.Play("resourceship_idle");
				m_playing_animation = "resourceship_idle";

				m_is_disp_icon = true;
				m_enable = true;
				collider.enabled = true;
				foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
				{
					mesh.enabled = true;
				}

				SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, true);
			}
			else
			{
				m_enable = false;
				collider.enabled = false;
				foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
				{
					mesh.enabled = false;
				}

				SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, false);
			}
			break;
		case 6:		// SC_RESOURCE_SHIP_FOOD,
			if (SimFunc.UpdateUserResource(2) > 0)
			{
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.FOOD, this.gameObject);

				animation.Play("resourceship_idle");
				m_playing_animation = "resourceship_idle";

				m_is_disp_icon = true;
				m_enable = true;
				collider.enabled = true;
				foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
				{
					mesh.enabled = true;
				}

				SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, true);
			}
			else
			{
				m_enable = false;
				collider.enabled = false;
				foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
				{
					mesh.enabled = false;
				}

				SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, false);
			}
			break;
		case 1:		// SC_PUB, // 酒場
			m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.PUB, this.gameObject);
			m_is_disp_icon = true;
			break;
		case 3:		// SC_HERO_LIST, // 名簿
			m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.HERO_LIST, this.gameObject);
			m_is_disp_icon = true;
			break;
		case 4:		// SC_TRAINING, // 修行
			m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_ICON_TYPE.TRAINING, this.gameObject);
			UIButtonLock_Tutorial tutorialbtn = m_sim_icon.gameObject.GetComponentInChildren<UIButtonLock_Tutorial>();
			tutorialbtn.unlockTrigger = TutorialIngameDef.SIM_Training;
			tutorialbtn.Apply();	// lockボタンでない場合のため、明示的に呼んでクエストノーティフィケーションの生成判定を行う
			m_is_disp_icon = true;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only the two resource ship types get a collect particle; every other type gets null. It
	/// depends on m_sim_building_type, so it must run after Load.
	/// </summary>
	public void SetTapEffect()
	{
		switch (m_sim_building_type)
		{
		case 5:
			m_tap_effect = LoadEffect("eff_collect_coin_homeport");
			break;
		case 6:
			m_tap_effect = LoadEffect("eff_collect_food_homeport");
			break;
		default:
			m_tap_effect = null;
			break;
		}
		// The manager adds an Animation with the "tapped" clip to the parent when one is missing,
		// so this reference is set before OnTapEvent plays it.
		m_tap_animation = transform.parent.gameObject.animation;
	}

	/// <summary>
	/// Instantiates the effect prefab as a child at local origin, with identity rotation and unit
	/// scale, and returns its ParticleManager component.
	/// </summary>
	private ParticleManager LoadEffect(string effect_name)
	{
		UnityEngine.Object prefab = ResourceLoader.Load("Assets/Download/Prefabs/Effects/" + effect_name + ".prefab");
		UnityEngine.GameObject go = SceneManager.Instantiate(prefab) as UnityEngine.GameObject;
		UnityEngine.Transform tr = go.transform;
		tr.parent = gameObject.transform;
		tr.localPosition = UnityEngine.Vector3.zero;
		tr.localRotation = UnityEngine.Quaternion.identity;
		tr.localScale = UnityEngine.Vector3.one;
		return go.GetComponent<ParticleManager>();
	}

	/// <summary>
	/// Removes the icon and clears m_is_disp_icon so that ExecResourceIcon can show it again later.
	/// Resource ships also start sailing away. LevelUp calls this on the old object before
	/// destroying it.
	/// </summary>
	public void ResetIcon()
	{
		switch (m_sim_building_type)
		{
		case 1:		// SC_PUB, // 酒場
		case 3:		// SC_HERO_LIST, // 名簿
		case 4:		// SC_TRAINING, // 修行
		case 8:		// SC_GEM_MARKET, // クリスタルマーケット
		case 14:	//SC_GEM_MARKET_PAID, // 有料クリスタル獲得
			SimMain.GetSimMain().GetIconManager.ResetIcon(this.gameObject);
			m_sim_icon = null;
			m_is_disp_icon = false;
			break;
		case 5:		// SC_RESOURCE_SHIP_GOLD,
		case 6:		// SC_RESOURCE_SHIP_FOOD,
			SimMain.GetSimMain().GetIconManager.ResetIcon(this.gameObject);
			m_sim_icon = null;
			m_is_disp_icon = false;
			m_coroutine = ResourceShipLeave();
			StartCoroutine(m_coroutine);
			break;
		default:
			break;
		}
	}

	#endregion

	public void Init()
	{
	}

	/// <summary>
	/// Skips inactive objects, because Unity cannot start coroutines on them and ExecResourceIcon
	/// may start one.
	/// </summary>
	public void Exec()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		
		if (m_building_set_ui != null)
		{
			m_building_set_ui.ExecButtonObj();
		}

		// 建築時間系
		ExecLandmarkTime();

		// リソースアイコン
		ExecResourceIcon();
	}

	/// <summary>
	/// Polls the resource amounts. Once there is something to collect and no icon is shown, ships
	/// start the arrival coroutine (food with a 0.5 s delay) and gem markets set the icon directly.
	/// The flag is set at once so that the following frames do nothing.
	/// </summary>
	public void ExecResourceIcon()
	{
		switch (m_sim_building_type)
		{
		case 5:	// SC_RESOURCE_SHIP_GOLD,
			if ((!m_is_disp_icon) && (SimFunc.UpdateUserResource(1) > 0))
			{
				m_is_disp_icon = true;
				m_coroutine = ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.GOLD, 0.0f);
				StartCoroutine(m_coroutine);
			}
			break;
		case 6: // SC_RESOURCE_SHIP_FOOD,
			if ((!m_is_disp_icon) && (SimFunc.UpdateUserResource(2) > 0))
			{
				m_is_disp_icon = true;
				m_coroutine = ResourceShipArrive(SIM_RESOURCE_ICON_TYPE.FOOD, 0.5f);
				StartCoroutine(m_coroutine);
			}
			break;
		case 8:	// SC_GEM_MARKET, // クリスタルマーケット
			if ((!m_is_disp_icon) && (SimFunc.UpdateUserResource(3) > 0))
			{
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, this.gameObject);
				m_is_disp_icon = true;
			}
			break;
		case 14: // SC_GEM_MARKET_PAID, // 有料クリスタル獲得
			if ((!m_is_disp_icon) && (SimFunc.UpdateUserResource(4) > 0))
			{
				m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(SIM_RESOURCE_ICON_TYPE.GEM, this.gameObject);
				m_is_disp_icon = true;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Disables taps, waits for any departure clip to end and then for the delay. It then shows the
	/// meshes, plays the arrive clip while recording its time, and finally re-enables taps,
	/// switches to idle, sets the icon and name tag and clears m_coroutine.
	/// </summary>
	private IEnumerator ResourceShipArrive(SIM_RESOURCE_ICON_TYPE icon_type, float delay)
	{
		collider.enabled = false;
		while (animation.IsPlaying("resourceship_move"))
		{
			yield return null;
		}
		yield return new UnityEngine.WaitForSeconds(delay);

		m_enable = true;
		foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
		{
			mesh.enabled = true;
		}
		animation.Play("resourceship_arrive");
		m_playing_animation = "resourceship_arrive";
		while (animation.isPlaying)
		{
			m_playing_animation_time = animation[m_playing_animation].time;
			yield return null;
		}

		collider.enabled = true;

		animation.Play("resourceship_idle");
		m_playing_animation = "resourceship_idle";
		m_sim_icon = SimMain.GetSimMain().GetIconManager.SetIcon(icon_type, this.gameObject);

		SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, true);

		m_coroutine = null;
	}

	/// <summary>
	/// Hides the name tag and blocks taps, plays the move clip while recording its time, then hides
	/// the meshes and marks the ship disabled.
	/// </summary>
	private IEnumerator ResourceShipLeave()
	{
		collider.enabled = false;
		SingletonBase<SimBuildingNameTagManager>.Instance.SetActive(m_landmark_id, false);
		animation.Play("resourceship_move");
		m_playing_animation = "resourceship_move";
		while (animation.isPlaying)
		{
			m_playing_animation_time = animation[m_playing_animation].time;
			yield return null;
		}
		// Cleared so that OnEnable does not replay the move clip after the ship is gone.
		m_playing_animation = string.Empty;
		
		foreach (UnityEngine.MeshRenderer mesh in this.GetComponentsInChildren<UnityEngine.MeshRenderer>())
		{
			mesh.enabled = false;
		}
		m_enable = false;
		m_coroutine = null;
	}

	/// <summary>
	/// Reads the build times from the user landmark record, so that record must already hold the
	/// new build's start and end. A non-zero m_build_time makes ExecLandmarkTime start the
	/// construction effect and gauge.
	/// </summary>
	public void StartUpgrade()
	{
		SeManager.PlaySE("SIM_03");
		SvLandmarkData bd = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
		SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
		m_build_time = (float)bd.level[param.level].time;
		m_last_build_start_time = param.last_build_start_time;
		m_last_build_end_time = param.last_build_end_time;
	}

	/// <summary>
	/// Runs only while the building is enabled and m_build_time is above zero. It ensures the
	/// construction effect exists. While time remains it refreshes the gauge (full level time
	/// against remaining time) and the effect position. Once the end time passes it zeroes the
	/// timer, clears the gauge and requests the landmark; CompleteUpgrade runs in the callback
	/// whether or not the request succeeded. A disabled building ends any live effect instead.
	/// </summary>
	private void ExecLandmarkTime()
	{
		TimeSpan ts = TimeUtil.GetDateTime(m_last_build_end_time) - TimeUtil.Now;
		if (m_enable)
		{
			if (m_build_time > 0.0f)
			{
				if (m_building_effect_index == -1 && m_building_effect_uniq == -1)
				{
					SimMain.GetSimMain().GetEffectManager.SetEffect(
						ref m_building_effect_index,
						ref m_building_effect_uniq,
						BUILDING_EFFECT_NUM,
						this.transform.position,
						0.0f,
						true);
				}
				if (ts.TotalSeconds > 0)
				{
					// 時刻は"時","分"以下を含んで
					m_build_time = (float)ts.TotalSeconds;
					SvLandmarkData bd_land = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
					// If the landmark has left the user data, the gauge is left as it is.
					if (UserDataManager.Landmarks.ContainsKey(m_landmark_user_id) == false )
					{
						return;
					}
					SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
					SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(this.gameObject, (float)bd_land.level[param.level].time, m_build_time);

					// 建築エフェクトの位置情報
					SimMain.GetSimMain().GetEffectManager.SetPos(BUILDING_EFFECT_NUM, m_building_effect_index, m_building_effect_uniq, this.transform.position);
				}
				else
				{
					// アップグレード
					m_build_time = 0.0f;
					SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(this.gameObject, 0.0f, 0.0f);
					// m_build_time is already zero, so the next frames skip this branch and the
					// request is sent only once.
					m_connector.Request(
						GameGetUserLandmarkRequest.Create(m_landmark_user_id),	// リクエストの作成
						(bool success, ServerWebResponse resp)=>{				// 実行の有無に関わらず呼ばれるコールバック(クロージャ)
							CompleteUpgrade();									// コンプリートの実行
						}
					);
				}
			}
		}
		else
		{
			if(m_building_effect_index != -1 && m_building_effect_uniq != -1)
			{
				SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(this.gameObject, 0.0f, 0.0f);
				SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM, m_building_effect_index, m_building_effect_uniq);
				m_building_effect_index = -1;
				m_building_effect_uniq = -1;
			}
		}
	}

	/// <summary>
	/// Used at load time. An unexpired build sets the remaining seconds; an expired one that is
	/// still flagged as building goes through the same request and completion path as
	/// ExecLandmarkTime.
	/// </summary>
	private void LoadBuildTime()
	{
		// アップグレード中
		TimeSpan ts = TimeUtil.GetDateTime(m_last_build_end_time) - TimeUtil.Now;
		if (ts.TotalSeconds > 0)
		{
			// 時刻は"時","分"以下を含んで
			m_build_time = (float)ts.TotalSeconds;
		}
		else
		{
			// アップグレード完了
			m_build_time = 0.0f;
			SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
			if (param.is_building == 1)
			{
				m_connector.Request(
					GameGetUserLandmarkRequest.Create(m_landmark_user_id),	// リクエストの作成
					(bool success, ServerWebResponse resp)=>{				// 実行の有無に関わらず呼ばれるコールバック(クロージャ)
						CompleteUpgrade();									// コンプリートの実行
					}
				);
			}
		}
	}

	/// <summary>
	/// Blocks taps because the object is about to be replaced. Level and is_building are updated
	/// locally before LevelUp starts, because LevelUp reads the level to pick the new model. It
	/// then ends the construction effect, plays the success effects and level-up animation on the
	/// parent, and closes the set UI.
	/// </summary>
	private void CompleteUpgrade()
	{
		// UI回避
		collider.enabled = false;
		
		// クリア
		SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
		// SM上レベルUP
		param.level++;
		param.is_building = 0;
		StartCoroutine(m_manager.LevelUp(m_index, m_landmark_user_id));

		SeManager.PlaySE("SIM_04");
		SeManager.PlayJingle("ME_03", false);
		SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM, m_building_effect_index, m_building_effect_uniq);
		m_building_effect_index = -1;
		m_building_effect_uniq = -1;

		// 成功エフェクト
		SimMain.GetSimMain().GetEffectManager.SetEffectOneshot(49, this.transform.position);

		SimLevelUpAnimation.Create(transform.parent.gameObject, UnityEngine.Vector3.zero);

		if (m_building_set_ui != null)
		{
			m_building_set_ui.SetActiveButtonObj(null, 0, 0);
			m_building_set_ui = null;
		}
	}



	/// <summary>
	/// Opens a confirmation dialog; OnResult does the cancelling.
	/// </summary>
	public void CancelUpgrade()
	{
		DialogMessage.Open (DIALOG_KIND.UPGRADE_QUIET, null, OnResult);
	}

	/// <summary>
	/// Converts the remaining seconds into a cost with ResourceConsumeManager.GetExchangeResult.
	/// Consume takes the seconds truncated to an int and sends the immediate-build request, whose
	/// response reaches CallbackImmediateBuild.
	/// </summary>
	public void BuildImmediate()
	{
		int value = ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, this.m_build_time);

		ResourceConsumeManager.Consume(
			ConsumeType.Time,
			(int)m_build_time,
			(b)=> {
				if (b) {
					// Do nothing.
				}
			},
			true,
			GameImmediateBuildUserLandmarkRequest.Create(m_landmark_user_id, value),
			CallbackImmediateBuild
		);
	}

	/// <summary>
	/// Acts only on OK while a build is still running. It sends the cancel request, ends the
	/// effect, refunds half of the current level's gold locally and clears the build state.
	/// </summary>
	private void OnResult(WindowResponse.Reply rep)
	{
		if(rep == WindowResponse.Reply.OK && m_build_time > 0.0f)
		{
			// 建築中止のリクエスト
			SimMain.GetSimMain().m_sim_com.CancelUserLandmark(m_landmark_user_id);
			
			// 計画値を取得
			SvLandmarkData bd_land = BaseDataManager.GetBaseData().landmarkList[m_landmark_id];
			SvLandmarkAllData param = UserDataManager.Landmarks[m_landmark_user_id];
			SvLandmarkLevelData lv_data = bd_land.level[param.level];

			// エフェクト
			SimMain.GetSimMain().GetEffectManager.EndEffect(BUILDING_EFFECT_NUM, m_building_effect_index, m_building_effect_uniq);
			m_building_effect_index = -1;
			m_building_effect_uniq = -1;

			if (lv_data != null)
			{
				// Integer division: 301 gold refunds 150.
				UserDataManager.Param.gold += lv_data.gold / 2;
			}
			m_build_time = 0.0f;
			param.is_building = 0;
			SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(this.gameObject, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// A failed request leaves the timer running, so the building keeps counting down.
	/// </summary>
	private void CallbackImmediateBuild(bool success, ServerWebResponse response)
	{
		if (success)
		{
			m_build_time = 0.0f;
			SimMain.GetSimMain().GetSimUI.m_sim_build_product.SetBuildGauge(this.gameObject, 0.0f, 0.0f);
			CompleteUpgrade();
		}
	}
}
