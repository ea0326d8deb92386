/*
 * Item icon for a result screen: after the base item setup it either mirrors the main texture into
 * a shadow texture or hides the shadow, depending on the category.
 */
using UnityEngine;

/// <summary>
/// Itemアイコン
/// </summary>
public class ItemIconResult : ItemIcon
{
    #region Inspector members

    [SerializeField] UITexture m_result_shadow;
    #endregion

    #region Public members

    public override IconType IconType { get { return IconType.ItemRtsResult; } }

    public override void SetItem(int item_category, int id, int num)
    {
        base.SetItem(item_category, id, num);
        SetResult(num);
    }
    #endregion

    #region Private members

    private void SetResult(int num)
    {
        // Categories 17 and 18 and training items get no shadow; every other category copies the
        // loaded main texture into the shadow.
        if( (18 != m_item_category) &&
            (17 != m_item_category) &&
            (false == ItemUtil.IsTrainingItem(m_item_category)))
        {
            SetIconSprite();

            m_result_shadow.mainTexture = m_main_texture.mainTexture;
        }
        else
        {
            SetIconSprite();

            m_result_shadow.gameObject.SetActive(false);
        }
    }
    #endregion
}
