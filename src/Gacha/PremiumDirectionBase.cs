/*
 * Serves as the abstract base for gacha direction players. Subclasses supply the per-rarity asset
 * path lists and instantiate the basic models. The base holds the rarity-indexed environment
 * effect prefab table and two six-entry material path tables. InstantiateHanyous spawns one model
 * with a given material and starting animation clip for subclasses to use. The static pair
 * ConvertToWeightedRarity and GetRandomRarityByWeight turns each drawn hero's rarity into a random
 * rarity no higher than it; rarities below 4 pass through unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gacha
{
	/**
	 * 各ガチャ演出プレイヤークラスの基底。
	 * プレミアムガチャとフリーガチャの共通機能を持っている
	 */
	public abstract class PremiumDirectionBase
	{
	    public const int HERO_MAX = 10;
	    public const int COAT_MAX = 8;

        private const string GACHA_MAT_PATH
            = "Assets/Download/Models/Gacha/Materials/"
            ;

        public const string RAINY = "_gacha_effect_rain_group_";
       
        public abstract List<string> GetBasicAssetPaths(int [] rarity);

        public abstract List<string> GetEnvironmentAssetPaths(int rarity);

        public abstract void InstantiateBasicModels(int[] rarity, Transform parent);
		
        /** 環境素材のパスを取得.*/
        public string [] GetRarityEffectAssetPaths(int rarity)
        {
            // rarity is 1-based, so rarity 1 reads row 0 and rarity 6 reads row 5; values outside
            // 1 to 6 fall outside the table. Rows 5 and 6 return two prefab paths, the others
            // return one.
            return m_rarity_model_name[ rarity - 1 ];
        }

        public const string GACHA_PATH
            = "Assets/Download/Prefabs/Models/Gacha/"
            ;

        /// <summary>
        /// Rows are indexed by rarity minus one and may hold several paths. GACHA_PATH is a const,
        /// so using it here ahead of its declaration is valid.
        /// </summary>
        private string[][] m_rarity_model_name = new string[][] {
            new string[]{ GACHA_PATH + "_gacha_effect_environment_D_group_.prefab" }, //R
            new string[]{ GACHA_PATH + "_gacha_effect_environment_D_group_.prefab" }, //SR
            new string[]{ GACHA_PATH + "_gacha_effect_environment_D_group_.prefab" }, //SSR
            new string[]{ GACHA_PATH + "_gacha_effect_environment_B_group_.prefab" }, //UR
            new string[]{ GACHA_PATH + "_gacha_effect_environment_A_group_.prefab", GACHA_PATH + "_gacha_effect_environment_C_group_.prefab" }, //SSSR
            new string[]{ GACHA_PATH + "_gacha_effect_environment_A_group_.prefab", GACHA_PATH + "_gacha_effect_environment_C_group_.prefab" }, //UR(UP)
        };
        
        /// <summary>
        /// Both material tables have six entries, the same count as the rarity rows above.
        /// </summary>
        protected string[] m_hanyou_mat = new string[]{
            GACHA_MAT_PATH + "_gacha_hanyou_chara_00_.mat", //Rは存在しないので、0番に_SSR用を適用させておく.
            GACHA_MAT_PATH + "_gacha_hanyou_chara_00_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_01_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_02_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_03_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_03_.mat",
        };
        protected string[] m_hanyou_coat_mat = new string[] {
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_00_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_00_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_01_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_02_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_03_.mat",
            GACHA_MAT_PATH + "_gacha_hanyou_chara_coat_03_.mat",
        };

        // LSTMのみで武装は動かない。
        protected GameObject InstantiateHanyous(string mat_name, string model_name, string clip_name)
        {
            // The material goes onto the first SkinnedMeshRenderer found among the clone's
            // children. The model prefab must therefore contain one and must carry an Animation
            // that has clip_name. The returned clone is a new object the caller is responsible
            // for.
            Material mat = ResourceLoader.Load(mat_name) as Material;
            Object o = ResourceLoader.Load(model_name);
            GameObject clone_lstm = SceneManager.Instantiate(o) as GameObject;

            SkinnedMeshRenderer smr = clone_lstm.GetComponentInChildren<SkinnedMeshRenderer>();
            smr.material = mat;
            
            AnimationClip clip = clone_lstm.animation.GetClip( clip_name );
            clone_lstm.animation.clip = clip; //初回だけは手動でやらないと、animationがおかしくなる

            return clone_lstm;
        }
        
        // レアリティの重み
        static int[] weighting = { 0, 0, 10, 10, 20, 40 };
        /** ヒーローの配列からランダム配分されたレアリティを返す */
        public static int[] ConvertToWeightedRarity(SvUserHeroData[] heroes) {
            // Produces one weighted rarity per hero, in the same order as heroes; an empty array
            // gives an empty result.
            int[] rarity = new int[heroes.Length];
            for (int i = 0; i < rarity.Length; ++i) {
                rarity[i] = GetRandomRarityByWeight(heroes[i].rarity);
            }
            return rarity;
        }
        /** 重みつきのレアリティ決定 */
        public static int GetRandomRarityByWeight(int rarity) {
            // Only rarity 4 and above is re-rolled. total sums the first rarity weights and weight
            // falls in [0, total), so the cumulative walk stops at a slot no higher than the
            // input. Rarity 4 gives total 20: weight 0-9 yields 3 and 10-19 yields 4. Rarity 6
            // gives total 80, with 3, 4, 5 and 6 taking 10, 10, 20 and 40 of the draws. The first
            // two weights are 0, so 1 and 2 are never chosen.
            if (4 <= rarity) {
                int total = 0;
                for (int i = 0; i < rarity; ++i) {
                    total += weighting[i];
                }
                int weight = UnityEngine.Random.Range(0, total);
                int sum = 0;
                for (int i = 0; i < weighting.Length; ++i) {
                    sum += weighting[i];
                    if (weight < sum) {
                        rarity = i + 1;
                        break;
                    }
                }
            }
            return rarity;
        }
	}
}
