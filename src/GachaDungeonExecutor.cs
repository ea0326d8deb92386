/// <summary>
/// Plays animated gacha banners. GachaBanner_Free only downloads a top image. GachaBanner_Rare and
/// GachaBanner_Stepup start their downloads in Init, then poll them each frame through a Procedure
/// whose Func holds the current step. Once the downloads finish they loop an intro clip, one clip
/// per pickup hero or step image, and an exit clip, with each Wait step moving Func to the next
/// step. The rare banner also adds a GachaBannerModelView, which loads a 3D model per pickup,
/// renders the models into its own copy of a camera's render texture shown on a UITexture, and
/// switches the shown hero and its motions on request.
/// </summary>
public class GachaBannerModelView : UnityEngine.MonoBehaviour {
    private HeroModel[] models;
    private UnityEngine.GameObject cam_3d;
    private UnityEngine.GameObject hero_node;
    private UnityEngine.GameObject view_parent_node;
    private UnityEngine.RenderTexture render_tex;
    private System.Collections.IEnumerator[] itr_loader;

	private Procedure anim_change_proc = new Procedure();
	private bool no_pickups = false;
	private UnityEngine.AnimationState hero_node_anim_state;
	private float hero_node_anim_framerate;
	private float change_anim_time;
	private int crnt_index;

	/// <summary>
	/// Static, so all views share it. Each Initialize places its node at this point, then moves the
	/// point 100 units lower for the next view: the first view sits at y = -1000 and the second at
	/// -1100, which keeps the views apart.
	/// </summary>
	public static UnityEngine.Vector3 s_cam_pos = UnityEngine.Vector3.up * -1000.0f;
	public void Initialize(string gacha_name, SvGachaLineup[] pickups, UITexture texture_target)
	{
		// With no pickups nothing is created. no_pickups then makes OnDisable and
		// BeginMotionAtIndex return early, and the null models and itr_loader make InitModel,
		// IsLoadDone and Destroy return early.
		if ((pickups == null) || (pickups.Length == 0))
		{
			no_pickups = true;
			return;
		}

		models = new HeroModel[pickups.Length];
		itr_loader = new System.Collections.IEnumerator[pickups.Length];

		view_parent_node = new UnityEngine.GameObject(gacha_name);
		view_parent_node.transform.parent = SceneObject.Instance.transform;
		view_parent_node.transform.position = s_cam_pos;
		s_cam_pos += UnityEngine.Vector3.down * 1e+2f;

		cam_3d = SceneManager.Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_camera.prefab")) as UnityEngine.GameObject;
		cam_3d.transform.parent = view_parent_node.transform;
		cam_3d.transform.localPosition = UnityEngine.Vector3.zero;

		UnityEngine.Camera cam = cam_3d.GetComponentInChildren<UnityEngine.Camera>();
		// The camera's target texture is instantiated as a copy, so each view renders into its own
		// texture. The copy is handed to the UITexture and destroyed later in Destroy.
		UnityEngine.RenderTexture original_tex = UnityEngine.Object.Instantiate(cam.targetTexture) as UnityEngine.RenderTexture;
		cam.targetTexture = original_tex;
		texture_target.mainTexture = original_tex;
		render_tex = original_tex;

		hero_node = SceneManager.Instantiate(ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Gacha/gacha_banner_hero_pos.prefab")) as UnityEngine.GameObject;
		hero_node.transform.parent = view_parent_node.transform;
		hero_node.transform.localPosition = UnityEngine.Vector3.zero;
		// Caches the default clip's state and frame rate. BeginMotionAtIndex rewinds this state
		// and uses the rate to turn frame numbers into seconds.
		hero_node_anim_state = hero_node.animation[hero_node.animation.clip.name];
		hero_node_anim_framerate = hero_node.animation.GetClip(hero_node.animation.clip.name).frameRate;

		for (int n = 0; n < models.Length; ++n)
		{
			SvGachaLineup itr = pickups[n];
			int hero_id = itr.hero_data.hero_id;
			// Each model is parented under hero_node and its loading enumerator is stored; the
			// enumerators only advance while IsLoadDone is polled.
			models[n] = new HeroModel(hero_node.transform, hero_id, HeroUtil.IsAwoken(hero_id), true);

			// ロード開始
			itr_loader[n] = models[n].LoadAssetBundle(true);
		}

		// レイヤーを子供含めて全て変更
		NGUITools.SetLayer(view_parent_node, 18);
	}
		
	public void OnDisable()
	{
		if (no_pickups)
		{
			return;
		}

		// Hides only models whose m_mdl exists, and clears the pending motion switch so it cannot
		// fire after the view is re-enabled.
		foreach (var itr in models)
		{
			if (itr.m_mdl != null)
			{
				itr.SetActive(false);
			}
		}
			
		anim_change_proc.Func = null;
	}

	public void InitModel()
	{
		if (models == null)
		{
			return;
		}

		foreach (var itr in models)
		{
            // Writes m_mdl transforms, so every model must already be loaded; the rare banner
            // calls this only after IsLoadDone. The scale is the unit type's banner scale times
            // the hero's own scale, and every model starts hidden.
            ClUnitTypeData unit_type = DataTableManager.GetData<ClUnitTypeData>(itr.ClData.unit_type);

			itr.m_mdl.transform.localScale = unit_type.gacha_banner_scale* itr.ClData.scale;
			itr.m_mdl.transform.localPosition = unit_type.gacha_banner_pos;
			itr.m_mdl.transform.localRotation = UnityEngine.Quaternion.Euler(unit_type.gacha_banner_rot);
			itr.SetActive(false);
		}
	}

	public bool IsLoadDone()
	{
		if (itr_loader == null)
		{
			// no_pickups
			return true;
		}

		bool is_load_done = true;
		// Advances every loader by one MoveNext per call, so loading only progresses while this is
		// polled. It returns true only when each enumerator reports no further step.
		foreach (var itr in itr_loader)
		{
			if (itr.MoveNext())
			{
				is_load_done = false;
			}
		}

		return is_load_done;
	}

	/// <summary>
	/// 番号でアニメを制御
	/// </summary>
	public void BeginMotionAtIndex(int index)
	{
		if (no_pickups)
		{
			return;
		}

		if (hero_node_anim_state == null)
		{
			return;
		}

		// Rewinds and restarts the hero node clip, hides every model, then shows the model at
		// index and sets it idling. An index outside the array leaves all models hidden.
		crnt_index = index;

		// 秒台で計算しちゃう
		hero_node_anim_state.time = 0.0f;
		hero_node.animation.Play();

		foreach (var itr in models)
		{
			itr.SetActive(false);
		}

		if ((0 <= index) && (index < models.Length))
		{
			var current_hero = models[index];
			current_hero.SetActive(true);
			current_hero.PlayMotion(BTL_MOTION.IDLE);
            ClUnitTypeData unit_type = DataTableManager.GetData<ClUnitTypeData>(current_hero.ClData.unit_type);

			// 時刻はframeで指定
			change_anim_time = unit_type.gacha_banner_frame * (1.0f / hero_node_anim_framerate);
			anim_change_proc.Func = this.ChangeAnim;
		}
	}

	private void LateUpdate()
	{
		// Runs whatever step anim_change_proc holds; when Func is null nothing happens.
		anim_change_proc.Execute();
	}
	// Impl --------------------------

	private void ChangeAnim()
	{
		// コントローラが途中で切られてたらStop
		if ((hero_node_anim_state != null) && (change_anim_time <= hero_node_anim_state.time))
		{
			// Fires once: when the node clip reaches change_anim_time, the current hero attacks,
			// idle is queued after the attack, and the step clears itself.
			var current_hero = models[crnt_index];
			current_hero.PlayMotion(BTL_MOTION.ATTACK_01);
			string idle = current_hero.GetMotionName(BTL_MOTION.IDLE);
			current_hero.m_mdl.animation.PlayQueued(idle);

			anim_change_proc.Func = null;
		}
	}

	public void Destroy()
	{
		if (models == null)
		{
			return;
		}
		foreach (var itr in models)
		{
			itr.Destroy();
		}
		// Destroys the copied render texture and the whole view node, together with its camera and
		// hero node children.
		UnityEngine.Object.Destroy(render_tex);
		UnityEngine.Object.Destroy(view_parent_node);
	}
}

public class GachaBanner_Free : GachaBanner {

	private void Awake()
	{
		// Points the top image at the banner asset server in Awake, before Init starts the
		// download.
		banner_top.SetUrl(NetworkContext.bannerAssetURL);
	}

	public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
	{
		banner_top.StartDownLoad(banner_data.img_top);
	}
}

public abstract class GachaBanner : UnityEngine.MonoBehaviour {

	public const string BG_PATH = "Assets/Download/Textures/GachaBg/";

	public WWWTexture banner_top;

	public abstract void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null);

	protected string GetBgName (string file_name)
	{
		// Builds a path from the background name, so bg01 gives
		// Assets/Download/Textures/GachaBg/bg01.png.
		return BG_PATH + file_name + ".png";
	}
}

public class GachaBanner_Rare : GachaBanner {

	private const string BANNER_TOP_CLIP_NAME = "GachaTop";
	private const string BANNER_HERO_ANIM_CLIP_NAME = "GachaHeroInfo3D";
	private const string BANNER_EXIT = "GachaExit";

	public UnityEngine.Animation anim;
	public HeroStatus hero_status;
	public UICustomLabel rare_max_label;
	public UITexture bg;
	public UITexture rendter_texture_target;

	private SvGachaLineup[] m_pickups;
	private int hero_index;
	private string[] loaded_textures;

	private GachaBannerModelView m_3d_view;
	private bool is_dl_done;

	private Procedure m_proc = new Procedure();

	void Awake()
	{
		banner_top.SetUrl(NetworkContext.bannerAssetURL);
	}
		
	void Start()
	{
		// The maximum rarity shown in the label is fixed at 6.
		int rare_max = 6;
		if (rare_max_label != null)
		{
			string rare_max_text = Localization.Get("GACHA_PARAM_MAX");
			rare_max_text = string.Format(rare_max_text, rare_max);
			this.rare_max_label.SetTagText( rare_max_text );
		}
	}

	// Update is called once per frame
	void Update ()
	{
		m_proc.Execute();
	}

	void OnDestroy()
	{
		// Unloads the portrait and background files requested in Init, then releases the 3D view's
		// models and textures.
		if (loaded_textures != null)
		{
			AssetBundleManager.UnloadFile(loaded_textures);
		}
		m_3d_view.Destroy();
	}


	public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
	{
		m_pickups = pickups;
		// Holds one slot per pickup portrait plus a final slot for the background. The last slot
		// stays null when there is no background, and nulls are filtered out before loading.
		this.loaded_textures = new string[pickups.Length + 1];

		for (int n = 0; n < pickups.Length; ++n)
		{
			loaded_textures[n] = HeroUtil.GetTexturePath(pickups[n].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
		}

		if (!string.IsNullOrEmpty(banner_data.img_bg))
		{
			this.loaded_textures[loaded_textures.Length - 1] = GetBgName(banner_data.img_bg);
		}
		// The portrait textures, and the background when there is one, are requested together.
		AssetBundleManager.LoadFile(System.Array.FindAll(loaded_textures, path => path != null), false);

		if (!string.IsNullOrEmpty(banner_data.img_top))
		{
			banner_top.StartDownLoad(banner_data.img_top);
		}

		m_3d_view = this.gameObject.AddComponent<GachaBannerModelView>();
		// A missing top image name gives the view node an empty name.
		m_3d_view.Initialize((banner_data.img_top != null) ? banner_data.img_top : string.Empty, pickups, this.rendter_texture_target);
		// From here on, Update polls WaitForDL every frame.
		this.m_proc.Func = WaitForDL;
	}

	void OnEnable()
	{
		// When re-enabled after WaitForDL has finished, the loop restarts from the intro; before
		// that, only the intro clip plays, and WaitForDL keeps polling.
		if (is_dl_done)
		{
			this.PlayFromBegining();
		}
		else
		{
			anim.Play(BANNER_TOP_CLIP_NAME);
		}
	}

	/// <summary>
	/// Ready only when the asset bundle loads are done and every pickup model has loaded; a missing
	/// view counts as not ready.
	/// </summary>
	bool IsLoadDone()
	{
		if (AssetBundleManager.IsDone == false)
		{
			return false;
		}

		if ((m_3d_view == null) || (m_3d_view.IsLoadDone() == false))
		{
			return false;
		}

		return true;
	}

	void WaitForDL()
	{
		if (IsLoadDone() == false)
		{
			return;
		}

		// Model transforms and the background are set only now, after loading. is_dl_done lets
		// OnEnable restart the loop later.
		m_3d_view.InitModel();

		// BG
		if (this.loaded_textures[this.loaded_textures.Length - 1] != null)
		{
			bg.mainTexture = (UnityEngine.Texture2D)ResourceLoader.Load(this.loaded_textures[this.loaded_textures.Length - 1]);
		}
		is_dl_done = true;

		this.m_proc.Func = null;
		this.PlayFromBegining();
	}

	void PlayFromBegining()
	{
		// Each cycle restarts from the first pickup.
		this.hero_index = 0;
		 
		anim.Play(BANNER_TOP_CLIP_NAME);
		m_proc.Func = WaitForTopAnim;
	}

	void WaitForTopAnim()
	{
		if (anim.IsPlaying(BANNER_TOP_CLIP_NAME))
		{
			return;
		}

		m_proc.Func = null;
		this.PlayHeroAppealAnim(0);
	}

	void PlayHeroAppealAnim(int index)
	{
		// With no pickups no next step is set, so the cycle ends after the intro clip.
		if ((m_pickups == null) ||(m_pickups.Length == 0))
		{
			return;
		}

		this.m_3d_view.BeginMotionAtIndex(index);
		// Shows the hero's 3D model, status panel and info clip together; WaitForHeroAppealAnim
		// moves to the next index when the clip ends.
		this.hero_status.SetHero(m_pickups[index]);
		this.anim.Play(BANNER_HERO_ANIM_CLIP_NAME);
		m_proc.Func = WaitForHeroAppealAnim;
	}

	void WaitForHeroAppealAnim()
	{
		if (anim.IsPlaying(BANNER_HERO_ANIM_CLIP_NAME))
		{
			return;
		}

		m_proc.Func = null;

		this.hero_index += 1;
		// After the last pickup the exit clip plays, and WaitForExitAnim then loops back to the
		// intro.
		if (m_pickups.Length <= hero_index)
		{
			m_proc.Func = WaitForExitAnim;
			anim.Play(BANNER_EXIT);
		}
		else
		{
			this.PlayHeroAppealAnim(hero_index);
		}
	}

	void WaitForExitAnim()
	{
		if (anim.IsPlaying(BANNER_EXIT))
		{
			return;
		}

		m_proc.Func = null;
		this.PlayFromBegining();
	}

	// Impl --------------------------
	[System.Serializable]
	public class HeroParameter
	{
		public UILabel hp;
		public UILabel atk;
		public UILabel cannon_skill;
		public UILabel cannon_interval;

		public void Set(int hero_id, int level)
		{
			int max_hp = HeroUtil.GetMaxHpAtRareMax(hero_id);
			int max_atk = HeroUtil.GetMaxAtkAtRareMax(hero_id);
			int cannon_skill = HeroUtil.GetMaxCannonSkillAtRareMax(hero_id);
			int cannon_inteval = HeroUtil.GetMaxCannonIntervalAtRareMax(hero_id);

			this.hp.text = max_hp.ToString();
			this.atk.text = max_atk.ToString();

			// A zero or negative value shows the localized none text instead of a number.
			if (0 < cannon_skill)
			{
				this.cannon_skill.text = cannon_skill.ToString();
			}
			else
			{
				this.cannon_skill.text = Localization.Get("HERO_INFO_CANNON_NONE");
			}

			if (0 < cannon_inteval)
			{
				this.cannon_interval.text = cannon_inteval.ToString();
			}
			else
			{
				this.cannon_interval.text = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}
	}

	[System.Serializable]
	public class HeroSkill
	{
		// Active, Passive*3
		public UILabel active_skill;
		public UILabel passive_skill_1;
		public UILabel passive_skill_2;
		public UILabel passive_skill_3;
		
		public void Set(int hero_id)
		{
			// The labels' enabled flags double as slot markers: all four start off, and each skill
			// turns on the label it fills.
			active_skill.enabled = false;
			passive_skill_1.enabled = false;
			passive_skill_2.enabled = false;
			passive_skill_3.enabled = false;

			System.Collections.Generic.List<ClHeroSkillData> hero_skill_list = HeroUtil.GetHeroSkillList(hero_id, true);
			foreach (var itr in hero_skill_list)
			{
				UILabel label_target = null;

				// An active skill always writes the single active label, so a later active skill
				// overwrites an earlier one. Passive skills fill the first free passive label of
				// the three.
				if (CharaSkillController.IsActiveSkill(itr.skill_type))
				{
					label_target = active_skill;
				}
				else
				{
					if (!passive_skill_1.enabled)
					{
						label_target = passive_skill_1;
					}
					else if (!passive_skill_2.enabled)
					{
						label_target = passive_skill_2;
					}
					else if (!passive_skill_3.enabled)
					{
						label_target = passive_skill_3;
					}
				}

				// 3つ以上表示する場所無い
				if (label_target == null)
				{
					// A fourth passive ends the loop, so no skill after it is shown, active ones
					// included.
					break;
				}

				SvHeroSkillData skill_data = BaseDataManager.GetBaseData().heroSkillList[itr.key.id];

				label_target.text = skill_data.name;
				label_target.enabled = true;
			}
		}
	}

	[System.Serializable]
	public class HeroStatus {

		const int RARE_STAR_WIDTH = 32;

		public HeroParameter parameter;
		public HeroSkill skill;

		public UITexture hero_texture;
		public UILabel hero_name;
		public UISprite rare;
		public UISprite unit_type_icon;

		// 背景色
		public UISprite status1_bg;
		public UISprite status3_bg;
		public UISprite status3_title;
		public UISprite status4_bg;
		public UISprite status4_title;
		public UISprite status4_title_2;

		public void SetHero(SvGachaLineup hero)
		{
			int hero_id = hero.hero_data.hero_id;
			this.parameter.Set(hero_id, hero.hero_data.level);
			this.skill.Set(hero_id);

			string nickname = HeroUtil.GetNickname(hero_id);
			nickname += "\n";
			nickname += HeroUtil.GetName(hero_id);
			hero_name.text = nickname;

			unit_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, HeroUtil.IsAwoken(hero.hero_data.hero_id));
			// The star strip width grows with rarity; rarity 5 gives 5 × 32 = 160.
			rare.width = hero.hero_data.rarity * RARE_STAR_WIDTH;
			hero_texture.mainTexture = ResourceLoader.Load(HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE)) as UnityEngine.Texture2D;

			SetColor(BaseDataManager.GetBaseData().heroList[hero_id].color);
		}

		private void SetColor(int color)
		{
			// Each color switches the six frame sprites to its variant; a color outside these four
			// leaves the sprites unchanged.
			switch ((ColorTypeDef)color)
			{
			case ColorTypeDef.BLUE:
				status1_bg.spriteName = "common_frame_52";
				status3_bg.spriteName = "common_frame_52";
				status4_bg.spriteName = "common_frame_52";
				status3_title.spriteName = "common_frame_50"; 
				status4_title.spriteName = "common_frame_50"; 
				status4_title_2.spriteName = "common_frame_50"; 
				break;
			case ColorTypeDef.GREEN:
				status1_bg.spriteName = "common_frame_52_g";
				status3_bg.spriteName = "common_frame_52_g";
				status4_bg.spriteName = "common_frame_52_g";
				status3_title.spriteName = "common_frame_50_g";
				status4_title.spriteName = "common_frame_50_g";
				status4_title_2.spriteName = "common_frame_50_g";
				break;
			case ColorTypeDef.RED:
				status1_bg.spriteName = "common_frame_52_r";
				status3_bg.spriteName = "common_frame_52_r";
				status4_bg.spriteName = "common_frame_52_r";
				status3_title.spriteName = "common_frame_50_r";
				status4_title.spriteName = "common_frame_50_r";
				status4_title_2.spriteName = "common_frame_50_r";
				break;
			case ColorTypeDef.WHITE:
				status1_bg.spriteName = "common_frame_52_w";
				status3_bg.spriteName = "common_frame_52_w";
				status4_bg.spriteName = "common_frame_52_w";
				status3_title.spriteName = "common_frame_50_w";
				status4_title.spriteName = "common_frame_50_w";
				status4_title_2.spriteName = "common_frame_50_w";
				break;
			}
		}
	}
}

public class GachaBanner_Stepup : GachaBanner {
	private const string BANNER_TOP_CLIP_NAME = "StepUpGachaTop";
	private const string BANNER_HERO_ANIM_CLIP_NAME = "StepUpGachaInfo";
	private const string BANNER_EXIT = "StepUpGachaExit";

	public UnityEngine.Animation anim;

	public UITexture stepup_banner_tex;
	System.Collections.Generic.List<WWWTexture> stepup_banners = new System.Collections.Generic.List<WWWTexture>();

	public UITexture bg;

	string[] loaded_textures;

	private int image_index;
	private bool is_initialized;
	private bool is_dl_done;

	void Awake()
	{
		banner_top.SetUrl(NetworkContext.bannerAssetURL);
	}

	private Procedure m_proc = new Procedure();
	void Update()
	{
		m_proc.Execute();
	}

	void OnDestroy()
	{
		AssetBundleManager.UnloadFile(loaded_textures);
	}

	public override void Init(SvGachaBanner banner_data,SvGachaLineup[] pickups = null)
	{
		// A single-slot array holds the background path; it is loaded here and unloaded in
		// OnDestroy.
		loaded_textures = new string[1];
		loaded_textures[0] = GetBgName(banner_data.img_bg);

		AssetBundleManager.LoadFile(loaded_textures, false);

		// Step images are added in img_1 to img_5 order with blanks skipped, so list indices
		// follow that order.
		SetWWWTexture(banner_data.img_1);
		SetWWWTexture(banner_data.img_2);
		SetWWWTexture(banner_data.img_3);
		SetWWWTexture(banner_data.img_4);
		SetWWWTexture(banner_data.img_5);
		banner_top.StartDownLoad(banner_data.img_top);

		m_proc.Func = WaitForDL;

		is_initialized = true;
	}

	private void SetWWWTexture(string image)
	{
		// Null, empty and NONE names are skipped. Every other name gets its own WWWTexture
		// component, which downloads the name plus .png.
		if (image == null || image == string.Empty || image == "NONE")
		{
			return;
		}

		WWWTexture wwwTexture = this.gameObject.AddComponent<WWWTexture>();
		wwwTexture.SetUrl(NetworkContext.bannerAssetURL);
		wwwTexture.StartDownLoad(image + ".png");
		stepup_banners.Add(wwwTexture);
	}

	void OnEnable()
	{
		// Before the downloads finish, OnEnable does nothing and WaitForDL keeps waiting; after
		// that, every re-enable restarts from the intro.
		if (is_initialized && is_dl_done)
		{
			PlayFromBegining();
		}
	}

	/// <summary>
	/// Waits for the asset bundle, the top image and every step image before assigning the
	/// background and starting the loop.
	/// </summary>
	void WaitForDL()
	{
		if (AssetBundleManager.IsDone == false)
		{
			return;
		}

		if (banner_top.IsDone == false)
		{
			return;
		}

		foreach (WWWTexture ww in stepup_banners)
		{
			if (ww.IsDone == false)
			{
				return;
			}
		}

		// BG
		bg.mainTexture = (UnityEngine.Texture2D)ResourceLoader.Load(this.loaded_textures[0]);
		is_dl_done = true;

		this.m_proc.Func = null;
		this.PlayFromBegining();
	}

	void PlayFromBegining()
	{
		anim.Play(BANNER_TOP_CLIP_NAME);
		m_proc.Func = WaitForTopAnim;

		image_index = 0;
	}

	void WaitForTopAnim()
	{
		if (anim.IsPlaying(BANNER_TOP_CLIP_NAME))
		{
			return;
		}

		m_proc.Func = null;
		PlayStepupImageAnim(0);
	}

	void PlayStepupImageAnim(int index)
	{
		// With no step images nothing plays and no next step is set, so the cycle stops after the
		// intro clip.
		if (index < stepup_banners.Count)
		{
			stepup_banner_tex.mainTexture = stepup_banners[index].Texture;
			this.anim.Play(BANNER_HERO_ANIM_CLIP_NAME);
			m_proc.Func = WaitForStepupImageAnim;
		}
	}

	void WaitForStepupImageAnim()
	{
		if (anim.IsPlaying(BANNER_HERO_ANIM_CLIP_NAME))
		{
			return;
		}

		m_proc.Func = null;
		this.image_index += 1;

		// After the last step image the exit clip plays, and WaitForExitAnim loops back to the
		// intro.
		if (stepup_banners.Count <= image_index)
		{
			m_proc.Func = WaitForExitAnim;
			this.anim.Play(BANNER_EXIT);
		}
		else
		{
			this.PlayStepupImageAnim(image_index);
		}
	}

	void WaitForExitAnim()
	{
		if (anim.IsPlaying(BANNER_EXIT))
		{
			return;
		}

		m_proc.Func = null;
		this.PlayFromBegining();
	}

}
