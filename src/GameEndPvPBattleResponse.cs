/*
 * Holds the EndPvPBattle reply: an item list, a PvP result and level-up data, which the generated
 * parse helper fills through ParseResponse.
 */
using System.Collections.Generic;

public class GameEndPvPBattleResponse : ServerWebResponse
{
	public SvItemData[] items;
	public SvPvPResultData result;
    public SvLevelupData levelup;

	public GameEndPvPBattleResponse()
	{
		// items starts null, while result and levelup start as empty instances, so readers need to
		// null-check only the array.
		items = null;
		result = new SvPvPResultData();
        levelup = new SvLevelupData();

        __type = "GameEndPvPBattle";

	}

    // コレクションのパース関数
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        System.Collections.IEnumerator enSp = ServerResponseParseHelper.ParseClass_GameEndPvPBattleResponse(dictionary, this);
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
                // An exception from the helper is stored with SetException and ends the loop
                // instead of propagating.
                break;
            }

            yield return enSp;
        }
    }
}
