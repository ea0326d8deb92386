/*
 * Carries the BaseData from a GetBaseData reply; the object is allocated in the constructor, so
 * basedata is non-null even before parsing. Parsing runs through a guarded, step-by-step
 * enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGetBaseDataResponse : ServerWebResponse
{
	public BaseData basedata;
	public GameGetBaseDataResponse() :
		base()
	{
		this.basedata = new BaseData();
		this.__type = "GameGetBaseData";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGetBaseDataResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return en;
		}
	}

}
