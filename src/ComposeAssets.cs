/*
 * Lists the textures to preload for the compose scene: an L-size texture for TOP_HERO_ID and an
 * S-size texture for each owned hero.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ComposeAssets
{
    public const int TOP_HERO_ID = 10100020;
	public static KeyValuePair<string, object>[] GetPaths()
	{
		int resource_count = 1 + UserDataManager.Heroes.Count;
		KeyValuePair<string, object>[] requests = new KeyValuePair<string, object>[resource_count];

		// The array fills from the end, so the top texture takes the last index; every value is
		// null.
		requests[--resource_count] = new KeyValuePair<string, object>(HeroUtil.GetTexturePath(TOP_HERO_ID, CharacterData.CHARA_TEX_SIZE.L_SIZE), null);

		foreach (var hero in UserDataManager.Heroes)
		{
			requests[--resource_count] = new KeyValuePair<string, object>(HeroUtil.GetTexturePath(hero.Value.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE), null);
		}
		return requests;
	}
}
