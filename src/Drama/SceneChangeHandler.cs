/*
 * Closes the balloons of the OUTSIDE and RIGHT talkers, then, if a SceneManager instance exists,
 * changes to the scene named by the command and waits until SceneManager.IsDone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	/**
	シーン変更処理
	*/
	public class SceneChangeHandler : CommandHandler
	{
		//
		public override bool NeedTapToFinishCommand{ get{return false;}}

		public override IEnumerator Execute(ICommand command)
		{
			/* 吹き出し情報を終了 */
			foreach(KeyValuePair<TALKER, IDramaTalker> kvp in m_prop.talkers)
			{
				// The outside talker is a TalkerBalloon: its balloon is its talk box.
				if(kvp.Key == TALKER.OUTSIDE || kvp.Key == TALKER.RIGHT)
				{
					TalkerCharacter talker_character = kvp.Value as TalkerCharacter;
					if(talker_character != null) talker_character.CloseBalloon();
					else ((TalkBalloon)kvp.Value.TalkingBox).Close();
				}
			}

			if(SceneManager.Instance == null)
			{
				yield break;
			}

			SceneChangeCommand cmd = (SceneChangeCommand)command;
			// scene_name must match a Scene enum name exactly, otherwise Enum.Parse throws.
			Scene scene = (Scene)Enum.Parse(typeof(Scene), cmd.scene_name);
			ChangeSceneParam param = SceneUtil.GetSceneChangeParam(scene);
			SceneManager.ChangeScene(param);

			while(!SceneManager.IsDone) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			// Skip does nothing and returns false.
			return false;
		}
	}
}
