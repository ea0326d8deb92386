/*
 * Opens a centered hero info dialog in one of two ways. One builds a user-hero record from
 * explicit stats with HeroUtil, using the starting slot count of that rarity. The other looks up
 * an owned hero's id in UserDataManager.Heroes. Both format the localized
 * SCOUT_INFO_WINDOW_TITLE_HERO text with the unit type and name for the title. Closing destroys
 * the window.
 */
using UnityEngine;

public class ChatHeroWindow : SimpleHeroInfoWindow
{
    public static ChatHeroWindow CreateAndOpen( int hero_id,int hero_rarity ,int hero_lv , int evo_num , bool awoken)
    {
        string prefab_path = "Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab";
        ChatHeroWindow win = Create<ChatHeroWindow>(prefab_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[hero_rarity];
        int hero_slot = rarity_data.init_slot_num;

        SvUserHeroData svdata = HeroUtil.Convert2UserData( hero_id,hero_lv,hero_rarity,evo_num,hero_slot, awoken);

        // Passes 0 as the third argument, where the owned-hero path passes HeroUtil.GetCrewNum for
        // that hero.
        win.SetHero(     svdata,      awoken,     0);

        string hero_name = HeroUtil.GetName(hero_id);
        string format =Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
        string type = HeroUtil.GetUnitTypeName(hero_id);
        string title = string.Format(format,type,hero_name);

        win.SetTitle(title);
        win.Open();

        return win;
    }

    public static ChatHeroWindow CreateAndOpen(long user_hero_id)
    {
        string prefab_path = "Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab";
        ChatHeroWindow win = Create<ChatHeroWindow>(prefab_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

        // An id not found in UserDataManager.Heroes still opens the window, but with no hero set
        // and no title.
        if (UserDataManager.Heroes.ContainsKey(user_hero_id))
        {
            SvUserHeroData svdata = UserDataManager.Heroes[user_hero_id];
            win.SetHero(     svdata,      HeroUtil.IsAwoken(svdata.hero_id),     HeroUtil.GetCrewNum(svdata.user_hero_id));

            string hero_name = HeroUtil.GetName(svdata.hero_id);
            string format = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
            string type = HeroUtil.GetUnitTypeName(svdata.hero_id);

            string title = string.Format(format, type, hero_name);
            win.SetTitle(title);
        }

        win.Open();

        return win;

    }

    protected override void Awake()
    {
        base.Awake();
        m_open_default = true;
    }


    public override void Open()
    {
        base.Open();
    }

    public override void DestroyWindow()
    {
        base.DestroyWindow();
    }

    /// <summary>
    /// Destroying on close means each CreateAndOpen builds a fresh instance.
    /// </summary>
    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }
}
