/*
 * Map behaviour for series 1. It enables an area's first hub, requests the map tutorial and adds
 * hub quests that have dialogue but no user record. When the current hub produces resources it
 * plays a gold and food collection effect, then shows a dialog whose callback returns control to
 * MapMain's DrawCourseEnd step.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapNormal : MapBase
{
	//通常マップは1番
	protected override int m_map_series { get { return 1; } }

	ParticleManager[] m_resource_effect;

	protected override void FirstHubEnable(int area)
	{
		GetArea(area).GetHub(0).Enable();
	}

	public override void CheckIngameTutorial()
	{
		if(!GameWork.s_map_start_data.m_is_open_quest)
		{
			TutorialManager.RequestIngameTutorial_MAP();
		}
	}

	protected override void GetUserQuestAdditve( int area_id, int hub_id, List<SvQuestAllData> quests )
	{
		// Placeholder user quests carry only the quest id and are added ahead of the base
		// implementation's entries.
		foreach( SvQuestData d in QuestUtil.GetBaseQuestsByAreaAndHub( area_id, hub_id ) )
		{
			if( !string.IsNullOrEmpty( d.serif_text ) )
			{
				if( QuestUtil.GetUserQuestByID( d.id ) == null )
				{
					SvQuestAllData qd = new SvQuestAllData();
					qd.quest_id = d.id;
					quests.Add( qd );
				}
			}
		}
		base.GetUserQuestAdditve( area_id, hub_id, quests );
	}

	public override bool GetHubProductResourse()
	{
		int gold = GetHubProductGold(m_current_area_index,m_current_hub_index);
		int food = GetHubProductFood(m_current_area_index,m_current_hub_index);

		if( food != 0 || gold != 0 )
		{
			ResourceEffect( gold, food );
			return true;
		}
		return false;
	}

	public void ResouceProductDialog( int gold, int food)
	{
		string tex = string.Empty;
		string title_text = string.Empty;
		// After the resource tutorial, the text lists the amounts with icons: gold 300 and food 0
		// puts only the gold icon and 300 between the before and after strings. Before that
		// tutorial, the first-time texts are used.
		if(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.MAP_EarnResource))
		{
			tex = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_BEFORE") + "\n";
			if(gold != 0) {	tex = tex + "<icon=font_gold_icon_20>" + gold; }
			if(food != 0) { tex = tex + "<icon=font_food_icon_20>" + food; }
			tex += Localization.Get("MAP_HUB_PRODUCT_RESOURCE_AFTER");
			title_text = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_TITLE");
		}
		else
		{
			tex = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_FIRST");
			title_text = Localization.Get("MAP_HUB_PRODUCT_RESOURCE_FIRST_TITLE");
		}

		var dialog_data = new UIDialogData( title_text, tex, DialogBase.Type.NoCancel, Localization.Get( "DIALOG_BUTTON_OK" ), Localization.Get( "DIALOG_BUTTON_OK" ) );
		DialogMessage.Open(dialog_data, null, ( WindowResponse.Reply rep ) =>
		                   {
						m_map_main.SetDrawCourseEnd();
						TutorialManager.RequestTutorial_Ingame( TutorialIngameDef.MAP_EarnResource );
						return;
			                   },false);
	}


	private int GetHubProductGold(int area_index,int hub_index)
	{
		MapHub hub = m_area[area_index].GetHub(hub_index);
		return hub.GetProductGold();
	}
	private int GetHubProductFood(int area_index,int hub_index)
	{
		MapHub hub = m_area[area_index].GetHub(hub_index);
		return hub.GetProductFood();
	}

	private void ResourceEffect(int gold, int food)
	{
		// Without a loaded coin effect the dialog opens at once.
		if( m_resource_effect[0] == null )
		{
			ResouceProductDialog( gold, food );
			return;
		}

		MapHub hub = m_area[m_current_area_index].GetHub(m_current_hub_index);

		// Indices 0 and 1 are the coin and food effects created in LoadEffect; both are attached
		// to the hub's 3D object at its origin.
		for( int i=0; i<2; i++ )
		{
			Transform t = m_resource_effect[i].transform;
			t.parent = hub.m_gameobject_3d.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		// Duration grows by 1 per 1000 of the amount: gold 1500 gives 2.0 and gold 0 gives 0.5.
		// Only the coin effect's finish opens the dialog.
		float time = 0.5f + gold/1000.0f;
		m_resource_effect[0].StartWithDuraration( time, () => { ResouceProductDialog( gold, food );});
		time = 0.5f + food/1000.0f;
		m_resource_effect[1].StartWithDuraration( time );

		SeManager.PlaySE( "SIM_01" );
		SeManager.PlaySE( "SIM_02" );
	}
	public override void LoadEffect()
	{
		m_resource_effect = new ParticleManager[2];
		GameObject obj;
		obj = ResourceLoader.Load( "Assets/Download/Prefabs/Effects/eff_collect_coin_map.prefab" ) as GameObject;
		m_resource_effect[0] = ( ( GameObject )SceneManager.Instantiate( obj ) ).GetComponent<ParticleManager>();

		obj = ResourceLoader.Load( "Assets/Download/Prefabs/Effects/eff_collect_food_map.prefab" ) as GameObject;
		m_resource_effect[1] = ( ( GameObject )SceneManager.Instantiate( obj ) ).GetComponent<ParticleManager>();
	}
}
