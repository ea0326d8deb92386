/*
 * Holds the invite_url and invite_code from the AtomInvite reply; both are empty strings rather
 * than null until parsing fills them. ParseResponse advances the helper's parser one MoveNext at a
 * time, yielding between steps, and turns any exception into SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtomAtomInviteResponse : ServerWebResponse
{
	public string invite_url;
	public string invite_code;
	public AtomAtomInviteResponse()
	{
		this.invite_url = string.Empty;
		this.invite_code = string.Empty;
		this.__type = "AtomAtomInvite";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AtomAtomInviteResponse(dictionary, this);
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
			// Each step yields the inner enumerator object itself, not its Current value.
			yield return en;
		}
	}

}
