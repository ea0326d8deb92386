/*
 * Holds the GetPvPOpponent reply, the opponent's battle data and the PvP point data, populated by
 * the generated helper that ParseResponse steps through.
 */
using System.Collections.Generic;

public class GameGetPvPOpponentResponse : ServerWebResponse
{
	public SvPvPBattleData opponent_data;
	public SvPvPPointData points;

	public GameGetPvPOpponentResponse()
	{
		// Both fields start as fresh empty instances, so they are non-null right after
		// construction.
		opponent_data = new SvPvPBattleData();
		points = new SvPvPPointData();

        __type = "GameGetPvPOpponent";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameGetPvPOpponentResponse(dictionary, this);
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
                break;
            }

            yield return enSp;
        }
    }
}
