/*
 * Shows one side's resource totals. Init seeds the counts: the user's gold and food for the
 * player, and the player's CalcMaxReource result otherwise. It then subscribes to resource-gain
 * events, which adjust the counts and refresh the labels until OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

public class UIResourceAmount : BtlUIComponent
{
	[Serializable]
	public class LabelDef
	{
		public RESOURCE_TYPE type;

		public UILabel label;
	}

	public PLAYER_TYPE playerType;

	public UIResourceAmount.LabelDef[] labels;

	private BtlPlayer player;

	private int[] crntNums;

	public override void Init()
	{
		this.player = BtlMain.GetBtlMain().GetBtlPlayer(this.playerType);
		BtlMain.GetBtlMain().m_game_param.eventResGet += new Action<int, RESOURCE_TYPE, int>(this.OnResouceNumChanged);
		if (this.playerType == PLAYER_TYPE.PLAYER)
		{
			this.crntNums = new int[2];
			this.crntNums[0] = UserDataManager.Param.gold;
			this.crntNums[1] = UserDataManager.Param.food;
		}
		else
		{
			this.crntNums = this.player.CalcMaxReource();
		}
		this.ApplyLabels();
	}

	private void OnDestroy()
	{
		// Removal matches on target and method, so this new delegate unsubscribes the one added in
		// Init.
		if (BtlMain.GetBtlMain() != null) BtlMain.GetBtlMain().m_game_param.eventResGet -= new Action<int, RESOURCE_TYPE, int>(this.OnResouceNumChanged);
	}

	public override void Exec()
	{
	}

	private void ApplyLabels()
	{
		for (int i = 0; i < this.labels.Length; i++)
		{
			UIResourceAmount.LabelDef labelDef = this.labels[i];
			// Labels whose type index lies past the end of the count array are skipped.
			if (this.crntNums.Length > (int)labelDef.type)
			{
				labelDef.label.text = SimFunc.GetResourcesStr(this.crntNums[(int)labelDef.type]);
			}
		}
	}

	private void OnResouceNumChanged(int playerIdx, RESOURCE_TYPE type, int addValue)
	{
		// The event value is added to the player's count but subtracted from the enemy's.
		if (this.playerType == PLAYER_TYPE.PLAYER)
		{
			this.crntNums[(int)type] += addValue;
		}
		else if (this.playerType == PLAYER_TYPE.ENEMY)
		{
			this.crntNums[(int)type] -= addValue;
		}
		this.ApplyLabels();
	}
}
