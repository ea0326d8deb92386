/*
 * Bundles a battle ship formation record with its index, set name, template id and fighting power.
 * Clone builds an independent copy: a fresh key, and new ship entry and victory condition arrays
 * whose elements are rebuilt through their constructors, while the wrapper's scalar fields carry
 * over. GetResouceShipCount resolves each ship entry to its placement record and tallies gold and
 * food resource ships.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class FormationDataWrapper
{
	public int index;
	public BtlShipFormationData data;
	public string set_name;
	public string template_id;
	public int fighting_power;

	public FormationDataWrapper(int index, BtlShipFormationData data , string set_name,string template_id,int fighting_power){
		this.index = index ;
		this.data = data ;
		this.set_name = set_name;
		this.template_id = template_id;
		this.fighting_power = fighting_power;
	}

	public FormationDataWrapper Clone(){
		
		// A new key is built from the id so the copy does not share the key object.
		IdKey key = new IdKey(data.key.id);
		string code_name = data.code_name;
		float init_x = data.init_x;
		float init_y = data.init_y;
		float init_dir = data.init_dir;
		BtlShipFormationOneData[] ship_formation_one = new BtlShipFormationOneData[data.ship_formation_one.Length];

		for(int i=0; i<ship_formation_one.Length; i++)
		{
			BtlShipFormationOneData item = data.ship_formation_one[i];
			ship_formation_one[i] = new BtlShipFormationOneData(item.file_id, item.placement_id, item.x,item.y);
		}

		BtlVictoryConditionData[] victory_conditions = new BtlVictoryConditionData[data.victory_conditions.Length];
		for(int j=0; j<victory_conditions.Length; j++)
		{
			BtlVictoryConditionData item = data.victory_conditions[j];
			victory_conditions[j] = new BtlVictoryConditionData(item.tgt_type, item.ship_index, item.index);
		}

		BtlShipFormationData dData = new BtlShipFormationData(key,code_name,init_x,init_y,init_dir,ship_formation_one,victory_conditions);

		return new FormationDataWrapper(this.index, dData, this.set_name,this.template_id,this.fighting_power);
	}

	public bool GetResouceShipCount (ref int gold_count,ref int food_count){
		// The ref counters are reset first, so values passed in by the caller are discarded.
		gold_count = 0;
		food_count = 0;
		foreach (BtlShipFormationOneData one in data.ship_formation_one)
		{
			// Entries whose placement lookup returns null are skipped and add to neither count.
			BtlShipPlacementData place = DataTableManager.GetLevelData<BtlShipPlacementData>(one.file_id, one.placement_id);
			if (place != null)
			{
				int ship_id = place.ship_place_one.ship_id;
				BTL_SHIP_TYPE t = ShipUtil.GetShipType(ship_id);
				if (t == BTL_SHIP_TYPE.RESOURCE_GOLD)
					gold_count++;
				if (t == BTL_SHIP_TYPE.RESOURCE_FOOD)
					food_count++;
			}
		}
		// True when any resource ship exists; for example gold 0 and food 2 gives true.
		return gold_count > 0 || food_count > 0;
	}
}
