/*
 * Lists the shared data table files and the record type each one is parsed into; the
 * DataTableLoader base loads them from its data folder and registers the results with
 * DataTableManager. The loader survives scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommonTblLoad : DataTableLoader {
	
    /// <summary>
    /// Each key is appended to DATA_PATH; each value is both the record type created per row and
    /// the key of the stored table, so a type may appear only once.
    /// </summary>
    private Dictionary<string, Type> datas = new Dictionary<string, Type>()
    {
        { "ui_dialog_data.txt", typeof(UIDialogData) },
        { "character_data.txt", typeof(CharacterData) },
        { "voice_data.txt", typeof(VoiceData)},
        { "crew_accessory_data.txt", typeof(CrewAccessoryData) },
        { "crew_visual_data.txt", typeof(CrewVisualData) },
        { "unit_data.txt", typeof(BtlUnitData) },
        { "placement_data.txt", typeof(BtlShipPlacementData) },
        { "placement_ex_data.txt", typeof(BtlShipPlacementExData) },
        { "formation_data.txt", typeof(BtlShipFormationData) }, 
        { "map_series_data.txt", typeof(MapSeries) }, 
        { "landmark_data.txt", typeof(ClLandmarkData) },
        { "landmark_level_data.txt", typeof(ClLandmarkLevelData) },
        { "item_data.txt", typeof(ClItemData) },
        { "help_explain.txt", typeof(HelpExplainTex) },
        { "map_area_data.txt", typeof(MapArea) },
        { "ship_object_info_data.txt", typeof(ShipObjectInfoData) },
        { "tutorial_unlock_condition.txt", typeof(TutorialUnlockCondition) },
		{ "color_type_data.txt", typeof(ColorTypeData) },
    };

    public override Dictionary<string, Type> DataDefine
    {
        get { return datas; }
    }
	
	protected override void Awake()
    {
        // Marks the loader to persist before base.Awake registers it with DataTableManager.
        UnityEngine.Object.DontDestroyOnLoad(this);
        base.Awake();
    }
}
