/*
 * Acts as a tap target for one team. Load registers the hero's name and level through the base
 * Load. It then instantiates a model for each soldier the team hands out. The hero model goes at
 * this object's position, and crew models are scattered around it. The box collider is sized from
 * SimDef and BtlDef constants. A tap fills the info UI with each member's ID, level, HP and
 * attack, and then shows the victory UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditChara : EditTapObject
{
    /// <summary>
    /// Crew models are offset by up to ±3 on both x and z.
    /// </summary>
    const float CREW_SPAWN_RANDOM_RANGE = 3f;

    Team m_team;
    BoxCollider m_tap_collider;
    /// <summary>
    /// One dictionary is reused for every CreateInfo call, so each result is valid only until the
    /// next call clears it.
    /// </summary>
    Dictionary<string, string> m_info_dict = new Dictionary<string, string>();

    /// <summary>
    /// With a null team, only the collider and the layer are set up; the base Load is not called.
    /// </summary>
    public void Load(Team team, int ship_index, int index)
    {
        m_team = team;
        if (m_team != null)
        {
            string name = HeroUtil.GetName(m_team.Hero.id);

            Load(name, m_team.Hero.lv, ship_index, index, TAP_OBJ_TYPE.CHARA);

            // アタッチして初期化する
            GameObject chara_script_prefab = Resources.Load ("Prefabs/CharaScript") as GameObject;

            // チームに最後まで読み込んでいるかどうか
            while (!team.IsSpawnEnd)
            {
                // The loop ends only when NextSoldier has moved the team to IsSpawnEnd. Entries
                // with an id of 0 or less are still consumed before being skipped.
                BtlUnitOneData one_data = team.NextSoldier();
                // The position is taken again on every pass, so crew offsets don't add up from one
                // soldier to the next.
                Vector3 chara_pos = transform.position;

                // なししかない
                if (one_data.id <= 0)
                    continue;

                // テストようにはこんなかんじ
                GameObject script = SceneManager.Instantiate(chara_script_prefab) as GameObject;

                // Crew models always use scale 1, and only the hero takes its scale from the
                // table.
                string model_name = string.Empty;
                float model_scale = 1;
                // 座標
                if (one_data.id == team.Hero.id)
                {
                    ClHeroData dt_hero = DataTableManager.GetData<ClHeroData>(one_data.id);

                    model_name = dt_hero.mdl_name;
                    model_scale = dt_hero.scale;
                }
                else
                {
                    chara_pos.x += Random.Range(-CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE);
                    chara_pos.z += Random.Range(-CREW_SPAWN_RANDOM_RANGE, CREW_SPAWN_RANDOM_RANGE);

                    ClCrewData dt_crew = DataTableManager.GetData<ClCrewData>(one_data.id);
                    SvCrewData cmn_crew = BaseDataManager.GetBaseData().crewList[one_data.id];

                    model_name = dt_crew.at_mdl_id;
                    model_scale = 1.0f;
                }

                // For example, a model name of X gives CHARA_MDL_PATH + "X.prefab".
                string model_path = BtlDef.CHARA_MDL_PATH + model_name + ".prefab";

                CModelBase c_model = new CModelBase();
                c_model.Load(model_path, script.transform);

                c_model.m_mdl.transform.localScale = Vector3.one * model_scale;
                // モデルが動く可能性を排除する
                c_model.m_mdl.transform.localPosition = Vector3.zero;

                c_model.SetActive(true);
                script.transform.rotation = Quaternion.identity;

                // The world position is set after parenting, so the parent's transform does not
                // shift it. The local rotation is then reset relative to this object.
                script.transform.parent = transform;
                script.transform.position = chara_pos;

                script.transform.localRotation = Quaternion.identity;
            }
        }

        // The collider is a cube with edge SHIP_OBJECT_ADD_SIZE * CELL_SIZE.
        Vector3 model_size = Vector3.one * (float)SimDef.SHIP_OBJECT_ADD_SIZE * BtlDef.CELL_SIZE;
        AddCollider(model_size);

        gameObject.layer = 18;
    }

    void AddCollider(Vector3 size)
    {
        m_tap_collider = gameObject.AddComponent<BoxCollider>();
        m_tap_collider.size = size;

        Vector3 center = Vector3.zero;
        // Lifting the center by half the height puts the box's bottom at the object's origin. A
        // height of 4 spans y 0 to 4.
        center.y = size.y / 2;
        m_tap_collider.center = center;
    }

    public override void OnTapEvent()
    {
        if (m_team != null)
        {
            EditInfoUI info_ui = EditMain.Instance.EditUI.Info;
            info_ui.BeginInfo();

            // Members are listed in array order, and each gets a header followed by a body.
            for (int i = 0; i < m_team.Member.Length; i++)
            {
                BtlUnitOneData one_data = m_team.Member[i];
                string name;
                // Only the hero gets a looked-up name; every other member shows the same fixed
                // name.
                if (one_data.id == m_team.Hero.id)
                    name = HeroUtil.GetName(one_data.id);
                else
                    name = "ナナシ太郎";

                info_ui.AddInfoHeader(name);
                // The same dictionary instance is passed for every member, and the next CreateInfo
                // call clears and refills it.
                info_ui.AddInfoBody(CreateInfo(one_data));
            }

            info_ui.EndInfo();

            ShowVictoryUI();
        }
    }

    public override void Cancel()
    {
    }

    public override bool IsSetOK()
    {
        // Placing this object always counts as valid.
        return true;
    }

    Dictionary<string, string> CreateInfo(BtlUnitOneData unit)
    {
        m_info_dict.Clear();
        m_info_dict.Add("ID", unit.id.ToString());
        m_info_dict.Add("LV", unit.lv.ToString());
        m_info_dict.Add("HP", unit.hp.ToString());
        m_info_dict.Add("ATK", unit.atk.ToString());

        return m_info_dict;
    }

    protected override VICTORY_CONDITION_TGT_TYPE GetVitoryCondTgtType()
    {
        // Victory conditions for this object target the CHARA type.
        return VICTORY_CONDITION_TGT_TYPE.CHARA;
    }
}
