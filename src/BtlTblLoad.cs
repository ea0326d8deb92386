/*
 * Lists the battle data tables as file name to row type pairs and hands that list to
 * DataTableLoader through the DataDefine override. Each loader also registers itself as the static
 * Instance. A newer loader replaces and destroys an older one, and a loader clears Instance only
 * when it is the one stored there.
 */
using System.Collections.Generic;
using System;


public class BtlTblLoad : DataTableLoader
{
    /// <summary>
    /// Keys are table file names and values are the row types. The collection initializer calls Add
    /// for each pair, so a repeated file name would throw ArgumentException when the object is
    /// built.
    /// </summary>
    private Dictionary<string, Type> load_tables = new Dictionary<string, Type >
    {
        { "effect_data.txt", typeof(EffectData)},
        { "effect_play_data.txt", typeof(EffectPlayData)},
        { "attack_data.txt", typeof(AttackData)},
        { "attack_hit_data.txt", typeof(AttackHitData)},
        { "attack_fly_data.txt", typeof(AttackFlyData)},
        { "camera_data.txt", typeof(BtlCameraData)},
        { "unit_type_data.txt", typeof(ClUnitTypeData)},
        { "crew_data.txt", typeof(ClCrewData)},
        { "hero_data.txt", typeof(ClHeroData)},
        { "ship_data.txt", typeof(ClShipData)},
        { "ship_cannon_data.txt", typeof(ClShipCannonData)},
		{ "ship_object_data.txt", typeof(ClShipObjectData)},
		{ "ship_object_wepn_data.txt", typeof(ShipObjectWeaponData)},
		{ "ship_object_trap_data.txt", typeof(ShipObjectTrapData)},
		{ "ship_object_res_data.txt", typeof(ShipObjectResourceData)},
		{ "ship_object_ram_data.txt", typeof(ShipObjectRamData)},
		{ "motion_data.txt", typeof(BtlMotionData) },
		{ "status_change_data.txt", typeof( StatusChangeData ) },
		{ "battle_data.txt", typeof ( BattleData ) },
		{ "recover_data.txt", typeof ( RecoverData ) },
		{ "hero_skill_data.txt", typeof ( ClHeroSkillData ) },
		{ "ui_dialog_data.txt", typeof ( UIDialogData ) },
        { "ship_level_data.txt", typeof(ClShipLevelData)},
        { "ship_object_level_data.txt", typeof(ClShipObjectLevelData)},
        { "monster_attack_pattern_data.txt", typeof ( MonsterAttackPatternData )},
        { "ship_cannon_level_data.txt", typeof(ClShipCannonLevelData)},
    };

    public static BtlTblLoad Instance { get; private set; }

    public override Dictionary<string, Type> DataDefine
    {
        get
        {
            return load_tables;
        }
    }

    /// <summary>
    /// The newest loader wins: any earlier Instance component is destroyed before this one takes
    /// its place.
    /// </summary>
    override protected void Awake()
    {
        if (Instance != null)
        {
            Destroy(Instance);
        }

        Instance = this;

        // base.Awake runs after Instance is assigned, so code reached from the base class already
        // sees this loader as Instance.
        base.Awake();
    }

	override protected void OnDestroy()
	{
		// The check stops a replaced loader, destroyed in a newer loader's Awake, from clearing
		// the newer loader's reference.
		if (Instance == this)
		{
			Instance = null;
		}

		base.OnDestroy();
	}
};
