/*
 * Pools effect instances in per-id ranges of integer slots and gives callers a handle made of a
 * slot index and a serial. Load reads every EffectData row, gives each id a contiguous slot range
 * sized by its battle or simulator count, and loads its prefab. SetEffect picks a free slot or the
 * oldest busy one, instantiates it on first use and starts it with a new serial. The handle
 * methods resolve through GetEffect, which rejects inactive or restarted slots. Exec runs active
 * effects each frame, then destroys the objects whose End callback queued their slot, so the next
 * use of that slot instantiates again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BtlEffectManager : MonoBehaviour
{
    #region Enum

    /// <summary>
    /// Selects which EffectData count, btl_count or sim_count, sizes the pool and the preload list.
    /// </summary>
    public enum EFF_LOAD_TYPE
    {
        BATTLE,
        SIM,    //シミュレーターバトル用
    };

    #endregion

    #region Field

    /// <summary>
    /// Maps an effect id to the first slot of its range; the range length is GetEffectDataCount for
    /// that id.
    /// </summary>
    public Dictionary<int, int> m_ptc_top		= null;		// パーティクルへのトップインデックス.
	/// <summary>
	/// Sum of all range lengths after Load, one past the highest slot index.
	/// </summary>
	public int					m_total_eff_count;			// エフェクト個数.
	public bool	m_load_end = false;

	public EFF_LOAD_TYPE m_load_type = EFF_LOAD_TYPE.BATTLE;  //使用するエフェクトの指定

    /// <summary>
    /// Serial incremented on each successful SetEffect; Load resets it to 0, so the first handle's
    /// serial is 1.
    /// </summary>
    public int	m_effect_uniq;			// エフェクトのユニーク値(個体識別用).

    /// <summary>
    /// Prefab paths for ids whose count under the load type is above zero, built in Awake.
    /// </summary>
    List<string>                     m_asset_list;
    /// <summary>
    /// Live effects keyed by slot index; a slot with no entry has either not been instantiated yet
    /// or was destroyed after End.
    /// </summary>
    public Dictionary<int, BtlEffect> m_effect;
    /// <summary>
    /// Loaded prefab for each effect id; the entry is null when the loaded asset is not a
    /// GameObject.
    /// </summary>
    public Dictionary<int, GameObject> m_ptc_prefab;
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// エフェクトのアセットバンドル名をまとめたものを取得する
    /// </summary>
    void Awake()
    {
        // Uses m_load_type as it stands when Awake runs, so the list follows the battle counts
        // unless the field already holds another value.
        m_asset_list = new List<string>();

        Dictionary<IPrimaryKey, System.Object> dic = DataTableManager.GetDatas<EffectData>();

        foreach (IdKey key in dic.Keys)
        {
            int      effect_id = key.id;
            int      count     = GetEffectDataCount(effect_id);
            if (0 < count)
            {
                EffectData data   = DataTableManager.GetData <EffectData>(effect_id);
                string     path   = BtlDef.PTC_PATH + data.ptc_id + ".prefab";

                m_asset_list.Add(path);
            }
        }

        m_asset_list.TrimExcess();
    }

    #endregion

    #region Public Method

    public List<string> GetAssetBundleLoadTargetPaths()
    {
        return m_asset_list;
    }

    /// <summary>
    /// Static form of the preload list for an explicit load type, independent of any instance's
    /// m_load_type.
    /// </summary>
    public static List<string> GetAssetBundleLoadTargetPaths(EFF_LOAD_TYPE type)
    {
        List<string> list = new List<string>();

        Dictionary<IPrimaryKey, System.Object> dic = DataTableManager.GetDatas<EffectData>();
        foreach (IdKey key in dic.Keys)
        {
            int      effect_id = key.id;
            int      count     = 0;
            EffectData data    = DataTableManager.GetData <EffectData>(effect_id);

            if (type == EFF_LOAD_TYPE.BATTLE)
            {
                count = data.btl_count;
            }
            else
            {
                count = data.sim_count;
            }

            if (0 < count)
            {
                string path   = BtlDef.PTC_PATH + data.ptc_id + ".prefab";
                
                list.Add(path);
            }
        }

        list.TrimExcess();

        return list;
    }

    public void SetLoadType(EFF_LOAD_TYPE load_type)
    {
        // Should be set before Load, because Load and SearchBlankEffect both size ranges from
        // this; changing it afterward makes their counts disagree.
        m_load_type = load_type;
    }

    /// <summary>
    /// エフェクトテーブルの個数
    /// </summary>
    /// <param name="eff_id"></param>
    /// <returns></returns>
	public int GetEffectDataCount(int eff_id)
	{
		// Returns the configured instance count for the id under the current load type; a count of
		// zero gives the id an empty range, so it can never be started.
		int eff_count = 0;
		EffectData data = DataTableManager.GetData<EffectData>(eff_id);
		if (m_load_type == EFF_LOAD_TYPE.BATTLE)
		{
			eff_count += data.btl_count;
		}
		else
		{
			eff_count += data.sim_count;
		}
		return eff_count;
	}

    /// <summary>
    /// 読み込み
    /// </summary>
    public void Load()
    {
        // Must run before Init, Exec or any SetEffect, since these use the collections created
        // here.
        m_ptc_prefab = new Dictionary<int, GameObject>();
        m_ptc_top = new Dictionary<int, int>();

        m_effect = new Dictionary<int, BtlEffect>();
        m_destroy_list = new List<int>();

        m_total_eff_count = 0;

        Dictionary<IPrimaryKey, System.Object> dic = DataTableManager.GetDatas<EffectData>();
        foreach (IdKey key in dic.Keys)
        {
            int eff_idx = key.id;
            // Example: ids with counts 3, 0 and 2, in enumeration order, get tops 0, 3 and 3, and
            // m_total_eff_count ends at 5; slots are only reserved here, and instances are created
            // on demand.
            m_ptc_top[eff_idx] = m_total_eff_count;     // 検索するエフェクトIDから、このエフェクトが始まるインデックスを求められる.

			// データに定義された最大数を加算.
			int eff_count = GetEffectDataCount(eff_idx);
			m_total_eff_count += eff_count;

            EffectData data = DataTableManager.GetData<EffectData>(eff_idx);
            string path   = BtlDef.PTC_PATH + data.ptc_id + ".prefab";

            // Every id's prefab is loaded, including ids with a zero count.
            m_ptc_prefab[eff_idx] = ResourceLoader.Load(path) as GameObject;
        }

        m_load_end = true;
        m_effect_uniq = 0;
        BtlFunc.DEBUG_LOG("Effect Create End");
    }

    /// <summary>
    /// BtlEffect生成
    /// </summary>
    /// <param name="effect_id">エフェクトID</param>
    /// <param name="idx">参照するインデックス</param>
    private void CreateInstance(int effect_id, int idx)
    {
        // エフェクトデータ初回生成.
        GameObject prefab = m_ptc_prefab[effect_id];

        // インスタンス.
        if (prefab != null)
        {
            GameObject effect_object = SceneManager.Instantiate(prefab) as GameObject;
            // The BtlEffect is added to the instantiated object itself, so its gameObject and
            // m_ptc are the same object; m_ptc must be set before Create reads it.
            m_effect[idx] = effect_object.AddComponent(typeof (BtlEffect)) as BtlEffect;
            m_effect[idx].m_ptc = effect_object;
            // Create comes before Init and before the callback assignment, because the Load inside
            // Create clears m_eventDestroy.
            m_effect[idx].Create(idx);
            m_effect[idx].Init();
            m_effect[idx].gameObject.transform.parent = transform;

            // エフェクト終了時のイベント
            m_effect[idx].m_eventDestroy = OnEffectDestroy;
        }
    }

	/// <summary>
	/// パーティクルデータ品切れインデックス検索
	/// </summary>
	/// <param name="eff_id">効果ID.</param>
	/// <returns>検索エフェクトデータインデックス</returns>
	public int SearchBlankEffect(int eff_id)
	{
		// Id 0 is treated as no effect.
		if (eff_id == 0)
		{
			return -1;	// 存在しない.
		}

		int max_counter = -1;
		int max_index = -1;
		// An id missing from m_ptc_top throws KeyNotFoundException here.
		int start_index = m_ptc_top[eff_id];
		for (int i = start_index; i < (start_index + GetEffectDataCount(eff_id)); i++)
		{
			// 未作成
			if (m_effect.ContainsKey(i) == false)
			{
				// The first slot found that is uncreated or inactive is returned, so instances are
				// created lazily in index order.
				return i;
			}

			// 不使用
			if (m_effect[i].m_flag == false)
			{
				return i;
			}

			// 稼働数オーバーなので古いものを検出する.
			if (max_counter < m_effect[i].m_counter)
			{
				max_counter = m_effect[i].m_counter;
				max_index = i;
			}
		}

		// 一番古いものを返す.
		if (max_index != -1)
		{
			return max_index;
		}

		// Reached only when the id's count is zero.
		return -1;	// 見つからない.
	}

    #endregion

    #region Accessor

    /// <summary>
    /// エフェクトの解放
    /// </summary>
    public void Release()
    {
        // Drops the slot map and releases each effect's references without destroying its object;
        // Load must run again before the manager is used.
        m_ptc_top = null;
        
        if (m_effect == null) { return; }

        foreach (BtlEffect effect in m_effect.Values)
        {
            if (effect == null) continue;
            effect.Release();
        }

        m_effect = null;
    }

    /// <summary>
    /// Slot indexes queued by OnEffectDestroy during End, drained at the end of Exec.
    /// </summary>
    public List<int> m_destroy_list; 

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public void Init()
	{
        // Resets the runtime state of every instance without hiding its object.
        foreach (BtlEffect effect in m_effect.Values)
		{
			if (effect == null) { continue; }
			effect.Init();
		}
	}

	/// <summary>
	/// 実行処理.
	/// </summary>
	public void Exec()
	{
        foreach( BtlEffect effect in m_effect.Values )
		{
			if (effect == null) { continue; }
			if (effect.m_flag) { effect.Exec(); }
		}

        // Removal waits until after the loop because End, reached from effect.Exec, queues its
        // slot while m_effect.Values is being enumerated, and changing the dictionary during that
        // enumeration would throw.
        foreach( int key in m_destroy_list )
        {
            // The ContainsKey check skips a slot that was queued twice.
            if( m_effect.ContainsKey(key) )
            {
                BtlEffect effect = m_effect[key];

                m_effect.Remove(key);
                // After removal the slot counts as uncreated, so its next use instantiates the
                // prefab again.
                Destroy( effect.gameObject );
            }
        }

        m_destroy_list.Clear();
	}


	/// <summary>
	/// エフェクト
	/// </summary>
	/// <param name="p_out_idx">効果パーティクル検索インデックス.</param>
	/// <param name="eff_id">効果パーティクルID.</param>
	/// <returns>効果パーティクル.</returns>
	public BtlEffect SetEffect_core(ref int p_out_idx, int eff_id)
	{
		// The search gives -1 when the id has no slots, and in that case null is returned.
		p_out_idx = SearchBlankEffect(eff_id);
		if (p_out_idx != -1)
		{
            // エフェクトのインスタンス生成が行われていなかったら.
			if (m_effect.ContainsKey(p_out_idx) == false)
			{
				// Instantiates only on the first use of a slot or after its instance was
				// destroyed.
				CreateInstance(eff_id, p_out_idx);
			}

			return m_effect[p_out_idx];
		}
		return null;
	}

	// お任せパーティクルセット.
	public void SetEffectOneshot(int _eff_id, Vector3 pos, float rot_y = 0.0f)
	{
		int idx = -1;
		int uniq = -1;
		// The handle is discarded, so afterward only the effect's own finish check or EndEffectAll
		// can end it.
		SetEffect(ref idx, ref uniq, _eff_id, pos, rot_y, false);
	}

	/// <summary>
	/// エフェクト.
	/// </summary>
	/// <param name="out_idx">パーティクル配列番号.</param>
	/// <param name="out_uniq">パーティクルユニック.</param>
	/// <param name="eff_id">パーティクルID.</param>
	/// <param name="pos">位置.</param>
	/// <param name="rot_y">Y軸回転(ラジアン).</param>
	/// <param name="force_loop">ループ状態.</param>
	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, float rot_y, bool force_loop)
	{
		int idx = -1;
		int uniq = -1;
		BtlEffect effect = SetEffect_core(ref idx, eff_id);
		if (effect != null)
		{
			if (effect.m_flag == true)
			{
				// A busy slot being recycled is deactivated with DestroyEffect rather than End, so
				// no callback queues this index for destruction while it is restarted below.
				DestroyEffect(eff_id, idx, effect.m_uniq);
			}
			// rot_y is passed to Quaternion.Euler, which takes degrees.
			Quaternion qua = Quaternion.Euler(0.0f, rot_y, 0.0f);
			effect.Start(pos, qua, force_loop);
			m_effect_uniq++;
			// Each start gets a new serial, so handles from the slot's earlier use stop matching;
			// example: a caller holding slot 5 with serial 12 finds nothing once slot 5 restarts
			// with serial 13.
			effect.m_uniq = m_effect_uniq;
			uniq = effect.m_uniq;
		}
		out_idx = idx;
		out_uniq = uniq;
		// Scale one rebuilds particle size, speed and gravity from the cached originals for this
		// use; after a failed search the index is -1 and nothing happens.
		SetOffsetScale(eff_id, out_idx, out_uniq, Vector3.one);
		return effect;
	}

	// お任せパーティクルセット【クォータニオン版】.
	public void SetEffectOneshot(int _eff_id, Vector3 pos, Quaternion qua)
	{
		int idx = -1;
		int uniq = -1;
		SetEffect(ref idx, ref uniq, _eff_id, pos, qua, false, false, false, false);
	}

	// お任せパーティクルセット【拡大対応版】.
	public void SetEffectOneshotRotScale(int _eff_id, Vector3 pos, float rot_y, float scale)
	{
		int idx = -1;
		int uniq = -1;
		SetEffect(ref idx, ref uniq, _eff_id, pos, rot_y, false);
		Vector3 scale_speed = new Vector3(scale, scale, scale);
		// Overrides the scale-one reset that SetEffect just applied with a uniform scale;
		// particles use only its x value.
		SetOffsetScale(_eff_id, idx, uniq, scale_speed);
	}

	/// <summary>
	/// エフェクト【クォータニオン版】.
	/// </summary>
	/// <param name="out_idx">パーティクル配列番号.</param>
	/// <param name="out_uniq">パーティクルユニック.</param>
	/// <param name="eff_id">パーティクルID.</param>
	/// <param name="pos">位置.</param>
	/// <param name="qua">回転.</param>  
	/// <param name="force_loop">ループ状態.</param>  
	/// <param name="is_play_anim">アニメーションを再生</param>  
	/// <param name="is_anim_reverse">アニメーションを逆再生</param>  
	/// <param name="no_time_stop">アニメーションをタイムストップさせない</param>  
	public BtlEffect SetEffect(ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim = false, bool is_anim_reverse = false, bool no_time_stop = false)
	{
		int idx = -1;
		int uniq = -1;

		BtlEffect effect = SetEffect_core(ref idx, eff_id);
		if (effect != null)
		{
			// 既に使われていたら一旦解放.
			if (effect.m_flag == true)
			{
				DestroyEffect(eff_id, idx, effect.m_uniq);
			}
			effect.m_flag = true;

			effect.Start(pos, qua, force_loop, no_time_stop);
			m_effect_uniq++;
			effect.m_uniq = m_effect_uniq;
			uniq = effect.m_uniq;
		}
		out_idx = idx;
		out_uniq = uniq;
		SetOffsetScale(eff_id, out_idx, out_uniq, Vector3.one);

		if (is_play_anim == true)
		{
			// Uses the new handle, so after a failed SetEffect this does nothing.
			PlayAnimation(eff_id, idx, uniq, is_anim_reverse);
		}

		return effect;
	}

	/// <summary>
	/// エフェクト終了.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="fade">フェードアウト(秒).</param>
	public void EndEffect(int eff_id, int idx, int uniq, float fade = 0.0f)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			// A fade of zero ends the effect now, queuing its slot for destruction at the next
			// Exec; a positive fade keeps it active until its m_life runs out.
			effect.Stop(fade);
		}
	}

	/// <summary>
	/// エフェクト強制終了.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	public void DestroyEffect(int eff_id, int idx, int uniq)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			// Clears only the active flag: the object stays shown and stays in m_effect, no
			// callback fires, and SearchBlankEffect later reuses the instance.
			effect.Destroy();
		}
	}

	/// <summary>
	/// エフェクト終了チェック.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <returns>終了していたらtrue.</returns>
	public bool IsEndEffect(int eff_id, int idx, int uniq)
	{
		bool result = false;
		// Returns true whenever the handle no longer resolves: idx is -1, the slot has no
		// instance, or the instance is inactive or was restarted with a new serial.
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			if ((effect.m_flag == false) || (effect.m_uniq != uniq))
			{
				result = true;
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// オフセットスケール指定.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="scale">スケール.</param>
	public void SetOffsetScale(int eff_id, int idx, int uniq, Vector3 scale)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.SetOffsetScale(scale);
		}
	}

	/// <summary>
	/// 再生スピードの指定.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="spd">再生スピード（２で２倍速）.</param>
	public void SetPlaySpeed(int eff_id, int idx, int uniq, float spd)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.SetPlaySpeed(spd);
		}
	}

	/// <summary>
	/// エフェクト全終了.
	/// </summary>
	public void EndEffectAll()
	{
		foreach (BtlEffect effect in m_effect.Values)
		{
			if (effect == null) { continue; }
			if (effect.m_flag == true)
			{
				// Each Stop(0) ends the effect immediately, so every active slot is queued and
				// destroyed at the next Exec.
				effect.Stop(0.0f);
			}
		}
	}

	/// <summary>
	/// エフェクト取得.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <returns>エフェクト.</returns>
	public BtlEffect GetEffect(int eff_id, int idx, int uniq)
	{
		BtlEffect result = null;
		// The serial check rejects stale handles, and an inactive slot also resolves to null, so
		// the handle methods never act on an inactive effect.
		if ((idx != -1) && (m_effect.ContainsKey(idx)) && (m_effect[idx].m_flag == true) && (m_effect[idx].m_uniq == uniq))
		{
			result = m_effect[idx];
		}
		return result;
	}

	/// <summary>
	/// 位置指定.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="pos">位置.</param>
	public void SetPos(int eff_id, int idx, int uniq, Vector3 pos)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.SetPos(pos);
		}
	}

	/// <summary>
	/// 回転指定.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="qua">回転.</param>
	public void SetRot(int eff_id, int idx, int uniq, Quaternion qua)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.SetRotation(qua);
		}
	}

	/// <summary>
	/// 位置・回転指定.
	/// </summary>
	/// <param name="eff_id">エフェクトID.</param>
	/// <param name="idx">エフェクト配列番号.</param>
	/// <param name="uniq">エフェクトユニック.</param>
	/// <param name="pos">位置.</param>
	/// <param name="qua">回転.</param>
	public void SetPosRot(int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.SetPos(pos);
			effect.SetRotation(qua);
		}
	}

	/// <summary>
	/// 指定エフェクト配下のアニメーションを指定方向で再生する
	/// </summary>
	/// <param name="eff_id">指定エフェクトID</param>
	/// <param name="idx">エフェクト配列番号</param>
	/// <param name="uniq">エフェクトユニック</param>
	/// <param name="is_reverse">逆再生するか</param>
	public void PlayAnimation(int eff_id, int idx, int uniq, bool is_reverse)
	{
		BtlEffect effect = GetEffect(eff_id, idx, uniq);
		if (effect != null)
		{
			effect.PlayAnimation(is_reverse);
		}
	}

    public void OnEffectDestroy(int idx)
    {
        // Registered as each instance's m_eventDestroy in CreateInstance; it only queues the
        // index, and Exec destroys the object later.
        m_destroy_list.Add(idx);
    }

	#endregion
}
