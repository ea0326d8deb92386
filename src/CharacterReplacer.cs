/*
 * Swaps one drama character id for the character of a chosen hero. The first id passed to Replace
 * that resolves to a non-mob hero in that hero's personal group becomes the source. From then on,
 * only that same id is swapped; every other id passes through unchanged.
 */
using UnityEngine;

public class CharacterReplacer
{
	public int hero_id;
	int replace_from_character_id;
	int replace_to_character_id;
	HeroPersonalData personal_data;
	
	public CharacterReplacer( int hero_id )
	{
		this.hero_id = hero_id;
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[ hero_id ];
		ClHeroData cl_data = DataTableManager.GetData<ClHeroData>( hero_id );
		// The target is read once from the client hero table. The source stays 0 until Replace
		// finds a match.
		replace_to_character_id = cl_data.character_id;
		replace_from_character_id = 0;

		personal_data = BaseDataManager.GetHeroPersonalData( hero.personal_id );
	}

	public int Replace( int chara_id )
	{
		if( replace_from_character_id == 0 )
		{
			int not_mob_id = SingletonBase<DramaDataManager>.Instance.GetHeroIdNotMob( chara_id );
			foreach( SvHeroData h in personal_data.m_heroes )
			{
				if( h.id == not_mob_id )
				{
					replace_from_character_id = chara_id;
					return replace_to_character_id;
				}
			}
		}
		else
		if( replace_from_character_id == chara_id )
		{
			return replace_to_character_id;
		}
		
		return chara_id;
	}

	public bool IsReplaced( int chara_id )
	{
		return chara_id == replace_to_character_id;
	}
}
