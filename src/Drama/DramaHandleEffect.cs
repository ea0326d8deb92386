/*
 * Runs the stage commands for character placement, timed waits, particle effects and screen fades,
 * each as a coroutine stepped frame by frame. PutCharaHandler moves a character by emptying any
 * other slot showing the same id before drawing it at the new position, and picks its texture by
 * id. EffectHandler keeps a looping effect alive in m_looping_effect until a later command with no
 * effect name ends it. FadeHandler drives m_prop.fade and waits on its done delegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Drama
{
	public class PutCharaHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			// Order matters: with STAY the character's current balloon is closed and awaited
			// first, the slot stays as it is, and only then does the movement tween run on
			// whichever slot holds the character.
			PutCharaCommand cmd = (PutCharaCommand)command;

			IEnumerator itr = null;
			if(cmd.position == CHARA_POS.STAY)
			{
				itr = DeactivateBalloon_Animation(cmd);
				while(itr.MoveNext()) yield return null;
			}

			PutCharacter(cmd.position, cmd.IdCharacter);

			itr = Tween(cmd);
			while(itr.MoveNext()) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			PutCharaCommand cmd = (PutCharaCommand)command;
			// Skipping does the same placement, but closes the balloon without waiting and runs no
			// movement tween.
			if(cmd.position == CHARA_POS.STAY) DeactivateBalloon(cmd);
			PutCharacter(cmd.position, cmd.IdCharacter);

			return true;
		}
		//=========

		TalkBalloon DeactivateBalloon(PutCharaCommand cmd)
		{
			// Closes the balloon only when the command asks for it, returning it so the caller can
			// wait on IsClosing, or null when nothing was closed.
			TalkerCharacter crnt_place;
			CHARA_POS pos;
			GetCurrentPlace(cmd.IdCharacter, out crnt_place, out pos);
			if(crnt_place != null)
			{
				if(cmd.deactivate_baloon)
				{
					TalkBalloon balloon = (TalkBalloon)crnt_place.TalkingBox;
					balloon.Close();
					return balloon;
				}
			}
			return null;
		}
		IEnumerator DeactivateBalloon_Animation(PutCharaCommand cmd)
		{
			TalkBalloon balloon = DeactivateBalloon(cmd);
			if(balloon == null) yield break;
			while(balloon.IsClosing) yield return null;
		}

		IEnumerator Tween(PutCharaCommand cmd)
		{
			// A NONE movement, or a character in no slot, ends at once; otherwise ExecMovement
			// starts and the coroutine waits while IsTweening.
			if(cmd.movement == CHARA_MOVEMENT.NONE) yield break;

			TalkerCharacter crnt_place;
			CHARA_POS pos;
			GetCurrentPlace(cmd.IdCharacter, out crnt_place, out pos);
			if(crnt_place == null) yield break;

			crnt_place.ExecMovement(cmd.movement);
			while(crnt_place.IsTweening) yield return null;
		}


		/**
		キャラクターをおく
		@param pos おく場所
		@param chara_id おくキャラクター
		@param immediate 即座におくか（フェードしない）
		*/
		public void PutCharacter(CHARA_POS pos, int chara_id, bool immediate = false)
		{
			/// tween_move:移動描画の場合は現在の配置位置を変更しない
			if(pos == CHARA_POS.STAY) return;

			if(chara_id == DramaDef.INVALID_CHARA_ID)
			{
				m_prop.characters[pos].SetCharacter(-1, null, immediate);
			}
			else
			{
				TalkerCharacter crnt_place;
				CHARA_POS crnt_pos;
				// Example: character 5 is shown LEFT and put RIGHT, so LEFT is emptied and RIGHT
				// gets the texture; if it is put at NONE instead, LEFT is emptied and nothing is
				// drawn.
				GetCurrentPlace(chara_id, out crnt_place, out crnt_pos);

				//別の場所におかれているキャラはクリアする
				if(crnt_place != null && crnt_pos != pos) {
					crnt_place.SetCharacter(-1, null, immediate);
				}

				//空白じゃなければ画像を配置する
				if(pos != CHARA_POS.NONE)
				{
					//動的キャラクターはテクスチャを都度取得
					if(chara_id == DramaDef.DYNAMIC_CHARA_CREW_ID)
					{ /* 乗組員ダミーの場合はLサイズでグレーアウトなし */
						this.SetCharacterTexture(pos, chara_id, immediate);
					}
					else
					{
						this.SetCharacterTexture(pos, chara_id, immediate);
					}
				}
			}
		}

		/// <summary>
		/// Texture name by case: the crew id uses the entering crew's L-size base texture; a hero
		/// replaced by EnteringHero while HeroAwakeningScene is valid uses its Normal L texture;
		/// otherwise a non-zero GetHeroIdNotMob result picks that id's L texture, and zero falls
		/// back to the id's own Normal L texture.
		/// </summary>
		private void SetCharacterTexture(CHARA_POS pos, int chara_id, bool immediate)
		{
			string texture_name;
			if(chara_id == DramaDef.DYNAMIC_CHARA_CREW_ID)
			{ /* 実際は１日ログイン乗組員のLサイズを使用する */
				CrewWork crewWork = SingletonBase<DramaDataManager>.Instance.EnteringCrew;
				texture_name = CrewTexture.SizeL.GetBaseName(crewWork.CrewType, crewWork.Visual.BaseVisual);
			}
			else
			{
				if(SingletonBase<DramaDataManager>.Instance.EnteringHero!=null &&
					SingletonBase<DramaDataManager>.Instance.EnteringHero.IsReplaced(chara_id) &&
					HeroAwakeningScene.IsValid)
				{/* awakeningもしくはjoin_in時のみ適用する */
					texture_name = HeroUtil.GetTextureName(chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal);
				}
				else
				{
					int base_id = SingletonBase<DramaDataManager>.Instance.GetHeroIdNotMob(chara_id);
					if(base_id != 0)
					{
						texture_name = HeroUtil.GetTextureName(base_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
					}
					else
					{
						texture_name = HeroUtil.GetTextureName(chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal);
					}
				}
			}
			Texture2D texture = m_prop.textures[texture_name];

			m_prop.characters[pos].SetCharacter(chara_id, texture, immediate, false);
		}

		/**
		キャラクターの現在の配置場所を取得する
		*/
		private void GetCurrentPlace(int chara_id, out TalkerCharacter out_place, out CHARA_POS out_pos)
		{
			foreach(KeyValuePair<CHARA_POS, TalkerCharacter> kvp in m_prop.characters)
			{
				if(kvp.Value.CharacterID == chara_id)
				{
					out_place = kvp.Value;
					out_pos = kvp.Key;
					return;
				}
			}
			out_place = null;
			out_pos = CHARA_POS.NONE;
		}
	}

    /**
	待つ処理
	*/
	public class WaitHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			WaitCommand cmd = (WaitCommand)command;

			// millisec is converted to seconds, so 1500 gives 1.5 s, and the coroutine yields each
			// frame until the counter reports it reached.
			TimeCounter timer = new TimeCounter(cmd.millisec * 0.001f, true);
			while(!timer.IsReached) {
				yield return null;
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
	}

	/**
	効果処理
	*/
	public class EffectHandler : CommandHandler
	{
		/// <summary>
		/// Effect instance with a looping particle system; it outlives the Execute that made it,
		/// until StopEffect or a command with no effect name destroys it.
		/// </summary>
		GameObject m_looping_effect;

		public override bool NeedTapToFinishCommand{ get{return false;}}


		public void StopEffect()
		{
			if(m_looping_effect != null)
			{/* エフェクト表示中の場合は削除する */
				UnityEngine.Object.Destroy(m_looping_effect);
			}
		}


		//=========
		public override IEnumerator Execute(ICommand command)
		{
			EffectCommand cmd = (EffectCommand)command;

			GameObject instance = null;
			if(cmd.EffectName != null)
			{
				UnityEngine.Object obj = m_prop.effects[cmd.EffectName];

				// エフェクト生成
				instance = (GameObject)UnityEngine.Object.Instantiate(obj);
				// プレイヤー以下に格納して、ライフサイクルをDramaプレイヤーと一緒にする
				UIManager.SetParent(instance.transform , m_prop.position);

				// エフェクト位置設定
				Transform node = m_prop.alignment_nodes[cmd.id_pos];
				instance.transform.position = node.position;

				// 事前シミュレートしておく
				ParticleSystem[] ps_array = instance.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in ps_array) {
					ps.Simulate(0.0f);
					ps.Play();
				}


				/* ・パーティクル系はAnimationとParticleSystemがあるので、それぞれの再生が終わるまで待つ。
				 * ・パーティクル系のものでもループするものがある（5割れ演出など）
				 * 　その場合は残しておいてfinish以外のタイミングでダメージを加えられたら消す感じにする
				 */
				Animation[] anim_array = instance.GetComponentsInChildren<Animation>();
				foreach(Animation anim in anim_array)
				{
					// Looping animation clips are not waited on; every other clip is awaited in
					// turn until it stops playing.
					if(anim[anim.clip.name].wrapMode == WrapMode.Loop)
					{ /* ループの場合は終了を待たない */
						continue;
					}
					while(anim.isPlaying) yield return null;
				}

				ParticleSystem[] ps_array2 = ps_array;
				foreach(ParticleSystem ps in ps_array2)
				{
					// The first looping particle system hands the instance to m_looping_effect and
					// clears the local so it is not destroyed; systems after it are not waited on.
					if(ps.loop == true)
					{
						m_looping_effect = instance;
						instance = null;
						break;
					}
					while(ps.isPlaying) yield return null;
				}
			}
			else
			{
				// With no effect name, the command ends the stored looping effect: looping is
				// switched off on its particle systems and the instance is destroyed below.
				ParticleSystem[] ps_array = m_looping_effect.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem ps in ps_array)
				{
					ps.loop = false;
				}
				instance = m_looping_effect;
			}

			//演出終了後に破棄する
			if(instance != null) UnityEngine.Object.Destroy(instance);
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
	}

	/**
	フェード処理
	*/
	public class FadeHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand{ get{return false;}}

		//=========
		public override IEnumerator Execute(ICommand command)
		{
			FadeCommand cmd = (FadeCommand)command;

			// Duration is millisec in seconds: IN fades from cmd.color to clear, OUT fades from
			// clear to cmd.color, and OUT_IN runs each half for half the time, e.g. 1000 ms gives
			// 0.5 s each way.
			if(cmd.direction == FADE.IN)
			{
				m_prop.fade.SetColor(cmd.color);
				m_prop.fade.Begin(Color.clear, cmd.millisec * 0.001f);
			}
			else if(cmd.direction == FADE.OUT)
			{
				m_prop.fade.SetColor(Color.clear);
				m_prop.fade.Begin(cmd.color, cmd.millisec * 0.001f);
			}
			else if(cmd.direction == FADE.OUT_IN)
			{
				m_prop.fade.SetColor(Color.clear);
				m_prop.fade.Begin(cmd.color, cmd.millisec * 0.001f * 0.5f);
			}

			bool fading = true;
			// On reaching cmd.color during OUT_IN, the delegate starts the return fade to clear;
			// any other completion ends the wait. It is cleared afterwards so later fades do not
			// call back into this command.
			m_prop.fade.SetDoneDelegate( () => {
				if(cmd.direction == FADE.OUT_IN &&
					m_prop.fade.GetColor() == cmd.color)
				{
					m_prop.fade.SetColor(cmd.color);
					m_prop.fade.Begin(Color.clear, cmd.millisec * 0.001f * 0.5f);
				}
				else fading = false;
			});
			while(fading) {
				yield return null;
			}
			m_prop.fade.SetDoneDelegate(null);
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
	}
}
