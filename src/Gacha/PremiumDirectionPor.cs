/*
 * Premium gacha staging for a ten-pull and a single pull, built on a shared base that supplies the
 * material tables and the helper that spawns the shared character models. Callers pass rarity
 * values starting at 1. GetBasicAssetPaths and GetEnvironmentAssetPaths give the asset paths a
 * draw needs, and InstantiateBasicModels then loads the camera and spawns coat and character
 * models under a parent transform. The environment table is indexed by a single rarity, 1 to 6,
 * and each row lists ship, sky and optional effect prefabs.
 */
namespace Gacha
{
	/// <summary>
	/// Ten-pull variant: each spawned model gets its own animation clip based on its slot index.
	/// </summary>
	public class PremiumDirectionMulti : PremiumDirectionBase
	{
		public const string HANYOU_ANIM_CLIP = "gacha_0";
		public const string HANYOU_COAT_ANIM_CLIP = "gacha_coat_0";
		
		private const string CAMERA_NAME = "Assets/Download/Prefabs/Models/Gacha/_gacha_camera_10ren_.prefab";
		
		private const string HANYOU_CHARA_MODEL = "Assets/Download/Prefabs/Models/Gacha/_chara_hanyou_10ren_.prefab";
		private const string HANYOU_CHARA_COAT_MODEL = "Assets/Download/Prefabs/Models/Gacha/_chara_hanyou_coat_10ren_.prefab";
		
		/// <summary>
		/// Row n-1 holds the assets for rarity n, so there are six rows for rarities 1 to 6; rows 5
		/// and 6 use the ten-pull rain effect.
		/// </summary>
		private string[][] m_env_model_name = new string[][]
		{
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_low_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rensflare_group_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rain_group_10ren_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_thunder_group_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rain_group_10ren_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_thunder_group_.prefab",},
		};
		
		/// <summary>
		/// Loads and instantiates the camera prefab, then spawns models for each rarity entry,
		/// parenting everything under parent.
		/// </summary>
		public override void InstantiateBasicModels(int[] rarity, UnityEngine.Transform parent)
		{
			UnityEngine.Object basicObject = ResourceLoader.Load(CAMERA_NAME);
			
			UnityEngine.GameObject basicModel = (UnityEngine.GameObject)SceneManager.Instantiate(basicObject);
			basicModel.transform.parent = parent;
			
			for(int i=0; i<rarity.Length; ++i )
			{
				// Coat models are spawned only for slots 0 to 6, so an eighth or later entry gets
				// no coat.
				if(i < 7)
				{
					// Rarity values start at 1, so rarity 3 selects m_hanyou_coat_mat[2].
					string coat_mat = m_hanyou_coat_mat[rarity[i] - 1];
					// The clip name is built by string concatenation, so slot 4 gives
					// "gacha_coat_04".
					UnityEngine.GameObject hanyouCoat = InstantiateHanyous(coat_mat, HANYOU_CHARA_COAT_MODEL, HANYOU_COAT_ANIM_CLIP + i);
					hanyouCoat.transform.parent = parent;
				}
				
				// Character models are spawned only for slots 0 to 9; with more than ten entries
				// the rest are skipped, and slot 9 plays clip "gacha_09".
				if(i < 10)
				{
					string mat = m_hanyou_mat[rarity[i] - 1];
					UnityEngine.GameObject hanyou = InstantiateHanyous(mat, HANYOU_CHARA_MODEL, HANYOU_ANIM_CLIP + i);
					hanyou.transform.parent = parent;
				}
			}
		}
		
		/// <summary>
		/// Paths are gathered for every rarity entry, even ones InstantiateBasicModels skips.
		/// Repeated rarities add the same material paths again.
		/// </summary>
		public override System.Collections.Generic.List<string> GetBasicAssetPaths(int[] rarity)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			
			names.Add(CAMERA_NAME);
			
			names.Add(HANYOU_CHARA_MODEL);
			names.Add(HANYOU_CHARA_COAT_MODEL);
			
			foreach(int i in rarity)
			{
				names.Add(m_hanyou_mat[i-1]);
				names.Add(m_hanyou_coat_mat[i-1]);
			}
			
			return names;
		}
		
		public override System.Collections.Generic.List<string> GetEnvironmentAssetPaths(int rarity)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			// Rarity outside 1 to 6 indexes past the table and throws IndexOutOfRangeException.
			names.AddRange(m_env_model_name[rarity - 1]);
			return names;
		}
	}

	/// <summary>
	/// Single-pull variant: uses its own camera and model prefabs and one fixed clip name for all
	/// models.
	/// </summary>
	public class PremiumDirectionSingle : PremiumDirectionBase
	{
		private const string HANYOU_CHARA_MODEL = "Assets/Download/Prefabs/Models/Gacha/_chara_hanyou_.prefab";
		private const string HANYOU_CHARA_COAT_MODEL = "Assets/Download/Prefabs/Models/Gacha/_chara_hanyou_coat_.prefab";
		private const string CAMERA_NAME = "Assets/Download/Prefabs/Models/Gacha/_gacha_camera_.prefab";
		
		/// <summary>
		/// Same layout as the ten-pull table, but rows 5 and 6 use the non-ten-pull rain effect.
		/// </summary>
		private string[][] m_env_model_name = new string[][]
		{
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_low_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rensflare_group_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_normal_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rain_group_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_thunder_group_.prefab",},
			new string[]{"Assets/Download/Prefabs/Models/Gacha/_ship_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_sky_rare_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_rain_group_.prefab", "Assets/Download/Prefabs/Models/Gacha/_gacha_effect_thunder_group_.prefab",},
		};
		
		public override void InstantiateBasicModels(int[] rarity, UnityEngine.Transform parent)
		{
			UnityEngine.Object basicObject = ResourceLoader.Load(CAMERA_NAME);
			
			UnityEngine.GameObject basicModel = (UnityEngine.GameObject)SceneManager.Instantiate(basicObject);
			basicModel.transform.parent = parent;
			
			for(int i=0; i<rarity.Length; ++i )
			{
				// The coat limit here is eight slots, against seven in the ten-pull variant.
				if(i < 8)
				{
					string coat_mat = m_hanyou_coat_mat[rarity[i] - 1];
					// Every coat model plays the same clip, whatever its slot.
					UnityEngine.GameObject hanyouCoat = InstantiateHanyous(coat_mat, HANYOU_CHARA_COAT_MODEL, "gacha_hanyou_coat");
					hanyouCoat.transform.parent = parent;
				}
				
				if(i < 10)
				{
					string mat = m_hanyou_mat[rarity[i] - 1];
					UnityEngine.GameObject hanyou = InstantiateHanyous(mat, HANYOU_CHARA_MODEL, "gacha_hanyou_chara");
					hanyou.transform.parent = parent;
				}
			}
		}
		
		public override System.Collections.Generic.List<string> GetBasicAssetPaths(int[] rarity)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			
			names.Add(CAMERA_NAME);
			
			names.Add(HANYOU_CHARA_MODEL);
			names.Add(HANYOU_CHARA_COAT_MODEL);
			
			foreach(int i in rarity)
			{
				names.Add(m_hanyou_mat[i-1]);
				names.Add(m_hanyou_coat_mat[i-1]);
			}
			
			return names;
		}
		
		public override System.Collections.Generic.List<string> GetEnvironmentAssetPaths(int rarity)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			names.AddRange(m_env_model_name[rarity - 1]);
			return names;
		}
	}
}
