/*
 * Plays the premium gacha reveal. Start loads ground assets and builds a hidden root. If SimGround
 * already has a ground, its ground and ocean are moved under this object instead of instancing the
 * loaded assets. Play picks the single or multi direction. WaitForLoad then loads every model,
 * material, effect and environment bundle in one call, builds the basic, rarity and per-hero
 * nodes, and BeginAnimation starts them through one frame skipper. Update polls until the main
 * clip passes heroAppearTimeSec, then runs the 2D get direction and the hero window; each window
 * close shows the next hero or fades out to OnEnd, which destroys the nodes and unloads the
 * bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GachaDirection_Premium : SingletonBase<GachaDirection_Premium>
{
	/// <summary>
	/// Event tag handed to m_skipper.PlayFrom when the skip button is clicked.
	/// </summary>
	private const int SKIP_ANIM_EVENT_TAG = 4;

	/// <summary>
	/// Uniform scale set on each hero model's "hip" child in CreateHero.
	/// </summary>
	private const float HERO_MODEL_SCALING = 0.27f;

	/// <summary>
	/// Sound name per rarity, read with rarity - 1 in WaitForHeroAppear, so rarity must be 1 to 6;
	/// for example rarity 3 reads index 2.
	/// </summary>
	private string[] m_rarity_me = new string[]
	{
		"ME_03",
		"ME_03",
		"ME_04",
		"ME_04",
		"ME_05",
		"ME_05",
	};

	/// <summary>
	/// Set true only once the main clip has passed heroAppearTimeSec; Play resets it to false.
	/// </summary>
	private bool canSkip;

	public bool IsPlaying
	{
		get { return is_playing; }
	}
	public bool CanSkip { get { return canSkip; } }

	/// <summary>
	/// True from the start of WaitForLoad until its asset bundle load finishes.
	/// </summary>
	public bool IsLoading { get; private set; }

	public AnimationClip m_hero_anim_clip;

	public GameObject m_hero_anim_root;

	/// <summary>
	/// Main clip time after which WaitForHeroAppear starts the 2D direction; later heroes are
	/// replayed from this same time.
	/// </summary>
	public float heroAppearTimeSec = 9.0f;

	/// <summary>
	/// Time written into each hero model's AnimationEventContainer, at which "FrameSkipTo_FromEnd"
	/// is raised.
	/// </summary>
	public float heroAnimationLoopFromSec = 9.9666666f;

	public Action eventEndDirection;


	/// <summary>
	/// First Animation under m_basic_node; its clip time gates each hero's appearance.
	/// </summary>
	private Animation m_main_animation;

	/// <summary>
	/// Ground and building bundle paths, filled in Start and unloaded when the singleton is
	/// destroyed.
	/// </summary>
	private List<string> m_agito_assets;

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
		// Assumes Start has run, since m_agito_assets is only created there.
		SimGround.UnmanageObject();
		AssetBundleManager.UnloadFile(m_agito_assets.ToArray());
	}

	private IEnumerator Start()
	{
		m_agito_assets = new List<string>();
		SimGround.MakeAssetBundleLoadTargetPaths();
		m_agito_assets.AddRange(SimGround.GetAssetBundleLoadTargetPaths());
		// Building paths are added only when a ground already exists in the scene.
		if (SimGround.m_ground != null)
		{
			SimBuildingManager.MakeAssetBundleLoadTargetPaths();
			m_agito_assets.AddRange(SimBuildingManager.GetAssetBundleLoadTargetPaths());
		}

		// Waits only if LoadFile returns true, yielding one frame at a time until IsDone.
		if (AssetBundleManager.LoadFile(m_agito_assets.ToArray()))
		{
			while (!AssetBundleManager.IsDone)
				yield return null;
		}

		// With no existing ground, every loaded asset is instanced under this object; otherwise
		// the existing ground and ocean are reparented here so SetActive can toggle them.
		if (SimGround.m_ground == null)
		{
			foreach (var item in m_agito_assets)
			{
				AddChild(ResourceLoader.Load(item), gameObject.transform);
			}
		}
		else
		{
			SimGround.m_ground.transform.parent = gameObject.transform;
			SimGround.m_ocean.transform.parent = gameObject.transform;
		}

		m_2d_direction = HeroGetDirection.Create(UIAnchor.Side.Right);

		//エフェクト
		m_root = new GameObject("direction");
		// All direction content hangs under m_root, so Start must finish before Play, which uses
		// m_root in WaitForLoad.
		m_root.transform.parent = transform;
		m_root.transform.localPosition = Vector3.zero;
		m_root.transform.localScale = Vector3.one;

		//最初は無効に
		SetActive(false);
	}

	private GameObject AddChild(UnityEngine.Object target, Transform parent)
	{
		var index = (GameObject)Instantiate(target);
		index.transform.parent = parent;
		return index;
	}

	/// <summary>
	/// Unloads the per-play bundle lists gathered in WaitForLoad and then runs UnloadExec; OnEnd
	/// calls it after destroying the objects built from them.
	/// </summary>
	private void UnloadPrefab()
	{
		AssetBundleManager.UnloadFile(m_rarity_env_assets.ToArray());
		AssetBundleManager.UnloadFile(m_hero_model_asset_path.ToArray());
		AssetBundleManager.UnloadFile(m_basic_assets.ToArray());
		AssetBundleManager.UnloadExec();
	}

	private void SetActive(bool enable)
	{
		// Shows or hides the root together with the reparented ground and ocean when they exist.
		m_root.SetActive(enable);
		if (SimGround.m_ground != null)
		{
			SimGround.m_ocean.SetActive(enable);
			SimGround.m_ground.SetActive(enable);
		}
	}

	GameObject m_rarity_node;
	GameObject m_basic_node;

	AnimationFrameSkipper m_skipper;

	/// <summary>
	/// Must be set before a play starts, since BeginAnimation and the handlers use m_skip_button.
	/// </summary>
	public void SetSkipButton(GameObject skip_button)
	{
		m_skip_button = skip_button;
		UIEventListener.Get(m_skip_button).onClick = OnClick_Skip;
	}

	private bool is_playing;

	private HeroGetDirection m_2d_direction;
	private AnimationEventReciever m_event_reciever;

	private GameObject m_skip_button;

	private List<string> m_basic_assets;
	private List<string> m_rarity_env_assets;
	private List<string> m_hero_model_asset_path;

	private Gacha.PremiumDirectionBase m_crnt_direction;
	private HeroInfoWindow m_hero_window;

	public void Play(SvUserHeroData[] hero_data, SvUnlockData[] new_flags)
	{
		m_crnt_hero_index = 0;
		// More than one hero selects the multi direction; for example 10 heroes use m_multi, 1
		// uses m_single.
		if (1 < hero_data.Length)
			m_crnt_direction = m_multi;
		else
			m_crnt_direction = m_single;
		is_playing = true;
		canSkip = false;
		StartCoroutine(WaitForLoad(hero_data, new_flags));
	}

	private string GetHeroModelPath(SvUserHeroData hero_data, ClHeroData cl)
	{
		string ret = BtlDef.CHARA_MDL_PATH;
		ret = ret + cl.mdl_name + ".prefab";
		return ret;
	}

	private IEnumerator WaitForLoad(SvUserHeroData[] hero_data, SvUnlockData[] new_flags)
	{
		//ジェムボーナスの排他制御
		this.IsLoading = true;

		// The weighted rarities line up with hero_data by index; the largest chooses the
		// environment assets.
		int[] rarities = Gacha.PremiumDirectionBase.ConvertToWeightedRarity(hero_data);
		int max_rare = 0;
		
		//アセットバンドル
		m_hero_model_asset_path = new List<string>();
		// This first pass only gathers paths, so all bundles load in one LoadFile call below.
		for (int i = 0; i < hero_data.Length; i++)
		{
			var item = hero_data[i];
			ClHeroData cl = DataTableManager.GetData<ClHeroData>(item.hero_id);

			//キャラモデル
			m_hero_model_asset_path.Add(GetHeroModelPath(item, cl));
			//キャラマテリアル
			m_hero_model_asset_path.AddRange(CharaMaterialSwitcher.GetMaterialPathAll(cl));
			//各キャラレアリティ
			m_hero_model_asset_path.AddRange(m_crnt_direction.GetRarityEffectAssetPaths(item.rarity));

			max_rare = Mathf.Max(max_rare, rarities[i]);
		}

		//基礎
		m_basic_assets = new List<string>();
		m_basic_assets.AddRange(m_crnt_direction.GetBasicAssetPaths(rarities));

		//レアリティ環境
		m_rarity_env_assets = new List<string>();
		m_rarity_env_assets.AddRange(m_crnt_direction.GetEnvironmentAssetPaths(max_rare));

		//読み込まないといけないパスたち
		var paths = new List<string>();
		paths.AddRange(m_hero_model_asset_path);
		paths.AddRange(m_basic_assets);
		paths.AddRange(m_rarity_env_assets);


		//読み込み開始
		if (AssetBundleManager.LoadFile(paths.ToArray()))
		{
			while (!AssetBundleManager.IsDone)
				yield return null;
		}

		this.IsLoading = false;

		//ベースを生成
		m_basic_node = new GameObject("basic");
		m_basic_node.transform.parent = m_root.transform;
		m_basic_node.transform.localPosition = Vector3.zero;
		m_basic_node.transform.localScale = Vector3.one;

		// Basic models are built from the full rarity array, not one hero.
		m_crnt_direction.InstantiateBasicModels(rarities, m_basic_node.transform);

		//レアリティを作成
		m_rarity_node = new GameObject("rarity");
		m_rarity_node.transform.parent = m_root.transform;
		m_rarity_node.transform.localPosition = Vector3.zero;
		m_rarity_node.transform.localScale = Vector3.one;

		// Environment assets go under m_rarity_node, which the skipper also drives.
		foreach (string path in m_rarity_env_assets)
		{
			AddChild(ResourceLoader.Load(path), m_rarity_node.transform);
		}

		//キャラ作成
		m_per_hero_dir_model = new List<Gacha.DirectionPerHero>();
		// Second pass builds each hero hidden: a model wrapped in its anim root, scaled by
		// cl.scale, with material switching and rarity effects.
		for (int i = 0; i < hero_data.Length; i++)
		{
			var item = hero_data[i];

			Gacha.DirectionPerHero phdm = new Gacha.DirectionPerHero();

			ClHeroData cl = DataTableManager.GetData<ClHeroData>(item.hero_id);

			//キャラモデル
			var mdl_path = GetHeroModelPath(item, cl);
			GameObject model = CreateHero(mdl_path);
			model.transform.localScale *= cl.scale;

			//キャラのマテリアル変更
			var mat = model.AddComponent<CharaMaterialSwitcher>();
			mat.Load(cl, HeroUtil.IsAwoken(item.hero_id));
			mat.SetMaterial(model.transform);

			//レアリティエフェクト作成
			var rarity_eff = m_crnt_direction.GetRarityEffectAssetPaths(item.rarity);

			foreach (var eff in rarity_eff)
			{
				var go = AddChild(ResourceLoader.Load(eff), m_rarity_node.transform);
				phdm.m_effect.Add(go);
			}

			phdm.m_model = model;
			// The parent is the instance CreateHero made from m_hero_anim_root.
			phdm.m_anim_root = model.transform.parent.gameObject;
			phdm.m_mat = mat;
			phdm.Activate(false);
			phdm.m_hero_data = item;
			if (new_flags != null)
			{
				// If several flags match the hero id, the last one wins.
				foreach (var flag in new_flags)
				{
					if (flag.item_id == item.hero_id)
						phdm.m_unlock_data = flag;
				}
			}

			m_per_hero_dir_model.Add(phdm);
		}

		// NGUI fallThrough sends UI events that hit no collider to this object during the
		// direction.
		UICamera.fallThrough = gameObject;

		SetActive(true);

		BeginAnimation();
	}

	private void BeginAnimation()
	{
		BgmManager.SetVolume(0.2f);
		SeManager.PlaySE("SIM_05");
		// Contains tests for an exact path string in the list, not a substring.
		if(m_rarity_env_assets.Contains("_gacha_effect_rain_group_"))
		{
			SeManager.PlaySE("GACHA_01");
		}
		else
		{
			SeManager.PlaySE("DRM_11");
		}

		Animation[] ats = m_basic_node.GetComponentsInChildren<Animation>(true);
		// Index 0 is taken as the main animation; its GameObject must carry both
		// AnimationEventReciever and AnimationFrameSkipper.
		m_main_animation = ats[0];
		m_event_reciever = m_main_animation.gameObject.GetComponent<AnimationEventReciever>();
		m_event_reciever.onAnimationEvent += this.OnAnimationEvent;

		m_skipper = m_main_animation.gameObject.GetComponent<AnimationFrameSkipper>();

		// The skipper is cleared and then given hero, basic and rarity animations, so one PlayFrom
		// moves all of them together.
		m_skipper.ClearAnimation();


		foreach (var item in m_per_hero_dir_model)
		{
			item.AddSkipAnimation(ref m_skipper);
		}
		m_skipper.AddAnimation(ats);
		m_skipper.AddAnimation(m_rarity_node.GetComponentsInChildren<Animation>(true));
		m_skipper.Play();

		// Only the current hero is shown; the window close handler activates the next one.
		m_per_hero_dir_model[m_crnt_hero_index].Activate(true);
		// Arms the per-frame poll run from Update.
		m_wait_hero_appear.Func = WaitForHeroAppear;

		m_skip_button.SetActive(true);
	}

	private void OnEnd()
	{
		// Clears any pending fade callback, such as the one that called this method, before fading
		// back in.
		Fade.SetDoneDelegate(null);
		Fade.Start(Color.clear, 0.5f, 0f);

		is_playing = false;
		UICamera.fallThrough = null;
		SetActive(false);
		// The listener is notified before the nodes are destroyed and the bundles unloaded.
		if (eventEndDirection != null) eventEndDirection();

		GameObject.Destroy(m_basic_node);
		GameObject.Destroy(m_rarity_node);
		foreach (var item in m_per_hero_dir_model)
		{
			item.Destroy();
		}
		UnloadPrefab();

		BgmManager.SetVolume(1f);
		SeManager.StopSE();
	}

	Procedure m_wait_hero_appear = new Procedure();

	private Gacha.PremiumDirectionSingle m_single = new Gacha.PremiumDirectionSingle();
	private Gacha.PremiumDirectionMulti m_multi = new Gacha.PremiumDirectionMulti();

	/// <summary>
	/// Returns the model, not its root. The added clip is made the default, but the Animation stays
	/// disabled here, and an event at heroAnimationLoopFromSec calls "FrameSkipTo_FromEnd".
	/// </summary>
	private GameObject CreateHero(string path)
	{
		//ルート作成
		GameObject fit = (GameObject)GameObject.Instantiate(m_hero_anim_root);
		fit.transform.parent = m_root.transform;

		//モデルを読み込んで作成
		UnityEngine.Object ob = ResourceLoader.Load(path);
		GameObject model = (GameObject)GameObject.Instantiate(ob);
		model.transform.parent = fit.transform;
		model.transform.localPosition = Vector3.zero;

		Animation anim = model.GetComponent<Animation>();
		var frame_skip = model.AddComponent<AnimationFrameSkipper>();
		var eve = model.AddComponent<AnimationEventContainer>();
		eve.m_tag = new List<AnimationEventParameter>();
		eve.m_tag.Add(new AnimationEventParameter());
		eve.m_time = new List<float>();
		eve.m_time.Add(heroAnimationLoopFromSec);
		eve.functionName = "FrameSkipTo_FromEnd";
		anim.AddClip(m_hero_anim_clip, m_hero_anim_clip.name);
		anim.clip = m_hero_anim_clip;
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
		anim.enabled = false;

		// The prefab must have a direct child named "hip".
		Transform hip = model.transform.FindChild("hip");
		hip.localScale = Vector3.one * HERO_MODEL_SCALING;

		return model;
	}

	private void Update()
	{
		m_wait_hero_appear.Execute();
	}

	//スキップボタンを押した
	private void OnClick_Skip(GameObject go)
	{
		//SEを止める
		var eves_r = m_rarity_node.GetComponentsInChildren<AnimationEventReciever>();
		foreach (var item in eves_r)
		{
			item.enable_se = false;
		}
		var eves_n = m_basic_node.GetComponentsInChildren<AnimationEventReciever>();
		foreach (var item in eves_n)
		{
			item.enable_se = false;
		}

		//スキップさせる
		m_skipper.PlayFrom(SKIP_ANIM_EVENT_TAG);
		m_skip_button.SetActive(false);
	}

	private void WaitForHeroAppear()
	{
		// Returns each frame until the clip time exceeds heroAppearTimeSec; for example 9.0 still
		// waits and 9.02 goes on.
		if (m_main_animation == null)
			return;
		if (m_main_animation[m_main_animation.clip.name].time <= heroAppearTimeSec)
			return;
		canSkip = true;

		var hero_data = m_per_hero_dir_model[m_crnt_hero_index].m_hero_data;

		SeManager.PlaySE(m_rarity_me[hero_data.rarity - 1]);

		m_2d_direction.eventEnd = OnHeroGetDirectionEnd;
		m_2d_direction.Load(hero_data.hero_id);
		// Clearing Func makes this run once per hero; the close handler arms it again.
		m_wait_hero_appear.Func = null;
	}

	private void OnAnimationEvent(string param)
	{
		// "2d" begins the 2D direction for the current hero, while "hide_btn" hides the skip
		// button.
		if (param == "2d")
		{
			bool hyper_get = false;

			var dph = m_per_hero_dir_model[m_crnt_hero_index];
			var hero_data = dph.m_hero_data;
			var unlock = dph.m_unlock_data;

			// hyper_get is set only for an unlock of category 6 whose item id is this hero.
			if (unlock != null && unlock.item_category == 6 && unlock.item_id == hero_data.hero_id)
			{
				hyper_get = true;
			}
			m_2d_direction.Begin(hero_data.hero_id, hero_data.rarity, hyper_get);
		}
		else if (param == "hide_btn")
		{
			m_skip_button.SetActive(false);
		}
	}

	private void OnHeroGetDirectionEnd()
	{
		m_2d_direction.End();

		// The 2D direction's end hands over to the hero detail window.
		ShowHeroDetail();
	}

	private void ShowHeroDetail()
	{
		// The back key stays unlocked while the window is open; it is locked again before the next
		// hero.
		StaticManager.UnlockBackKey();

		var hero_data = m_per_hero_dir_model[m_crnt_hero_index].m_hero_data;
		if (m_hero_window == null)
		{
			m_hero_window = HeroInfoWindow.Create();
		}
		m_per_hero_dir_model[m_crnt_hero_index].Activate(false);
		m_hero_window.OpenWindow(hero_data.hero_id, HeroUtil.IsAwoken(hero_data.hero_id), hero_data.level, hero_data.rarity, null, false);

		m_hero_window.m_full_window.m_close_button.onClick = (go) =>
		{
			// Clicks are ignored while the preview is fading.
			if (m_hero_window.Param.IsPreviewFading)
				return;

			//先に気づいて欲しいのでここでﾅﾆｶﾞ
			m_hero_window.m_full_window.m_close_button.onClick = null;

			// The handler is removed before advancing so one press can move only one hero.
			++m_crnt_hero_index;
			UIInstantMessage.Instance.Clear();
			// For example with 10 heroes, closing the tenth makes the index 10, so the screen
			// fades to black and the fade callback closes the window and calls OnEnd.
			if (m_per_hero_dir_model.Count <= m_crnt_hero_index)
			{
				Fade.Start(new Color(0f, 0f, 0f, 1f), 0.3f, 0f);
				Fade.SetDoneDelegate(() =>
				{
					m_hero_window.Close();
					OnEnd();
				});
			}
			else
			{
				StaticManager.LockBackKey();
				m_wait_hero_appear.Func = WaitForHeroAppear;
				m_hero_window.Close();
				m_per_hero_dir_model[m_crnt_hero_index].Activate(true);
				// Otherwise the next hero is replayed from heroAppearTimeSec with the poll armed
				// again.
				m_skipper.PlayFrom(heroAppearTimeSec);
			}
		};

		// When user_hero_id is 0, a localized mailbox notice is added.
		if (hero_data.user_hero_id == 0)
		{
			UIInstantMessage.Instance.Add(Localization.Get("DIALOG_SENT_MAILBOX_CONTEXT"));
		}
	}

	/// <summary>
	/// Index into m_per_hero_dir_model for the hero being shown; Play resets it to 0.
	/// </summary>
	int m_crnt_hero_index;

	List<Gacha.DirectionPerHero> m_per_hero_dir_model;

	GameObject m_root;
}
