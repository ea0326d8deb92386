/*
 * Supplies the shared text file names to DataTextLoader and keeps the loader alive across scene
 * loads.
 */
using UnityEngine;
using System;

public class CommonTextLoad : DataTextLoader {

    private String[] loadData = 
    { 
        "character_name_data.txt", 
        "hero_levelup_shout_data.txt", 
        "crew_skill_name_data.txt", 
        "crew_skill_explanation_data.txt", 
        "quest_achive_cond_data.txt",
        "landmark_text_data.txt",
        "map_title_data.txt",
        "ship_name_data.txt",
        "ship_explanation_data.txt",
        "ship_object_explanation_data.txt",
        "ship_type_text_data.txt",
        "ship_design_drawing_data.txt",
        "unit_commu_serif_data.txt",
        "cl_opening_text_data.txt",
        "chat_data.txt",
        "cl_poster_get_method_text_data.txt"
    };

	/// <summary>
	/// The base loader reads its file names from this property.
	/// </summary>
	public override string[] FileNames {
		get { return loadData; }
	}

    protected override void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
        base.Awake();
    }
}
