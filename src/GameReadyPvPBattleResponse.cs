/*
 * Holds the ReadyPvPBattle reply: opponent battle data, point data, leader data and
 * next_ready_req_gold. The generated helper that ParseResponse steps through fills all of them.
 */
using System.Collections.Generic;

public class GameReadyPvPBattleResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;
	public SvPvPPointData points;
	public SvPvPLeaderData leader;
	public int next_ready_req_gold;

	public GameReadyPvPBattleResponse()
	{
		// The three objects start as empty instances and the gold value starts at 0, so no field
		// is null right after construction.
		opponent_data = new SvPvPBattleData();
		points = new SvPvPPointData();
		leader = new SvPvPLeaderData();
		next_ready_req_gold = 0;

        __type = "GameReadyPvPBattle";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameReadyPvPBattleResponse(dictionary, this);
        while ( true )
        {
            try
            {
                if ( !enSp.MoveNext() )
                {
                    break;
                }
            }
            catch ( System.Exception except )
            {
                System.Exception eXception = except;
                SetException( eXception );
                // Breaking after SetException stops the parse at the first failure.
                break;
            }

            yield return enSp;
        }
    }
}
