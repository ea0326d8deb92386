/*
 * Holds the GetPvPLog reply as two arrays, attack logs and defence logs, which ParseResponse fills
 * by stepping the generated helper.
 */
using System.Collections.Generic;

public class GameGetPvPLogResponse : ServerWebResponse
{
	public SvPvPBattleAttackLog[] logs_attack;
 	public SvPvPBattleDefenceLog[] logs_defence;

	public GameGetPvPLogResponse()
	{
		// Both arrays start null, not empty, so code reading them before or without a successful
		// parse must check for null.
		logs_attack = null;
		logs_defence = null;

        __type = "GameGetPvPLog";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameGetPvPLogResponse(dictionary, this);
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
