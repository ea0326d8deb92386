/*
 * Loads one character material for a hero or crew member and applies it to the skinned meshes
 * under a model node. The static GetMaterialPathAll helpers build candidate material paths from
 * model data. Load picks one of those paths and keeps the loaded material in m_mat, so Load must
 * run before SetMaterial changes anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaMaterialSwitcher : MonoBehaviour
{
  public enum CHARA_MATERIAL_TYPE
  {
    NORMAL, // 通常
    AWAKEN, // 覚醒
  };
  
  public static readonly string MATERIAL_PATH = "Assets/Download/Models/Chara/Hero/Materials/";
  /// <summary>
  /// Suffix for each material type, indexed by the CHARA_MATERIAL_TYPE value, so the enum and this
  /// array must stay in the same order.
  /// </summary>
  public static readonly string[] MATERIAL_NUM = {
    "01_", // 通常
    "02_", // 覚醒
  };
  
  private Material m_mat;
  
  public void Load(ClHeroData hero_data, bool awaken)
  {
    List<string> path = GetMaterialPathAll(hero_data);
    // Index AWAKEN is read only when the hero has an awaken model, because only then does the path
    // list hold a second entry.
    if(!awaken || !hero_data.awaken_mdl_flag)
    {
      // 0オリジン
      m_mat = ResourceLoader.Load(path[0]) as Material;
    }
    else
    {
      m_mat = ResourceLoader.Load(path[(int)CHARA_MATERIAL_TYPE.AWAKEN]) as Material;
    }
  }

  public void Load(ClCrewData crew_data)
  {
    List<string> path = GetMaterialPathAll(crew_data);
    // 0オリジン
    m_mat = ResourceLoader.Load(path[0]) as Material;
  }

  public void SetMaterial(Transform node)
  {
    if(node != null)
    {
      // Passing true also collects inactive children; a null m_mat leaves every mesh unchanged.
      SkinnedMeshRenderer[] meshes = node.GetComponentsInChildren<SkinnedMeshRenderer>(true);
      foreach(SkinnedMeshRenderer mesh in meshes)
      {
        if(mesh != null && m_mat != null)
        {
          mesh.material = m_mat;
        }
      }
    }
  }
  
  /*========================================================================================*/
  // ヒーローデータからマテリアルのパスを求める
  public static List<string> GetMaterialPathAll(ClHeroData hero_data)
  {
    List<string> path = new List<string>();
    string head = MATERIAL_PATH;
    string mdl_name = hero_data.mdl_name;
    for(int i = 0; i < MATERIAL_NUM.Length; i ++)
    {
      // Non-normal suffixes are added only when awaken_mdl_flag is set: mdl_name "A" gives
      // MATERIAL_PATH + "A01_.mat", plus "A02_.mat" when flagged.
      if(i == (int) CHARA_MATERIAL_TYPE.NORMAL || hero_data.awaken_mdl_flag == true)
      {
        string p = head + mdl_name + MATERIAL_NUM[i] + ".mat";
        path.Add(p);
      }
    }
    return path;
  }

  /*========================================================================================*/
  // クルーデータからマテリアルのパスを求める
  public static List<string> GetMaterialPathAll(ClCrewData crew_data)
  {
    List<string> path = new List<string>();
    string head = MATERIAL_PATH;
    string at_mdl_id = crew_data.at_mdl_id;
    string p = head + at_mdl_id + MATERIAL_NUM[(int) CHARA_MATERIAL_TYPE.NORMAL] + ".mat";
    path.Add(p);
    return path;
  }
}
