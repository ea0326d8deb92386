/*
 * Bounty information UI component; Init, Exec and OnDestroy have empty bodies.
 */
using UnityEngine;

/// <summary>
/// 賞金首情報のUI
/// </summary>
public class UIBountyInfo : BtlUIComponent
{
	public override void Init()
	{
	}
	
	private void OnDestroy()
	{
	}

	public override void Exec()
	{
	}
}
