/*
 * Spawns a named ocean model at the world origin and, for a fort battle, freezes its water
 * animation. Create loads the prefab, instantiates it and adds an Ocean component, and the caller
 * then runs Init on that component. When Init gets true, it zeroes the "_Scroll" vector on every
 * child material and deactivates each child whose name contains one of the listed keywords.
 */
using UnityEngine;


public class Ocean : MonoBehaviour
{
	/// <summary>
	/// The model name is put into the {0} slot, so "sea01" loads ".../Other/sea01.prefab".
	/// </summary>
	const		string				ASSET_PATH = "Assets/Download/Prefabs/Models/Other/{0}.prefab";
    /// <summary>
    /// Substrings matched against child object names in HideOceanScrollObject.
    /// </summary>
    static readonly string[]        s_scroll_objs = new string[]{"smoke", "fire", "ice"};


    //------------------------------------------------------------------------.
	/// <summary>
	/// インスタンス化.
	/// </summary>
	static public Ocean Create( string mdl_name )
	{
		// An empty or null name returns null before any asset load is tried.
		if ( string.IsNullOrEmpty( mdl_name ) ){ return null; }
        
        Ocean   ocean = null;

        GameObject  prefab      = ResourceLoader.Load( string.Format( ASSET_PATH, mdl_name ) ) as GameObject;
        GameObject  instantiate = SceneManager.Instantiate( prefab ) as GameObject;
        // A failed load or instantiate leaves ocean null, so Create returns null and the caller
        // has to check it.
        if (instantiate) {
            instantiate.transform.position  = Vector3.zero;
            
            ocean = instantiate.AddComponent<Ocean>();
        }
        return ocean;
    }


    //------------------------------------------------------------------------.
	/// <summary>
	/// 初期化.
	/// </summary>
    public void Init (bool is_fort_battle)
    {
        if (is_fort_battle) {
            // 防衛戦の場合は海の動きをストップさせる
            StopOceanScroll();
            HideOceanScrollObject();
        }
    }


    //------------------------------------------------------------------------.
	/// <summary>
	/// 海のスクロールを止める
	/// </summary>
    void StopOceanScroll ()
    {
        // Renderer.materials gives per-renderer material instances, so zeroing "_Scroll" here only
        // changes this ocean's copies and not the shared asset.
        MeshRenderer[]  mesh_renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var mesh_renderer in mesh_renderers) {
            foreach (var material in mesh_renderer.materials) {
                material.SetVector("_Scroll", Vector4.zero);
            }
        }
    }


    //------------------------------------------------------------------------.
	/// <summary>
	/// スクロールする大陸のようなオブジェクトを非表示にする
	/// </summary>
    void HideOceanScrollObject ()
    {
        // The results include the root transform, so the root can be hidden too if its own name
        // matches.
        var transforms = GetComponentsInChildren<Transform>();
        foreach (var trans in transforms) {
            foreach (var scroll_obj in s_scroll_objs) {
                // The match is a case-sensitive substring test, so "fire_big" matches "fire" but
                // "Fire" does not.
                if (trans.name.IndexOf(scroll_obj) > -1) {
                    trans.gameObject.SetActive(false);
                }
            }
        }
    }
}
