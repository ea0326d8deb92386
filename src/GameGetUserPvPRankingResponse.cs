/*
 * Holds the reply of the GameGetUserPvPRanking call: a ranking id, four long time values, two
 * player arrays and a reward array. All start at 0 or null, and ServerResponseParseHelper sets
 * them as ParseResponse steps through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGetUserPvPRankingResponse : ServerWebResponse
{
    public int ranking_id;
    /// <summary>
    /// Each time defaults to 0, which is also the value that remains if the parser does not set it.
    /// </summary>
    public long start_time;
    public long end_time;
    public long start_reward_time;
    public long end_reward_time;
    public SvRankingPlayer[] top_players;
    public SvRankingPlayer[] near_players;
    public SvRankingReward[] reward_list;

    public GameGetUserPvPRankingResponse() : base()
    {
        ranking_id = 0;
        start_time = 0;
        end_time = 0;
        start_reward_time = 0;
        end_reward_time = 0;
        top_players = null;
        near_players = null;
        reward_list = null;
        __type = "GameGetUserPvPRanking";
    }

    /// <summary>
    /// A throw from the helper is caught and stored with SetException. This ends the parse early,
    /// and any fields already assigned keep their values.
    /// </summary>
    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator ie = ServerResponseParseHelper.ParseClass_GameGetUserPvPRankingResponse(dictionary, this);
        while(true)
        {
            try
            {
                if(!ie.MoveNext())
                    break;
            }
            catch(Exception e)
            {
                SetException(e);
                break;
            }

            yield return ie;
        }
    }

} // public class GameGetUserPvPRankingResponse
