/*
 * Runs intro phase 14, which loads and plays a tutorial drama and, when the drama finishes, ends
 * the phase and claims the reward for achievement 1 from the server. Begin starts the load, and
 * Update calls m_proc.Execute each frame. WaitForDramaLoad waits until loading stops, creates the
 * drama, and then clears m_proc.Func.
 */
using UnityEngine;
using System;

public class TutorialGameSummary : TutorialPhaseBase
{
	ConnectBase						m_Connector = new ConnectBase();
	Procedure						m_proc = new Procedure();

	/***************************************************/
	public override int PhaseNumber
	{
		get{ return 14; }
	}

	/*****************************************/
	public override TutorialType TutorialType
	{
		get{return TutorialType.Intro;}
	}
	
	/**************************************/
	public override void Begin(System.Action callbackDone)
	{
		base.Begin(callbackDone);
		SingletonBase<DramaDataManager>.Instance.Load("Tutorial/intro/tutorial_01_c", false);
		m_proc.Func = WaitForDramaLoad;
	}

	/*************************************************/
	void WaitForDramaLoad()
	{
		if(DramaDataManager.IsLoading)
		{
			return;
		}
		DramaPlayer player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		player.eventFinished += DramaPlayer_eventFinished;
		player.letter_box_visible = false;
		// This field is static, so instant text applies to every DramaPlayer, not just this one.
		DramaPlayer.s_do_typing = false; // 即表示
		m_proc.Func = null;
	}

	/********************************************/
	public override void Update()
	{
		base.Update();
		m_proc.Execute();
	}

	/*************************************************/
	void DramaPlayer_eventFinished ()
	{
		End();
		// In intro debug mode, the phase ends without any server request.
		if(SingletonBase<DebugTutorial>.Instance != null
		   && SingletonBase<DebugTutorial>.Instance.intro.do_debug)
		{
			return;
		}
		m_Connector.Request
		(
			GameGetUserAchievementRequest.Create(),
			(bool success, ServerWebResponse response )=>
		    {
				GameGetUserAchievementResponse response_ = response as GameGetUserAchievementResponse;
				// A failed or unexpected response is dropped silently.
				if(!success || response_ == null)
				{
					return;
				}
				SvAchievement ach = Array.Find( response_.achievements, (SvAchievement o )=>{ return o.achievement_id == 1; } );
				if(ach != null)
				{
					// Only a receivable achievement is claimed; otherwise nothing is shown.
					if(1 == ach.is_receivable)
					{
						m_Connector.Request
						(
							GameReceiveUserAchievementItemRequest.Create(ach.achievement_id),
							(bool b, ServerWebResponse r )=>
							{
								if(b)
								{
									int shard_amount = 0;
									int pick_amount = 0;
									int full_recover = 0;
									if(string.IsNullOrEmpty(ach.gpgsid) == false)
									{
										GooglePlayGameServiceUtil.SetAchiveMent( ach.gpgsid );
									}
									// Sums rewards by category: 1 into shard_amount, 2 into
									// pick_amount and 3 into full_recover, with other categories
									// ignored. For example, two category-1 items of 5 and 3 give
									// shard_amount 8.
									foreach(SvItemData data in ach.reward_list)
									{
										if(data.category == 1)	{shard_amount += data.num;}
										if(data.category == 2)	{pick_amount += data.num;}
										if(data.category == 3)	{full_recover +=data.num;}
									}
									
									SeManager.PlayJingle( "ME_03", false );
									MapQuestClearDirection.Open(false, false, shard_amount, pick_amount, null, Localization.Get("QUEST_CLEAR_TUTORIAL"), full_recover);
								}
							}
							, false, true );
					}
				}
			}
			, false, true );
	}

}
