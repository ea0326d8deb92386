/*
 * Sends a gacha request to the server and hands the result to one of two direction players. A
 * content view calls DoGacha, which refuses while a request or a direction is running, then
 * records the pack, locks the back key and sends the request by ticket, CP consumption or points.
 * OnServerResponse unlocks the key and plays the free or premium direction by the recorded pack's
 * type. For premium pulls it first updates the ticket and CP totals, and on success it notifies
 * the registered callback.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class GachaExecutor
{
    public Action<SvGachaPack[]> eventGachaConnection;
    GachaDirectionPlayer_Premium dir_p;
    GachaDirectionPlayer_Free dir_f;
    SvGachaPack crntPack;
    bool is_connecting;
    public bool is_debug;

    public GachaExecutor(GachaDirectionPlayer_Premium dir_p, GachaDirectionPlayer_Free dir_f)
    {
        this.dir_p = dir_p;
        this.dir_f = dir_f;
    }

    public bool IsExecuting
    {
        // True while a request awaits its response or either direction player is playing; a null
        // player counts as not playing.
        get { return is_connecting || IsDirPlaying; }
    }
    public bool IsDirPlaying
    {
        get
        {
            bool ret = false;
            if (dir_p != null)
            {
                ret |= dir_p.IsPlaying;
            }
            if (dir_f != null)
            {
                ret |= dir_f.IsPlaying;
            }

            return ret;
        }
    }

    public void DoGacha(SvGachaPack pack, int count)
    {
        if (IsExecuting)
            return;

        // Stored before the request so that OnServerResponse can choose the direction player from
        // this pack's type.
        crntPack = pack;

        // In debug mode nothing is sent, the back key stays unlocked and is_connecting stays
        // false.
        if (is_debug)
        {
            return;
        }

        StaticManager.LockBackKey();

        int discounted_point = pack.state_1.discounted_point;
        if (discounted_point == -1)
        {
            //全部無料で回してしまうとエラーなので指摘しちゃう
        }

        is_connecting = true;
        var rf = GameGachaExecRequest.Create(pack.id, count);
        // Ticket packs send the prepared request, and primary ticket 3 sends it through a CP
        // consumption. Other packs send a new request built from the same id and count.
        if (GachaUtil.IsGachaTicketRequire(pack))
        {
            //チケット
            new ConnectBase().Request(rf, OnServerResponse);
        }
        else if (GachaUtil.GetPrimaryTicket_BetweenG1G2(pack) == 3)
        {
            //CP
            ResourceConsumeOption.s_userdata_pool = true;
            ResourceConsumeManager.Consume(ConsumeType.CP, discounted_point, null, true, rf, OnServerResponse);
        }
        else
        {
            //ポイント
            new ConnectBase().Request(GameGachaExecRequest.Create(pack.id, count), OnServerResponse, false);
        }
    }

    void OnServerResponse(bool success, ServerWebResponse responce)
    {
        // The back key is unlocked and is_connecting cleared whether or not the request succeeded;
        // the callback fires only on success.
        StaticManager.UnlockBackKey();

        var res = (GameGachaExecResponse)responce;
        var packs = res.packs;
        if (success)
        {
            if (crntPack.gacha_type == (int)GachaTypeDef.Normal)
            {
                dir_f.Play(res);
            }
            else
            {
                var item = UserDataManager.GetItemData(ItemDef.GACHA_TICKET, 0);
                if (item != null)
                {
                    item.num = res.ticket_num;
                }
                UserDataManager.Cp.cp_total = res.cp_num;
                ChatUtil.CheckTimeLine(res.heroes);
                dir_p.Play(res);
            }
            if (eventGachaConnection != null)
                eventGachaConnection(packs);
        }
        is_connecting = false;
    }

    /// <summary>
    /// Compiled in only when UNITY_EDITOR is defined, and calls to it are dropped elsewhere. It
    /// fakes a response from items or heroes the user already owns, ordered by hash code.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void DebugPlay(SvGachaPack pack, int count)
    {
        if (pack.gacha_type == (int)GachaTypeDef.Normal)
        {
            //景品ガシャ

            var items = new List<SvItemData>();
            foreach (var value in UserDataManager.Items.Values.Select(i => i.Values))
            {
                items.AddRange(value.ToArray());
            }
            var item_data = items.OrderBy(i => i.GetHashCode()).Take(count).ToArray();

            var res = new GameGachaExecResponse();
            res.items = item_data;
            dir_f.Play(res);
        }
        else
        {
            // Packs that are not bulk packs use the pack's own num instead of the requested count.
            if (!GachaUtil.IsMatomeGacha(pack))
                count = pack.num;

            var hero_data = UserDataManager.Heroes.Values.OrderBy(i => i.GetHashCode()).Take(count).ToArray();

            var res = new GameGachaExecResponse();
            res.heroes = hero_data;
            dir_p.Play(res);
        }

    }

    public void SetConnectionEndEvent(Action<SvGachaPack[]> callbacks)
    {
        // Replaces any earlier callback.
        eventGachaConnection = callbacks;
    }
}
