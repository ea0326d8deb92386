/*
 * Defines the data wrappers that link compose-screen icons to their callbacks, and the static
 * formulas for training experience, slot gain and cost. Each wrapper holds a hero or item record,
 * its click and long-push callbacks, and the situation that marks it as unselectable. The three
 * public helpers take the base hero and the chosen materials. They read rarity rows and define
 * constants through BaseDataManager. Only items in categories 100 and 300 count as training
 * materials for experience and cost.
 */
using System;
using UnityEngine;

namespace Compose
{
	#region	// ComposeIcon
	/// <summary>
	/// ComposeHeroList finds the wrapper behind a tapped icon and invokes these callbacks with it;
	/// a null callback means the tap is ignored.
	/// </summary>
	public class ComposeIconBase
	{
		public Action<ComposeIconBase> eventClicked;
		public Action<ComposeIconBase> eventLongPush;
	}

	public class ComposeHeroIcon : ComposeIconBase
	{
		/// <summary>
		/// Applied to the bound icon through Extend_UnableSelect whenever the list refreshes or
		/// scrolls the entry into view.
		/// </summary>
		public HeroIconExtend_UnableSelect.Situation situation;

		public SvUserHeroData UserData;

		/// <summary>
		/// Copied onto the icon on refresh; in Material mode, a Single marker with SelectedNum 1
		/// identifies the base hero.
		/// </summary>
		public HeroIcon.Marker SelectMode;

		public int SelectedNum;

		/// <summary>
		/// The pooled icon currently showing this entry; null while the entry is scrolled out of
		/// view.
		/// </summary>
		public HeroIcon icon;
	}

	public class ComposeItemIcon : ComposeIconBase
	{
		public ItemIconExtend_UnableSelect.Situation situation;

		public SvItemData SvData;

		public ItemIcon icon;
	}

	#endregion

	public static class ComposeUtil
	{
		/// <summary>
		/// Either array may be null and is then skipped. Example: heroes worth 150 and 200 plus one
		/// category-100 item with effect_val 500 give 850.
		/// </summary>
		public static int GetTrainingTotalExp(SvUserHeroData[] mat_heros = null, SvItemTrainingData[] mat_items = null)
		{
			int total_exp = 0;
			if (mat_heros != null)
				foreach (var material in mat_heros)
				{
					total_exp += GetExp(material);
				}
			if (mat_items != null)
				foreach (var material in mat_items)
				{
					if (material.item_category != 100 && material.item_category != 300)
						continue;

					var total = material.effect_val;
					total_exp += total;
				}

			return (int)Mathf.Floor(total_exp);
		}

		private static int GetExp(SvUserHeroData material)
		{
			// The rarity row is looked up by the material's own rarity and supplies the multiplier
			// applied last.
			SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[material.rarity];

			int basic = (int)BaseDataManager.GetDefineData(DefineDataType.MATERIAL_BASIC_EXP);
			float total = BaseDataManager.GetDefineData(DefineDataType.MATERIAL_TOTALEXP_COEFFICIENT);
			// Example: basic 100, exp 200, coefficient 0.5 and material_coefficient 1.5 give (100
			// + 100) × 1.5 = 300. The int cast truncates any fraction.
			return (int)((basic + material.exp * total) * rarity_data.material_coefficient);
		}

		/// <summary>
		/// Both arrays are iterated without null checks. Each material hero sharing the base's
		/// personal_id adds one slot, and each category-300 item adds one.
		/// </summary>
		public static int GetTrainingCrewAdd(SvUserHeroData base_hero, SvUserHeroData[] mat_heroes, SvItemTrainingData[] mat_items)
		{
			int add = 0;
			SvHeroData base_svhero = BaseDataManager.GetBaseData().heroList[base_hero.hero_id];
			int id = base_svhero.personal_id;
			foreach (var mat_hero in mat_heroes)
			{
				if (id == BaseDataManager.GetBaseData().heroList[mat_hero.hero_id].personal_id)
				{
					add++;
				}
			}

			foreach (var mat_item in mat_items)
			{
				if (mat_item.item_category == 300)
				{
					add++;
				}
			}
			// 現在の進化状態(0ベース)
			int rarity = base_hero.rarity - base_hero.evolve_count;
			var crnt_rarity = BaseDataManager.GetBaseData().heroRarityList[rarity];
			// Clamps the gain to the cap. Example: slot_num 3, max_slot_num 5 and add 4 give 2.
			if (base_hero.slot_num + add > crnt_rarity.max_slot_num)
			{
				add = crnt_rarity.max_slot_num - base_hero.slot_num;
			}

			return add;
		}

		/// <summary>
		/// Returns 0 during the SIM_Training tutorial or when there is no base hero. mat_heroes is
		/// iterated without a null check.
		/// </summary>
		public static int GetTrainingTotalCost(SvUserHeroData base_hero, SvUserHeroData[] mat_heroes, SvItemTrainingData[] mat_items = null)
		{
			if(TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.SIM_Training))
			{
				return 0;
			}
			if (base_hero == null)
				return 0;
			int material_cost = 0;
			foreach (var material_hero in mat_heroes)
			{
				material_cost += GetMaterialCost(material_hero.level);
			}

			if (mat_items != null)
				foreach (var material_item in mat_items)
				{
					if (material_item.item_category != 100 && material_item.item_category != 300)
						continue;
					// Each qualifying item is costed like a level-1 material hero.
					material_cost += GetMaterialCost(1);
				}

			// The base level is read from the stored user record by user_hero_id, not from the
			// passed object.
			float base_hero_lv = UserDataManager.Heroes[base_hero.user_hero_id].level;
			float basic_cost_coefficient = BaseDataManager.GetDefineData(DefineDataType.BASIC_COST_COEFFICIENT);
			// Rounds down to a multiple of 10. Example: material costs 150 + 200 = 350, base level
			// 9 and coefficient 0.1 give 350 × 1.9 = 665, then 66 × 10 = 660.
			float total_cost = (int)Mathf.Floor(material_cost * (1 + ((float)base_hero_lv * basic_cost_coefficient)) / 10) * 10;
			return (int)total_cost;
		}

		private static int GetMaterialCost(int level)
		{
			// The constant is rounded up before the level term is added.
			float basic = Mathf.Ceil(BaseDataManager.GetDefineData(DefineDataType.MATERIAL_BASIC_COST_CONSTANT));
			float val = BaseDataManager.GetDefineData(DefineDataType.MATERIAL_COST_COEFFICIENT);
			return (int)((basic) + (val * level));
		}
	}
}
