/*
 * Dialog showing one item's icon, name, explanation and owned count. Create loads the prefab,
 * optionally opens it and fills it. SetItem destroys the previous icon each time it is called, so
 * the same window can be refilled for another item.
 */
using UnityEngine;

/// <summary>
/// アイテム詳細画面
/// </summary>
public class ItemInfoWindow : DataContainerWindowBase
{
    [SerializeField]
    private Transform icon_transorm;

    [SerializeField]
    private UILabel text_explain;

    [SerializeField]
    private UILabel text_possession;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    private ItemIcon icon;

    protected override void Awake()
    {

        // Outside play mode the base setup and the default-open flag are skipped.
        if(!UnityEngine.Application.isPlaying) return;

        base.Awake();

        m_open_default = false;

    }

    public void SetItem(SvItemData data){
        SetItem( data.category, data.id, data.num );
    }

    public void SetItem(int item_category, int item_id, int num)
    {
        if (icon != null)
        {
            GameObject.Destroy(icon.gameObject);
        }

        icon = IconBase.Create<ItemIcon>(IconType.Item);
        icon.transform.parent = icon_transorm.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;

        icon.SetItem(item_category, item_id, num);
        icon.SetButtonStyle(false);
        // The collider is removed so the icon inside the dialog cannot be tapped.
        GameObject.DestroyObject(icon.gameObject.GetComponent<BoxCollider>());

        SetTitle(ItemUtil.GetItemName(item_category, item_id));

        text_explain.text = ItemUtil.GetItemExplanation(item_category, item_id);
        // The owned count comes from stored user data, not from the num argument, which only feeds
        // the icon; with no record it shows 0.
        SvItemData data = UserDataManager.GetItemData(item_category, item_id);
        int num_per = 0;
        if (data != null)
        {
            num_per = data.num;
        }

        text_possession.text = num_per.ToString();
    }

    public static ItemInfoWindow Create(SvItemData data=null, bool open_default = false)
    {
        ItemInfoWindow info_window = Create<ItemInfoWindow>(
            "Assets/Resources/Prefabs/Interfaces/Common/item_info_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);

        if( open_default ) info_window.Open();

        if(info_window != null && data != null) info_window.SetItem(data);

        return info_window;

    }
}
