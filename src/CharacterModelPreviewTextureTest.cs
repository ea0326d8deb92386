/*
 * Prepares data for a character preview: it loads base and user data from JSON through TestUtil,
 * yields each frame while the common tables load, then has target create the hero for hero_id.
 */
using System.Collections;
using UnityEngine;

public class CharacterModelPreviewTextureTest : MonoBehaviour
{
	public CharacterModelPreviewTexture target;
	public int hero_id = 10100030;

	// Use this for initialization
	IEnumerator Start()
	{
		BaseData bd = TestUtil.CreateBaseDataFromJSON();
		BaseDataManager.SetBaseData(bd);
		UserData ud = TestUtil.CreateUserDataFromJSON();
		UserDataManager.SetUserData(ud, false);
		DataTableManager.LoadCommonLoad();
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}
		target.CreateHero(hero_id);
	}
}
