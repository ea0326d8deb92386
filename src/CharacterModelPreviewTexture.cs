/*
 * Builds a preview of a hero model that the player can rotate and tap, optionally with crew models
 * and a rarity sparkle effect, shown through the ModelPreviewTexture base. CreateHero resets
 * alpha, destroys the previous camera and model, unloads the previous asset list and starts
 * LoadCharacterModel. That coroutine loads every asset path and then calls CreateHeroModel, which
 * assembles all parts under a temporary object, hands it to the base Create and destroys it.
 * Afterwards Update drives m_proc, which runs WaitAnimEnd to follow a finished motion with its
 * next motion. Taps play a random motion and drags turn the hero within angle limits.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CharacterModelPreviewTexture : ModelPreviewTexture {
	/*
	 * 定数
	*/
	const int EFFECT_PLAY_UNIT_RARITY_STAR = 277;	// ユニット一覧：レア度☆（キラキラ）

	/*
	 * 変数
	*/
	Procedure m_proc = new Procedure();				// 処理ステート

	CModelBase m_model_base;
	List<string> m_asset_list;
	GameObject m_temp_obj;	// 一時格納用オブジェクト
	GameObject m_hero_mdl;	// 主人公モデルオブジェクト
	string m_hero_mdl_name;	// 主人公モデルオブジェクト名
	GameObject[] m_crew_mdls;

	string[] m_crew_mdl_names;	// クルーモデルオブジェクト名
	float m_crew_length = 3f;
	Vector3 m_init_crew_pos = new Vector3(3.5f, 0.0f, -4f);

	List<BtlMotionData> m_motion_list;	// モーションリスト
	int m_hero_id;	// ヒーローID
	BtlMotionData m_now_motion_data;	// 現在実行しているモーションデータ

	CharaMaterialSwitcher m_mat_switcher;	// マテリアルスイッチャー

	bool m_is_voice;	// 再生しない場合はfalse

	/// <summary>
	/// Incremented by each load; a running coroutine compares its captured copy with this value to
	/// learn that a newer CreateHero has replaced it.
	/// </summary>
	int m_load_id;	// 最新のロード番号

	/// <summary>
	/// CreateHero sets alpha to 0, so this stays true until alpha reaches 1 again.
	/// </summary>
	public bool IsFading					{ get { return alpha < 1.0f; } }


	void Update() {
		base.Update();
		// Runs whatever m_proc.Func currently holds: WaitAnimEnd after PlayAnim, or nothing once
		// it has been cleared.
		m_proc.Execute();
	}

	/// <summary>
	/// Voice is enabled here, and crews and rarity go through to the load; start_voice only
	/// controls whether the first motion speaks.
	/// </summary>
	public void CreateHero(int hero_id, SvUserCrewData[] crews, int rarity, bool start_voice = true) {
		// テクスチャのアルファ値を初期化
		alpha = 0f;

		// 変数初期化
		m_hero_id = hero_id;
		m_is_voice = true;

		// カメラオブジェクトの破棄
		if( m_preview_camera != null ) {
			Destroy( m_preview_camera.gameObject );
		}

		// モデルオブジェクトの破棄
		if( m_preview_model != null ) {
			Destroy( m_preview_model );
		}
		
		// Releases the paths recorded by the previous load before LoadCharacterModel replaces
		// m_asset_list.
		UnloadFiles();

		// モデルの生成
		StartCoroutine( LoadCharacterModel( hero_id, crews, rarity, start_voice ) );
	}
	/// <summary>
	/// This overload sets m_is_voice to false, so PlayHeroVoice returns early even though
	/// start_voice is passed as true; it shows no crews and passes rarity -1.
	/// </summary>
	public void CreateHero(int hero_id) {
		// テクスチャのアルファ値を初期化
		alpha = 0f;

		// 変数初期化
		m_hero_id = hero_id;
		m_is_voice = false;

		// カメラオブジェクトの破棄
		if( m_preview_camera != null ) {
			Destroy( m_preview_camera.gameObject );
		}

		// モデルオブジェクトの破棄
		if( m_preview_model != null ) {
			Destroy( m_preview_model );
		}
		
		UnloadFiles();

		// モデルの生成
		StartCoroutine( LoadCharacterModel( hero_id, null, -1, true ) );
	}

	IEnumerator LoadCharacterModel(int hero_id, SvUserCrewData[] crews, int rarity, bool start_voice = true) {



		// ロードを検出するために数を記録しておき、ロード開始
		int load_id = ++m_load_id;
		m_asset_list = AssetList(hero_id);
		if (crews != null) {
			foreach (SvUserCrewData c in crews) {
				m_asset_list.AddRange(CrewMdlPath(c.crew_id));
			}
		}
		// The star particle prefab is always preloaded; LoadEffect later decides from the rarity
		// whether to spawn it.
		EffectPlayData play_data = DataTableManager.GetData<EffectPlayData>(EFFECT_PLAY_UNIT_RARITY_STAR);
		EffectData eff_data = DataTableManager.GetData<EffectData>(play_data.eff_id);
		string ptc_name = BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
		m_asset_list.Add(ptc_name);



		foreach (string path in m_asset_list) {
			// Each load is an enumerator stepped once per frame, and after every yield the
			// coroutine checks whether it has been superseded.
			var itr = AssetBundleManager.LoadAsset<GameObject>(path, true);
			while (itr.MoveNext()) {
				yield return null;
				if (load_id != m_load_id) {
					yield break;
				}
			}
		}

		// 格納用オブジェクトを作成し、アクセス速度向上
		m_temp_obj = new GameObject("temp");

		// ヒーローのモデルの作成
		CreateHeroModel(hero_id, crews, rarity, start_voice);
	}

	/* アセットリストを返す */
	List<string> AssetList(int hero_id) {
		List<string> list = new List<string>();
		ClHeroData data = DataTableManager.GetData<ClHeroData>(hero_id);
		
		// mdl
		string mdl_path = HeroMdlPath(hero_id);
		list.Add(mdl_path);
		
		// mdl.anim
		// BtlMotionData.txt
		ClUnitTypeData type_data = DataTableManager.GetData<ClUnitTypeData>(data.unit_type);
		list.Add(CharaHero.GetMotionSetPath(type_data));

		// 武器が装備されてるかチェック
		if( data.buki_r_mdl_id != "none" ) {
			list.Add(CharaHero.GetBukiMdlPath(data, BUKI_TYPE.RIGHT) );
		}
		if( data.buki_l_mdl_id != "none" ) {
			list.Add( CharaHero.GetBukiMdlPath(data, BUKI_TYPE.LEFT));
		}
		list.TrimExcess();

		// material
		list.AddRange( CharaMaterialSwitcher.GetMaterialPathAll(data) );

		return list;
	}

	/* 主人公モデルのパスを返す */
	string HeroMdlPath(int hero_id) {
		ClHeroData data = DataTableManager.GetData<ClHeroData>(hero_id);
		string mdl_name = data.mdl_name;
		string path = BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";
		return path;
	}
	/* クルーモデルのパスを返す */
	List<string> CrewMdlPath(int crew_id) {
		List<string> paths = new List<string>();
		ClCrewData cl_crew_data = DataTableManager.GetData<ClCrewData>(crew_id);
		paths.Add(CharaCrew.GetMdlPath(cl_crew_data, 0));

		// モーションセットファイル（BtlMotionData.txt）のパス
		SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(crew_data.unit_type_id); 
		paths.Add(CharaHero.GetMotionSetPath(unit_type_data));
		paths.AddRange( CharaMaterialSwitcher.GetMaterialPathAll(cl_crew_data));

		return paths;
	}

	void CreateHeroModel(int hero_id, SvUserCrewData[] crews, int rarity, bool start_voice = true) {
		//
		// モデルの生成
		//
		// 主人公データ
		ClHeroData cl_hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
		
		// 容姿クラスデータ
		ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(cl_hero_data.unit_type);
		
		//--- 主人公モデル生成 ---
		
		// 主人公モデルのパス
		string hero_model_path = HeroMdlPath(hero_id);
		
		// モデル生成処理へgo
		
		m_model_base = new CModelBase();
		
		// モデル
		m_model_base.Load( hero_model_path, null);
		
		// The hero sits at the temp object's origin, scaled by the table's scale factor.
		m_model_base.m_mdl.transform.parent = m_temp_obj.transform;
		m_model_base.m_mdl.transform.localPosition = Vector3.zero;
		m_model_base.m_mdl.transform.localScale = Vector3.one * cl_hero_data.scale;

		// m_temp_obj is destroyed right after Create, so the hero is later found by this name
		// under m_preview_model.
		m_hero_mdl_name = m_model_base.m_mdl.name;
		CreateCrewModel(crews);

		// CreateCrewModel also writes m_mat_switcher in its loop; this assignment comes after it,
		// so the field ends up holding the hero's switcher.
		m_mat_switcher = m_model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
		m_mat_switcher.Load(cl_hero_data, HeroUtil.IsAwoken(hero_id));
		m_mat_switcher.SetMaterial(m_model_base.m_mdl.transform);
		
		//--- 武器生成 ---

		LoadWeapon(cl_hero_data, unit_type_data);
		
		//
		// 動作を設定する
		//
		
		// モーションセットにaniｍ再生コンポーネント調整を任せる
		CharaHero.SetMotionSet(unit_type_data, m_model_base.m_mdl);
		
		//エフェクト生成
		LoadEffect(rarity);
	
		// コライダー
		AddCollider();

		// 撮影用モデルの作成
		Create(m_temp_obj, new Vector3(-5f, 180, 0), m_model_pos,
		       0f, -180f, 180f, m_camera_size );
		
		// 一時格納用モデルの破棄
		DestroyTempModel();
		
		// アニメーションクリップリストの生成
		SetAnimClipList(unit_type_data);
		
		// アニメーションで初期化
		PlayAnim(0, start_voice);
		// m_crew_mdls was just allocated with null entries, so each crew object is looked up by
		// name under the preview model.
		PlayCrewAnim();
	}

	void CreateCrewModel(SvUserCrewData[] crews) {
		if (crews != null) {
			m_crew_mdl_names = new string[crews.Length];
			m_crew_mdls = new GameObject[crews.Length];
			// Crews fill rows of four, alternating right and left; see PosX, PosZ and CrewScale
			// for the worked positions.
			for(int i = 0; i < crews.Length; ++i) {
				// クルーデータ
				ClCrewData cl_crew_data = DataTableManager.GetData<ClCrewData>(crews[i].crew_id);
				// 甲板要員モデルのパス
				string crew_model_path = CharaCrew.GetMdlPath(cl_crew_data, 0);
				// モデル生成処理へgo
				// モデル
				CModelBase m_crew_model_base = new CModelBase();
				m_crew_model_base.Load(crew_model_path, m_temp_obj.transform);
				m_crew_model_base.m_mdl.transform.localPosition = new Vector3(PosX(i), 0.0f, PosZ(i));
				m_crew_model_base.m_mdl.transform.localScale = CrewScale(i);
				// The "_index" suffix keeps names unique when the same crew model appears twice,
				// so the FindChild lookup in PlayCrewAnim hits the right object.
				m_crew_model_base.m_mdl.name = m_crew_model_base.m_mdl.name + "_" + i.ToString();
				
				m_mat_switcher = m_crew_model_base.m_mdl.AddComponent<CharaMaterialSwitcher>();
				m_mat_switcher.Load(cl_crew_data);
				m_mat_switcher.SetMaterial(m_crew_model_base.m_mdl.transform);
				
				SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crews[i].crew_id];
				ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(crew_data.unit_type_id);
				// A crew without unit type data gets no motion set.
				if (unit_type_data != null) {
					// 動作を設定する
					CharaHero.SetMotionSet(unit_type_data, m_crew_model_base.m_mdl);
				}
				
				m_crew_mdl_names[i] = m_crew_model_base.m_mdl.name;
			}
		}
	}

	float PosZ(int i) {
		float _init = m_init_crew_pos.z;
		// Defaults z=-4, length 3: i=0 gives -4, i=1 gives -7, i=2 gives -10, i=3 gives -13, and
		// i=4 (stage 1) gives -4-30-12 = -46.
		return _init - Stage(i) * m_crew_length * 10 - i * m_crew_length;
	}
	float PosX(int i) {
		float _init = m_init_crew_pos.x;
		// Even indexes go to +x and odd to -x; back is 0 for i%4 in 0..1 and 1 for 2..3.
		int side = i % 2 == 1 ? -1 : 1;
		int back = i % 4 / 2;
		// Defaults x=3.5, length 3: i=0 gives 3.5, i=1 gives -3.5, i=2 gives 6.5, i=3 gives -6.5,
		// and i=4 (stage 1) gives 3.5+1.5 = 5.
		return side * (_init + back * m_crew_length + Stage(i) * m_crew_length / 2);
	}
	int Stage(int i) {
		// Each stage holds four crews, so Stage(i) = i / 4 with integer division: 0..3 gives 0,
		// 4..7 gives 1.
		int dam = 4;
		int stage = (int) (i / dam);
		return stage;
	}
	Vector3 CrewScale(int i) {
		Vector3 default_scale = Vector3.one / 2;
		// Stage 0 gives 0.5, stage 1 gives 0.4, stage 2 gives 0.3; each row shrinks by 0.1.
		return default_scale - Vector3.one * 0.1f * Stage(i);
	}

	void PlayCrewAnim() {
		// Every crew plays the same clip, BtlMotionData id 0, at normal speed.
		BtlMotionData data = DataTableManager.GetData<BtlMotionData>(0);
		if (m_crew_mdl_names != null) {
			for(int i = 0; i < m_crew_mdl_names.Length; i++) {
				if (m_crew_mdls[i] == null) {
					m_crew_mdls[i] = m_preview_model.transform.FindChild(m_crew_mdl_names[i]).gameObject;
				}
				m_crew_mdls[i].animation.Play(data.name);
				m_crew_mdls[i].animation[data.name].speed = 1.0f;
			}
		}
	}

	void LoadWeapon(ClHeroData cl_hero_data, ClUnitTypeData unit_type_data) {
		// Cannoneers get no hand weapons.
		if( unit_type_data.unit_type == UNIT_TYPE.CANNONEER ) {
			return;
		}

		GameObject[] buki_mdl = { null, null };
		
		// 右手側のモデルをロードする
		if( cl_hero_data.buki_r_mdl_id != "none" ) {
			string path = CharaHero.GetBukiMdlPath(cl_hero_data, BUKI_TYPE.RIGHT);
			GameObject src = ResourceLoader.Load( path ) as GameObject;
			buki_mdl[0] = SceneManager.Instantiate(src) as GameObject;

			// Identity local position, rotation and scale make the weapon follow the hand node
			// exactly.
			buki_mdl[0].transform.parent = m_model_base.m_node_trans[(int)BTL_NODE.HAND_R];
			buki_mdl[0].transform.localPosition = Vector3.zero;
			buki_mdl[0].transform.localScale = Vector3.one;
			buki_mdl[0].transform.localRotation = Quaternion.identity;
		}
		
		// 左手側のモデルをロードする
		if( cl_hero_data.buki_l_mdl_id != "none" ) {
			string path = CharaHero.GetBukiMdlPath(cl_hero_data, BUKI_TYPE.LEFT);
			GameObject src = ResourceLoader.Load(path) as GameObject;
			buki_mdl[1] = SceneManager.Instantiate(src) as GameObject;
			
			buki_mdl[1].transform.parent = m_model_base.m_node_trans[(int)BTL_NODE.HAND_L];
			buki_mdl[1].transform.localPosition = Vector3.zero;
			buki_mdl[1].transform.localScale = Vector3.one;
			buki_mdl[1].transform.localRotation = Quaternion.identity;
		}
	}


	void LoadEffect(int rarity) {
		// The prefab was already preloaded in LoadCharacterModel; it is only spawned for high
		// rarities.
		if(HeroUtil.IsHighRarity(rarity)) {
			// ユニットレア度☆のエフェクトを設定
			EffectPlayData play_data = DataTableManager.GetData<EffectPlayData>(EFFECT_PLAY_UNIT_RARITY_STAR);
			EffectData eff_data = DataTableManager.GetData<EffectData>(play_data.eff_id);
			string ptc_name = BtlDef.PTC_PATH + eff_data.ptc_id + ".prefab";
			GameObject ptc_obj = ResourceLoader.Load(ptc_name) as GameObject;
			
			if(ptc_obj != null) {
				GameObject cloneparticle = UnityEngine.Object.Instantiate(ptc_obj) as GameObject;
				// Placement and scale come from the effect play table, relative to the node it
				// names; the scale is then enlarged 1.6 times.
				cloneparticle.transform.parent = m_model_base.GetNodeTransform(play_data.eff_node);
				cloneparticle.transform.localPosition = new Vector3(play_data.off_x, play_data.off_y, play_data.off_z);
				cloneparticle.transform.localScale = new Vector3(play_data.sx, play_data.sy, play_data.sz);
				cloneparticle.transform.localScale *= 1.6f;
			}
		}
	}
	
	// bounds clamp用のコライダー
	void AddCollider() {
		if(m_model_base != null) {
			SkinnedMeshRenderer skin = m_model_base.m_mdl.GetComponentInChildren<SkinnedMeshRenderer>();

			BoxCollider col = m_temp_obj.AddComponent<BoxCollider>();
			float y = skin.bounds.size.y;
			// Sized from the height of the first skinned mesh: a height of 2 gives a box of (1, 2,
			// 1) with center (0, 1, 0), so the box rests on the origin.
			col.size = new Vector3( y / 2, y, y / 2 );
			col.center = Vector3.up * col.size.y / 2;
		}
	}
	
	void SetAnimClipList(ClUnitTypeData unit_type_data) {
		m_motion_list = new List<BtlMotionData>();
		for (int i = 0, count = unit_type_data.motion_list.Length; i < count; i++) {
			// NONE entries are skipped, so an index into m_motion_list need not match its index in
			// motion_list.
			if(unit_type_data.motion_list[i] != BTL_MOTION.NONE) {
				BtlMotionData data = DataTableManager.GetData<BtlMotionData>((int)unit_type_data.motion_list[i]);
				m_motion_list.Add(data);
			}
		}
	}
	
	/* 一時格納用モデルを破棄する */
	void DestroyTempModel() {
		if(m_temp_obj != null) {
			Destroy( m_temp_obj );
		}
	}

	/* 破棄する */
	public void Destroy() {
		// Calls the base OnDestroy directly, so the override below, which clears m_proc and
		// unloads files, does not run through this path.
		base.OnDestroy();
	}

	void PlayRandomMotion() {
		// 実行中のモーションがあった際、強制的に次のモーションを再生
		m_proc.Func = null;
		// The integer Range excludes its max, so the result is 0..Count-1.
		int count = UnityEngine.Random.Range(0, m_motion_list.Count);
		PlayAnim(count);
	}
	void PlayAnim(int count, bool is_voice = true) {
		m_now_motion_data = m_motion_list[count];
		
		// 主人公のオブジェクトを保持し、アクセス速度向上
		if(m_hero_mdl == null) {
			var tr = m_preview_model.transform.FindChild(m_hero_mdl_name);
			if(tr != null) {
				m_hero_mdl = tr.gameObject;
			} else {
				// When the hero can't be found yet, nothing plays and no end-wait is queued.
				return;
			}
		}
		
		// アニメーションクリップを再生
		m_hero_mdl.animation.Play(m_motion_list[count].name);
		
		// ヒーローのボイスを再生
		if(is_voice) {
			PlayHeroVoice(m_motion_list[count].voice_id);
		}
		
		// アニメーション終了の待機処理
		m_proc.Func = WaitAnimEnd;
	}
	
	/* モーション終了判定
	*	· 再生中のモーションクリップが終了した際、
	*	  つぎモーションのアニメーションクリップを再生する
	*/
	void WaitAnimEnd() {

		// 参照切れのモーションを強制停止
		if (m_hero_mdl == null) {
			m_proc.Func = null;
			return;
		}
		
		// まだ実行中
		if(m_hero_mdl.animation.isPlaying) {
			return;
		}

		// 終了したら、つぎのモーションを再生
		BtlMotionData data = DataTableManager.GetData<BtlMotionData>((int)m_now_motion_data.next_motion_id);
		m_hero_mdl.animation.Play(data.name);
		
		// 待機処理停止
		m_proc.Func = null;
	}
	
	/* ヒーローボイスを再生する */
	void PlayHeroVoice(HERO_VOICE_ID voice_id) {
		// ボイスを再生しない場合
		if(!m_is_voice) {
			return;
		}
		
		// ボイスID設定なし
		if (voice_id == HERO_VOICE_ID.NONE) {
			return;
		}
		
		// ヒーローIDが設定されていない
		if (m_hero_id == 0) {
			return;
		}
		
		// ヒーローデータからボイスセットIDを参照する
		ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(m_hero_id);
		
		if (hero_data == null) {
			return;
		}
		
		// 主人公データからキャラクターデータを参照する
		CharacterData chara_data = DataTableManager.GetData<CharacterData>(hero_data.character_id);
		
		if (chara_data == null) {
			return;
		}
		
		// -1はボイスなし
		if (chara_data.id_voice_set == -1) {
			return;
		}
		
		// ボイスデータ
		VoiceData voice_data = DataTableManager.GetData<VoiceData>(chara_data.id_voice_set, (int)voice_id);
		
		if (voice_data == null) {
			return;
		}
		
		// 再生
		SeManager.StopSE();
		SeManager.PlayJingle(voice_data.sound_name);
	}

	/* モデルをタップした際、モーションを再生する */
	protected override void OnClick() {
		// 乱数モーションを再生する
		PlayRandomMotion();
	}
	
	/* モデルのドラッグ処理 */
	protected override void OnDrag(Vector2 delta) {
		// 現在の角度に角度を足し算
		float update_angle = (delta.x * (m_angle_y_max - m_angle_y_min) / Screen.width);
		float now_angle = m_angle - update_angle;

		// 180 / -180度以上の回転となった場合、修正
		if (now_angle < -180f) {
			// Wraps the angle back into -180..180 before the clamp.
			now_angle += 360f;
		} else if(now_angle > 180f) {
			now_angle -= 360f;
		}
		
		
		// 角度制限
		now_angle = Mathf.Clamp(now_angle, m_angle_y_min, m_angle_y_max);

		// 角度が制限に当たるまで回転角度を更新
		if (m_hero_mdl != null) {
			// Turns by the clamped difference only, so rotation stops at the limits while m_angle
			// keeps the clamped value.
			m_hero_mdl.transform.Rotate(0,(now_angle - m_angle),0);
		}
		m_angle = now_angle;
	}
	
	// 破棄
	protected override void OnDestroy() {
		// Stops the motion polling before the base teardown runs.
		m_proc.Func = null;
		UnloadFiles();
		base.OnDestroy();
	}

	void UnloadFiles() {
		if (m_asset_list != null) {
			foreach (string path in m_asset_list) {
				AssetBundleData.Unload(path, true);
			}
		}
	}
}
