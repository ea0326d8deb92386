/*
 * Drives the tutorial gacha. A button click starts a coroutine that requests the tutorial draw and
 * records each returned hero locally. The coroutine then hands the heroes, with matching unlock
 * entries, to the premium direction player set through SetDirection. When that player reports the
 * end of its direction, eventDirectionEnd is raised.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GachaPage_Tutorial : MonoBehaviour
{
    public UIEventListener m_gacha_button;
    
    private IGachaDirectionPlayer_Premium player;

    public event Action eventDirectionEnd;

    public GachaTabDef Tab
    {
        get { return GachaTabDef.Tutorial; }
    }

    
    private List<SvGachaPack> gacha_packs = new List<SvGachaPack>();
    public List<SvGachaPack> GachaPack
    {
        get { return gacha_packs; }
        set { this.gacha_packs = value; }
    }

	void Start ()
	{
        m_gacha_button.onClick = (button) =>
        {
            //ガチャインスタンス作成.
            StartCoroutine( Connection_GachaExec() );
        };

	}

    /// <summary>
    /// Must be called before a click's response arrives, because the response handler calls
    /// player.Play without a check; GachaUI calls it in Awake.
    /// </summary>
    public void SetDirection( IGachaDirectionPlayer_Premium player )
    {
        this.player = player;
        this.player.SetEndEvent(OnEnd);
    }

    private void OnEnd()
    {
        if (eventDirectionEnd != null)
        {
            eventDirectionEnd();
        }
    }

    /** チュートリアル用ガチャ実行部分. */
    IEnumerator Connection_GachaExec()
    {
        SvUserHeroData[] heroes = null;
        bool is_waiting = true;
        ConnectBase c = new ConnectBase();
        c.Request( GameGachaTutorialRequest.Create(),
            (bool success, ServerWebResponse responce) =>
        {
            // is_waiting clears as soon as the response arrives, whether or not it succeeded,
            // which ends the coroutine; the draw only plays on success.
            is_waiting = false;
            if (success)
            {
                GameGachaTutorialResponse gr = (GameGachaTutorialResponse)responce;
                heroes = gr.heroes;
                foreach (SvUserHeroData hero in heroes)
                {
                    // Every hero receives user_hero_id -1 first, and only then are all of them
                    // inserted.
                    hero.user_hero_id = -1;
                }
                foreach (SvUserHeroData hero in heroes)
                {
                    UserDataManager.InsertHero(hero, null);
                }
                // Builds one unlock entry per hero in the same order, so heroes[i] and unlock[i]
                // describe the same drawn hero.
                SvUnlockData[] unlock = new SvUnlockData[heroes.Length];
                for (int i = 0; i < unlock.Length; i++)
                {
                    unlock[i] = new SvUnlockData();
                    unlock[i].item_category = (int)UnlockData.CATEGORY.MASTER_HERO;
                    unlock[i].item_id = heroes[i].hero_id;
                    unlock[i].param_0 = (-1).ToString();
                }
                player.Play( heroes, unlock );
            }
        }, false/*表示しない*/, true, null, null);
        
        while (is_waiting)
        {
            yield return null;
        }
    }
}
