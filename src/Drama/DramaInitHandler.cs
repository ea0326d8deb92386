/*
 * Holds the drama player's command handlers. Each one runs its command either as a coroutine in
 * Execute, for normal play, or at once in ExecuteSkip, which returns false when the command could
 * not be skipped. The handlers share state through m_prop, a DramaProperty holding texts,
 * textures, talkers, characters, the log, the fade and the choice pool. InitHandler must run
 * before text commands, because it loads the serif_data they index. SelectionSetHandler fills the
 * choice pool that the next SelectionHandler empties, and NarrationHandler speaks through
 * TalkHandler.TalkNext, which times its waits with TimeCounter.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Drama
{
	public class TimeCounter
	{
		/// <summary>
		/// Holds the clock reading from construction. The counter cannot be restarted, so a new
		/// wait needs a new instance.
		/// </summary>
		float begin;
		float target_time;
		bool realtime;

		/// <summary>
		/// When realtime is true the counter reads Time.realtimeSinceStartup, which keeps running
		/// when Time.timeScale is 0; when false it reads the scaled Time.time.
		/// </summary>
		public TimeCounter(float target_time, bool realtime = true)
		{
			this.realtime = realtime;
			this.target_time = target_time;
			if (realtime)
				begin = Time.realtimeSinceStartup;
			else
				begin = Time.time;
		}

		public bool IsReached
		{
			get
			{
				// The comparison is strict: with a target of 0.15, it turns true only once more
				// than 0.15 seconds have passed.
				if (realtime)
					return target_time < Time.realtimeSinceStartup - begin;
				else
					return target_time < Time.time - begin;
			}
		}
	}

	public abstract class CommandHandler
	{
		/// <summary>
		/// Whether the command waits for a tap. The talk handlers set it per command inside
		/// Execute, so its value reflects the last command run.
		/// </summary>
		public abstract bool NeedTapToFinishCommand {get;}
		/// <summary>
		/// Shared playback state; it must be assigned before Execute or ExecuteSkip runs.
		/// </summary>
		public DramaProperty m_prop;

		public abstract IEnumerator Execute(ICommand command);
		public abstract bool ExecuteSkip(ICommand command);

		public virtual void Init(){}
		public virtual void Update(){}
		public virtual void OnFinishTapInputed(){}
	}

	public class InitHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand 
		{
			get {return false;}
		}

		public override IEnumerator Execute (ICommand command)
		{
			var init = (InitCommand)command;
			// Selects the text table by name. Later talk, narration and choice commands index into
			// serif_data, so this command must come first.
			m_prop.serif_data = m_prop.texts[init.DramaTextName];

			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var init = (InitCommand)command;
			m_prop.serif_data = m_prop.texts[init.DramaTextName];

			return true;
		}
	}

	// ==========================================================================

	[Serializable]
	public class PutObjHandler : CommandHandler
	{
		public UITexture m_center_small;

		/// <summary>
		/// Fades m_center_small. It is created in Init, so Init must run before Execute or Update.
		/// </summary>
		LinearColor m_small_transpearent;

		public override bool NeedTapToFinishCommand 
		{
			get { return false; }
		}

		public override void Init()
		{
			base.Init();
			m_small_transpearent = new LinearColor();
			m_small_transpearent.AddItem(m_center_small);
			// The object starts hidden.
			m_small_transpearent.SetColor(Color.clear);
		}

		public override IEnumerator Execute(ICommand command)
		{
			var cmd = (PutObjCommand)command;
			PutObj(cmd); 
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var cmd = (PutObjCommand)command;
			// Skipping still runs the fade, which Update then completes.
			PutObj(cmd);

			return true;
		}

		private void PutObj(PutObjCommand cmd)
		{
			// 吹き出しの場所を調整
			if (cmd.TexName == null)
			{
				// A null texture name hides the object: the right character's balloon position
				// flag is cleared and the object fades from white to clear.
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(false);
				
				// オブジェクト非表示
				m_small_transpearent.from = Color.white;
				m_small_transpearent.to = Color.clear;
				m_small_transpearent.Start(0.3f);
			}
			else
			{
				// Showing: the balloon position flag is set, the texture is swapped in, and the
				// object fades from clear to white.
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(true);

				m_center_small.mainTexture = m_prop.textures[cmd.TexName];
				// オブジェクト表示
				m_small_transpearent.from = Color.clear;
				m_small_transpearent.to = Color.white;
				m_small_transpearent.Start(0.3f);
			}
		}

		public override void Update()
		{
			// Advances the fade only until Ratio reaches 1, then leaves the color as it is.
			if (m_small_transpearent.Ratio < 1f)
				m_small_transpearent.Update();
			base.Update();
		}
	}

	// ==========================================================================

	public class SelectionSetHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand 
		{
			get { return false; }
		}

		public override IEnumerator Execute(ICommand command)
		{
			// Only queues the option; the next SelectionCommand takes every queued entry, in
			// order.
			m_prop.sel_set_pool.Add((SelectionSetCommand)command);
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.sel_set_pool.Add((SelectionSetCommand)command);
			return true;
		}
	}


	[Serializable]
	public class SelectionHandler : CommandHandler
	{
		[SerializeField]
		private UIEventListener m_skip_btn;
		[SerializeField]
		private DramaBranchSelecter m_selector;
		
		private bool m_wait_for_select;

        private bool auto_select = false;   // always 1st branch will select.
        /// <summary>
        /// When on, Execute picks the first option after half a second without waiting for input.
        /// </summary>
        public void SetAutoSelect(bool auto)
        {
            this.auto_select = auto;
        }

		public override bool NeedTapToFinishCommand 
		{
			get { return false; }
		}

		public override void Init()
		{
			base.Init();
			// The chooser stays hidden until a selection command runs.
			m_selector.gameObject.SetActive(false);
		}

		public override IEnumerator Execute(ICommand command)
		{
			// Cleared by OnSelected; the loop below waits on it.
			m_wait_for_select = true;

			var sel_cmd = (SelectionCommand)command;
			// The queued options become this command's choices, and the pool is emptied so the
			// next choice starts fresh.
			sel_cmd.selections = m_prop.sel_set_pool.ToArray();
			m_prop.sel_set_pool.Clear();

			// The skip button is hidden while choosing and shown again once a choice arrives by
			// input.
			m_skip_btn.gameObject.SetActive(false);
			m_selector.gameObject.SetActive(true);
			m_selector.Set(sel_cmd, m_prop.serif_data, OnSelected);
			
			if (auto_select)
			{
				yield return new WaitForSeconds(0.5f);

				OnSelected(sel_cmd.selections[0]);
				yield break;
			}

			while (m_wait_for_select) yield return null;

			m_skip_btn.gameObject.SetActive(true);
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var sel_cmd = (SelectionCommand)command;

			// A non-skippable choice starts a fade to clear and returns false, reporting that this
			// command was not skipped. Skippable choices are passed over with no choice recorded.
			if (!sel_cmd.skippable)
			{
				m_prop.fade.Begin(Color.clear, 1f, 0f);
				return false;
			}
			else
			{
				return true;
			}
		}

		void OnSelected(SelectionSetCommand selection)
		{
			m_selector.gameObject.SetActive(false);
			// selected_tags holds only the latest choice's tag. The option text is logged under
			// the localized player name.
			m_prop.selected_tags.Clear();
			m_prop.selected_tags.Add(selection.tag);
			m_prop.log.AddRecord(Localization.Get("YOU"), m_prop.serif_data.texts[selection.id_text]);
			m_wait_for_select = false;
		}
	}

	// ==========================================================================

	[Serializable]
	public class BgHandler : CommandHandler
	{
		[SerializeField]
		private UITexture m_bg;
		
		/// <summary>
		/// True while a fade is running; Execute waits on it.
		/// </summary>
		private bool m_waiting_for_fade = false;

		public override bool NeedTapToFinishCommand 
		{
			get {return false;}
		}

		public override IEnumerator Execute(ICommand command)
		{
			var bg = (BgCommand)command;
			
			PutBG(bg.BgName, bg.do_fade);

			while (m_waiting_for_fade) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var bg = (BgCommand)command;
			if (bg.BgName != null)
			{
				// Skipping swaps the background at once with no fade. A null name leaves the
				// background as it is, whereas PutBG would clear it.
				m_bg.mainTexture = m_prop.textures[bg.BgName];
			}
			return true;
		}

		void PutBG(string file_name, bool do_fade)
		{
			m_waiting_for_fade = false;

			Texture2D change_to = null;
			if (file_name != null)
				change_to = m_prop.textures[file_name];

			// When the texture is the same, including null to null, there is no fade and the flag
			// stays false, so Execute ends at once.
			if (m_bg.mainTexture == change_to)
			{
				// no change.
				return;
			}
			else
			{
				if (do_fade)
				{
					m_waiting_for_fade = true;
					// Fades in two stages. The first fade goes to black, and its done callback
					// swaps the texture and arms a second callback before fading back to clear.
					// That second callback removes itself and releases the wait in Execute.
					m_prop.fade.SetDoneDelegate(()=>{
						m_bg.mainTexture = change_to;
						m_prop.fade.SetDoneDelegate(()=>{
							m_prop.fade.SetDoneDelegate(null);
							m_waiting_for_fade = false;
						});
						m_prop.fade.Begin(Color.clear, 0.8f, 0f);
					});
					// Slow Fade-In
					m_prop.fade.Begin(Color.black, 0.8f, 0f);
				}
				else
				{
					m_bg.mainTexture = change_to;
				}
			}
		}
	}

	// ==========================================================================


		
	public class NarrationHandler : CommandHandler
	{
		[HideInInspector]
		public TalkHandler m_hld_talk;
		/// <summary>
		/// Reset on each Execute; a close command sets it false so no tap is needed.
		/// </summary>
		bool need_tap = true;

		public override bool NeedTapToFinishCommand 
		{
			get {return need_tap;}
		}

		public override IEnumerator Execute(ICommand command)
		{
			need_tap = true;
			var tex = (NarrationCommand)command;
			// id_text -1 is the close marker: the narration box is ended and Execute waits until
			// it is inactive.
			if (tex.id_text == -1)
			{
				need_tap = false;
				// Close
				m_prop.talkers[TALKER.NARRATION].EndTalk();

				// Wait for finish
				while (m_prop.talkers[TALKER.NARRATION].IsActive) yield return null;
				yield break;
			}

			// Other lines reuse TalkHandler's flow under the narration talker. The arrow step in
			// TalkNext reads TalkHandler's own tap flag, not this handler's.
			var itr = m_hld_talk.TalkNext(TALKER.NARRATION, command);
			while (itr.MoveNext()) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var tex = (NarrationCommand)command;
			// The close marker adds nothing to the log.
			if (tex.id_text != -1)
			{
				m_prop.log.AddRecord(command, m_prop.serif_data);
			}
			return true;
		}
	}

	// ==========================================================================
	public class TalkHandler : CommandHandler
	{
		[HideInInspector]
        public PutCharaHandler m_hdl_put_chara;
		/// <summary>
		/// The last side, LEFT or RIGHT, where a character spoke; used to alternate sides when both
		/// seats are full.
		/// </summary>
		TALKER m_crnt_chara_pos;
		/// <summary>
		/// The talker currently holding the text; TalkNext ends it before another talker speaks.
		/// </summary>
		TALKER m_crnt_talker;
		/// <summary>
		/// Turns true after a line has been typing for 0.15 s; only then does DisplaySerif show the
		/// whole line.
		/// </summary>
		bool enable_show_all = false;
		bool need_tap = true;

		public override bool NeedTapToFinishCommand 
		{
			get
			{
				return need_tap;
			}
		}

		public override void  Init ()
		{
			base.Init();
			// The first talker is taken as LEFT, so a first line on LEFT skips the EndTalk wait in
			// TalkNext.
			m_crnt_talker = TALKER.LEFT;
			m_crnt_chara_pos = TALKER.None;
		}

		public override IEnumerator Execute(ICommand command)
		{
			var cmd = (TalkCommand)command;
			need_tap = cmd.is_need_tap;
			TALKER next_talker = GetNextTalker(cmd);

			var itr = TalkNext(next_talker, command);
			while (itr.MoveNext()) yield return null;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			var cmd = (TalkCommand)command;
			TALKER next_talker = GetNextTalker(cmd);
			CHARA_POS cp = ToPosition(next_talker);
			
			// On skip the character is placed immediately, even if it is already on screen.
			m_hdl_put_chara.PutCharacter(cp, cmd.IdCharacter, immediate: true);
			
			m_crnt_talker = next_talker;
			if (next_talker == TALKER.LEFT || next_talker == TALKER.RIGHT)
				m_crnt_chara_pos = next_talker;
			
			m_prop.log.AddRecord(command, m_prop.serif_data);
			
			return true;
		}

		public IEnumerator TalkNext(TALKER next_talker, ICommand command)
		{
			enable_show_all = false;
			// Switching talkers closes the previous box and waits until it is inactive before the
			// next one speaks.
			if (next_talker != m_crnt_talker)
			{
				// End current talking
				m_prop.talkers[m_crnt_talker].EndTalk();

				// Wait for finish
				while (m_prop.talkers[m_crnt_talker].IsActive) yield return null;
			}

			if (next_talker != TALKER.NARRATION)
			{
				var cmd = (TalkCommand)command;
				var current_talker = GetCharacterTalker(cmd);
				// A character already held by some talker is not placed again; a new one goes on
				// the side picked for next_talker.
				if (current_talker == TALKER.None)
				{
					// キャラ振り分け
					CHARA_POS pos = ToPosition(next_talker);
                    m_hdl_put_chara.PutCharacter(pos, cmd.IdCharacter, immediate: false);
				}
			}

			// 喋らせる
			var next = m_prop.talkers[next_talker];
			// ReadyForTalk is followed by a wait on IsReadyToTalk before the text begins.
			next.ReadyForTalk(command);
            while (!next.IsReadyToTalk) yield return null;
			next.BeginTalk(command, m_prop.serif_data);
			
			m_crnt_talker = next_talker;
			if (next_talker == TALKER.LEFT || next_talker == TALKER.RIGHT)
				m_crnt_chara_pos = next_talker;

			// 履歴登録
			m_prop.log.AddRecord(command, m_prop.serif_data);


			// 裏技による文章即時表示を有効にするまで待つ。
			TimeCounter timer = new TimeCounter(0.15f);
			// While the line is typing, the show-all shortcut unlocks after 0.15 s.
			while(next.IsTalking)
			{
				if (timer.IsReached)
					enable_show_all = true;
				yield return null;
			}

			// 待ち時間
			if (NeedTapToFinishCommand)
				timer = new TimeCounter(0.1f);
			else
				timer = new TimeCounter(0.1f);

			// 台詞送りを待つ
			while (timer.IsReached == false)
			{
				yield return null;
			}

			if (NeedTapToFinishCommand)
				m_prop.talkers[m_crnt_talker].TalkingBox.ShowArrow();

			// Both branches of the pause above use 0.1 s, so the pause is the same with or without
			// a tap. The shortcut is switched off once the line is done.
			enable_show_all = false;
		}

		TALKER GetCharacterTalker(TalkCommand cmd)
		{
			TALKER current_talker = TALKER.None;
			// Returns the first talker whose CharacterID matches, or None when no talker holds the
			// character.
			foreach (var item in m_prop.talkers)
			{
				if (item.Value.CharacterID == cmd.IdCharacter)
				{
					current_talker = item.Key;
					break;
				}
			}
			return current_talker;
		}

		TALKER GetNextTalker(TalkCommand cmd)
		{
			// A character already shown keeps its talker; otherwise a free seat, or the alternate
			// one, is chosen.
			TALKER next_talker = GetCharacterTalker(cmd);
			if (next_talker == TALKER.None)
			{
				next_talker = GetAvailableTalker();
			}
			return next_talker;
		}

		
		TALKER GetAvailableTalker()
		{
			TALKER talker;
			// With both seats full, a last speaker on RIGHT gives LEFT. A last speaker on LEFT, or
			// no speaker yet, gives RIGHT.
			if (m_prop.characters[CHARA_POS.LEFT].IsEmpty)
				// 左キャラ空席
				talker = TALKER.LEFT;
			else if (m_prop.characters[CHARA_POS.RIGHT].IsEmpty)
				// 右キャラ空席
				talker = TALKER.RIGHT;
			else
				//現在左なら右、それ以外なら左
				talker = (m_crnt_chara_pos == TALKER.RIGHT) ? TALKER.LEFT : TALKER.RIGHT;
			return talker;
		}

		CHARA_POS ToPosition(TALKER talker)
		{
			// Only RIGHT maps to the right seat; LEFT and every other talker map to the left.
			return (talker == TALKER.RIGHT) ? CHARA_POS.RIGHT : CHARA_POS.LEFT;
		}

		public override void OnFinishTapInputed()
		{
            SeManager.PlaySE("SIM_18", 0.5f);
			// Hides the arrow that was shown when the line finished.
			m_prop.talkers[m_crnt_talker].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}

		public void DisplaySerif()
		{
			// Ignored during the first 0.15 s of a line and after the line finishes.
			if (!enable_show_all) 
				return;

			if (m_prop.talkers[m_crnt_talker].IsTalking)
			{
				var box = m_prop.talkers[m_crnt_talker].TalkingBox;
				// Shows the whole line at once by setting the box to its full TalkLines.
				box.SetText(box.TalkLines, false);
			}
		}

		public bool IsWaitingForTap()
		{
			// True once the current talker has finished typing.
			return false == m_prop.talkers[m_crnt_talker].IsTalking;
		}
	}

	// ==========================================================================
	public class TalkOutsideHandler : CommandHandler
	{
		bool need_tap = true;
		public override bool NeedTapToFinishCommand 
		{
			get {return need_tap;}
		}

		public override IEnumerator Execute(ICommand command)
		{
			var cmd = (TalkOutsideCommand)command;
			need_tap = cmd.is_need_tap;
			// The OUTSIDE talker speaks at once, with no switch away from the current talker and
			// no ready wait.
			var talker = m_prop.talkers[TALKER.OUTSIDE];
			talker.BeginTalk(command, m_prop.serif_data);

			m_prop.log.AddRecord(command, m_prop.serif_data);

			while (talker.IsTalking)
				yield return null;

			if (NeedTapToFinishCommand)
				m_prop.talkers[TALKER.OUTSIDE].TalkingBox.ShowArrow();
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.log.AddRecord(command, m_prop.serif_data);
			return true;
		}

		public override void OnFinishTapInputed()
		{
            SeManager.PlaySE("SIM_18", 0.5f);
			m_prop.talkers[TALKER.OUTSIDE].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}
	}

	// ==========================================================================
	public class TalkSysHandler : CommandHandler
	{
		bool need_tap = true;
		public override bool NeedTapToFinishCommand 
		{
			get {return need_tap;}
		}

		public override IEnumerator Execute(ICommand command)
		{
			var cmd = (TalkSystemCommand)command;

			var talker = m_prop.talkers[TALKER.TEXT_BOX];
			// ALIGNMENT.NONE closes the system box and needs no tap.
			if (cmd.position == ALIGNMENT.NONE)
			{
				need_tap = false;
				talker.EndTalk();
			}
			else
			{
				need_tap = cmd.is_need_tap;
				// 台詞親をセット
				var trs = talker.TalkingBox.transform;
				var node = m_prop.alignment_nodes[cmd.position];
				// The box is moved under the node for the requested alignment and centered on it
				// before speaking.
				trs.parent = node;
				trs.localPosition = Vector3.zero;

				// 台詞を喋らせる
				talker.BeginTalk(command, m_prop.serif_data);

				// 履歴登録
				m_prop.log.AddRecord(command, m_prop.serif_data);

				// 台詞送りを待つ
				while (talker.IsTalking) yield return null;

				if (NeedTapToFinishCommand)
					m_prop.talkers[TALKER.TEXT_BOX].TalkingBox.ShowArrow();
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.log.AddRecord(command, m_prop.serif_data);
			return true;
		}

		public override void OnFinishTapInputed()
		{
            SeManager.PlaySE("SIM_18", 0.5f);
			m_prop.talkers[TALKER.TEXT_BOX].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}
	}
}
