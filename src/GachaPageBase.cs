/*
 * Manages one scrollable tab of gacha entries, where each GachaContentBase child groups one or
 * more packs. RegistGachaPack creates these entries from a prefab chosen by gacha type.
 * RebuildGacha reconciles the displayed entries with a fresh pack list after a draw: it drops
 * vanished packs, adds new ones to an existing group or a new entry, copies updated state into
 * packs already shown, and destroys entries left with no packs. AlignGacha has the NGUI table lay
 * out the children on the first call and again after an entry is destroyed, resetting the scroll
 * view in that case.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public abstract class GachaPageBase : MonoBehaviour
{
	// ----------------------------------------------------------
	// abstruct
	
    public abstract GachaTabDef Tab { get; }

    /*
	 * 各ガチャリストのプレハブリスト.
	 */
    static Dictionary<GachaTypeDef, string> s_prefab_def = new Dictionary<GachaTypeDef, string>()
    {
        { GachaTypeDef.Normal , "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_free.prefab" },
        { GachaTypeDef.Premium, "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare.prefab" },
        { GachaTypeDef.Area   , "Assets/Resources/Prefabs/Interfaces/Gacha/gacha_rare.prefab" },
    };

    /**
	 * コンテンツオブジェクトの作成と、初期値の設定.
	 */
    [SerializeField] protected GameObject m_content_root_node;
    /// <summary>
    /// Awake disables the table so that the first AlignGacha call triggers a Reposition. AlignGacha
    /// uses m_table without a null check, so it must be assigned.
    /// </summary>
    [SerializeField] protected UITable m_table;

    /// <summary>
    /// Found among the parents in Awake and may be null; ResetPositionScrollView guards against
    /// that.
    /// </summary>
    protected UIScrollView m_scroll_view;

    private List<GachaContentBase> m_contents = new List<GachaContentBase>();
    /// <summary>
    /// Returns the live list rather than a copy, so callers see entries added or destroyed later.
    /// </summary>
    public List<GachaContentBase> Contents
    {
        get { return m_contents; }
    }

	// ----------------------------------------------------------
	//  public methods

    protected virtual void Awake()
    {
        m_scroll_view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (m_table != null)
        {
            m_table.enabled = false;
        }
    }

    protected virtual void Start()
    {
    }
    
    protected virtual void OnEnable()
    {
        // Aligns first, then scrolls back to the start, so the tab opens at the top each time it
        // becomes active.
        this.AlignGacha();
        ResetPositionScrollView();
    }

    public void ResetPositionScrollView()
    {
        if (m_scroll_view != null)
        {
            m_scroll_view.ResetPosition();
        }
    }

    /**
     * ガチャのリスト再構築(ガチャ実行後に呼ぶ用).
     */
    public void RebuildGacha(SvGachaPack[] packs, GachaExecutor exec)
    {
        
        //①ガチャが実行され終了日が到来してるものがあれば、それを削除し、新規分を作成.
        //
        //  ここはややハードコーディング気味かもしれない.
        //  将来的に、ガチャ終了の処理が複雑になってくるときは、総合的に見て条件分けを書き換える必要があるかも.
        //
        
        Dictionary<int, GachaContentBase> now_gacha = new Dictionary<int, GachaContentBase>();       //既存ガチャを探すためのグループ.(キーは「group_enable_id」)
        Dictionary<int, GachaContentBase> all_gacha = new Dictionary<int, GachaContentBase>();       //既存ガチャを探すためのリスト.(キーはpack.id、他2つのコレクションと違って全てのガチャがここに格納されてるはず)

        
        //重複や、無いものを除外するためのログ.
        List<SvGachaPack> not_exists_gacha_list = new List<SvGachaPack>();      //レスポンス取得リストに無かった、既存ガチャ.
        
        // Walks each entry's packs from the end so that RemoveAt(i) does not skip the next pack.
        // now_gacha keeps the first entry met for each non-zero group_enable_id. all_gacha.Add
        // throws if one pack id sits in two entries, so ids must be unique across the page.
        foreach (GachaContentBase content in m_contents)
        {
            for (int i = content.GachaPack.Count - 1; 0 <= i; i--)
            {
                SvGachaPack pack = content.GachaPack[i];
                
                int group_enable_id = pack.group_enable_id;
                if (group_enable_id != 0)
                {
                    if (!now_gacha.ContainsKey(group_enable_id)) 
                    {
                        now_gacha[group_enable_id] = content;
                    }
                }

                all_gacha.Add(pack.id, content);


                // A pack absent from the new list is taken out of its entry and logged; the entry
                // itself is only destroyed later, once it is known to be empty.
                SvGachaPack f = LinqWrapper.Linq.FirstOrDefault(packs, itm => itm.id == pack.id);
                if (f == null)
                {
                    not_exists_gacha_list.Add(pack);
                    
                    
                    content.GachaPack.RemoveAt(i);
                }
            }
        }

        List<SvGachaPack> new_gacha = new List<SvGachaPack>();
        foreach (SvGachaPack pack in packs)
        {
            // A pack that is not already shown is new, whatever its group_enable_id.
            if (!all_gacha.ContainsKey(pack.id))
            {
                //新規パック.
                new_gacha.Add(pack);

                // group_enable_id 0 is never a key of now_gacha, so ungrouped new packs always go
                // through RegistGachaPack. A grouped pack joins the entry that already shows its
                // group.
                if (!now_gacha.ContainsKey(pack.group_enable_id))
                {
                    RegistGachaPack(pack, exec);
                }
                else
                {
                    GachaContentBase content = now_gacha[pack.group_enable_id];
                    content.GachaPack.Add(pack);
                }
            }
            else
            {
                //既存のパックは所持数の変更する.
                GachaContentBase content = all_gacha[pack.id];
                // Updates the held pack object in place, field by field, instead of replacing it,
                // so any reference the entry keeps to it sees the new state.
                for (int i = 0; i < content.GachaPack.Count; i++)
                {
                    SvGachaPack join = content.GachaPack[i];
                    if (content.GachaPack[i].id == pack.id)
                    {
                        join.state_1 = pack.state_1;
                        join.state_2 = pack.state_2;
                        join.message = pack.message;
                        join.term_message = pack.term_message;

                        join.disp_status = pack.disp_status;
                    }
                }
            }
        }

        //入替を考慮し、重複する最大プライオリティIDを除外する.
        bool is_reset = false;  //ガチャが減った場合はリセット入れる.
        // A vanished pack counts as removed unless a new pack with the same non-zero group
        // arrived, which makes it a swap. Example: an entry holds pack 101 in group 5, and the
        // response has 102 in group 5 but not 101. Pack 101 leaves the entry and 102 is appended
        // to it via now_gacha. Pack 101 is then excluded here, so the entry survives without a
        // reset.
        var are_removes = LinqWrapper.Linq.Where(not_exists_gacha_list, rg => rg.group_enable_id == 0 || LinqWrapper.Linq.FirstOrDefault(new_gacha, ng => ng.group_enable_id == rg.group_enable_id) == null);
        foreach (SvGachaPack pack in are_removes)
        {
            // Grouped packs map back through now_gacha and ungrouped ones through all_gacha. Only
            // an entry whose pack list is now empty is detached and destroyed, and that triggers a
            // re-layout and scroll reset.
            GachaContentBase content = pack.group_enable_id != 0 ? now_gacha[pack.group_enable_id] : all_gacha[pack.id];
            if (content.GachaPack.Count == 0)
            {
                // Detaching before Destroy removes the object from the table's children at once,
                // because Destroy only takes effect later in the frame.
                content.gameObject.transform.parent = null;
                m_contents.Remove(content);
                
                Destroy(content.gameObject);
                is_reset = true;
            }
        }
        
        // Every remaining entry reapplies its packs, including those that only had state copied
        // above.
        foreach (GachaContentBase content in m_contents)
        {
            content.ApplyGachaPack();
            content.UpdateContent();
        }

        AlignGacha( is_reset );
    }
    
    /** ガチャリスト１件分登録する. */
    public void RegistGachaPack(SvGachaPack pack, GachaExecutor exec)
    {

        //すでに同一のIDが存在する場合は流用して、無ければ新規が作成される.
        GachaContentBase content = null;
        foreach (GachaContentBase content_temp in m_contents)
        {
            // An entry is reused when it already holds a pack whose id equals this pack's
            // group_gacha_id; otherwise a new one is built.
            bool is_exists = content_temp.GachaPack.Exists(i => i.id == pack.group_gacha_id);

            if (is_exists)
            {
                content = content_temp;
                break;
            }
        }

        if (content == null)
        {
            //ガチャのコンテンツ作成.
            GachaTypeDef def = (GachaTypeDef)pack.gacha_type;
            // Gacha types without their own prefab fall back to the Premium prefab; Area maps to
            // that same prefab anyway.
            string prefab_path = s_prefab_def[GachaTypeDef.Premium];
            if (s_prefab_def.ContainsKey(def))
            {
                prefab_path = s_prefab_def[def];
            }

            Object prefab = ResourceLoader.Load(prefab_path);
            GameObject new_content = (GameObject)Instantiate(prefab);
            new_content.transform.parent = m_content_root_node.transform;
            new_content.transform.localScale = Vector3.one;
            new_content.transform.localPosition = Vector3.zero;
            // Prefixes the priority to the object name, so priority 3 gives "3.gacha_rare(Clone)".
            new_content.name = pack.priority + "." + new_content.name;
            
            //タブ作成.
            content = new_content.GetComponent<GachaContentBase>();
            // Setup runs before the entry joins m_contents, and the pack is appended only after
            // that, so a new entry starts with this single pack.
            content.Setup( this, exec );
            m_contents.Add(content);
        }

        //ガチャの上書き登録.
        content.GachaPack.Add(pack);
    }

	/**
	 * まずはオブジェクトの再配置.
	 * NGUIのTableで配置を終えた後に、ScrollViewを最上位にスクロールさせる.
	 */
    private void AlignGacha(bool reset_scrollview = false)
    {
        // Reposition runs while the table is still disabled, which after Awake means the first
        // call, or when an entry was destroyed. Later calls only keep the table enabled.
        if (!m_table.enabled || reset_scrollview)
        {
            m_table.Reposition();
        }

        m_table.enabled = true;

        if (reset_scrollview)
        {
            m_scroll_view.ResetPosition();
        }
        
    }
    
}
