/*
 * Shows the battle clock and countdown. Each Exec reads one of three game-param timers, chosen by
 * m_time_mode, and formats it into timeLeft. In BATTLE mode, whenever the whole second changes, it
 * looks for a SprDef with that secondsAt, lights its labels and shows its number for DRAW_TIME
 * seconds. It also hides the battle-start animation once it stops. Init resets the mode to WAIT,
 * and SetBattleWaitMode and SetBattleMode move it on.
 */
using UnityEngine;
using System;

public class UITimeKeeper : BtlUIComponent
{
	[Serializable]
	public class SprDef
	{
		/// <summary>
		/// secondsAt is matched against the whole seconds left. draw_flag is indexed by
		/// TIME_DRAW_OBJ, and entries at MAX or beyond are ignored.
		/// </summary>
		public int secondsAt;
		public int no;
		public bool[] draw_flag;
	}

	public enum TimeCount
	{
		Finish = 0,
		One,
		Two,
		Three,
		Four,
		Five,

		TenSec,
		ThirtySec,
		OneMinuit,
		Start
	}

	public static int BATTLE_START_SEC = 9999;
	public static float DRAW_TIME = 2f;


	public enum TIME_MODE
	{
		WAIT,
		BATTLE_WAIT,
		BATTLE
	}

	public enum TIME_DRAW_OBJ
	{
		CENTER = 0,
		LEFT,
		RIGHT,
		FINISH,
		MAX,
	}

	public SprDef[] countDowns;
	public Animation animCountDown;

	public UILabel[] time_draw_obj;
	public UILabel timeLeft;
	public UILabel timeLabel;

	public Animation battleStartAnim;			// 戦闘開始時アニメーション

	private string defTimeLeftText;
	private int preSec;
	public TIME_MODE m_time_mode;
	private float m_draw_timer = 0.0f;

	void Awake()
	{
		// Keeps the label's authored text as the format string, with {0} as minutes and {1} as
		// seconds, before Exec starts overwriting it.
		this.defTimeLeftText = this.timeLeft.text;
	}

	public override void Init()
	{
		m_time_mode = TIME_MODE.WAIT;
		for (int i = 0; i < time_draw_obj.Length; i++)
		{
			time_draw_obj[i].enabled = false;
		}
		// time_draw_obj needs at least four entries, because FINISH is index 3.
		time_draw_obj[(int)TIME_DRAW_OBJ.LEFT].text = Localization.Get("BTL_TIME_LEFT");
		time_draw_obj[(int)TIME_DRAW_OBJ.RIGHT].text = Localization.Get("BTL_TIME_RIGHT");
		time_draw_obj[(int)TIME_DRAW_OBJ.FINISH].text = Localization.Get("BTL_TIME_FINISH");

		battleStartAnim.gameObject.SetActive(false);
	}

	public override void Exec()
	{
		TimeSpan time;
		SetTimerText(out time);

		if (m_time_mode == TIME_MODE.BATTLE)
		{
			// Fires once per second boundary: 30.9 and then 29.9 truncate to 30 and 29, which
			// triggers DoCountDown(29). preSec is updated in every mode, so the first BATTLE frame
			// fires only if its second differs from the last wait value.
			if (this.preSec != (int)time.TotalSeconds)
			{
				DoCountDown((int)time.TotalSeconds);
			}
		}
		preSec = (int)time.TotalSeconds;

		// While the timer runs, the countdown labels stay visible; when it reaches zero or below,
		// all of them are hidden.
		if (m_draw_timer > 0.0f)
		{
			m_draw_timer -= BtlFunc.GetFrameTime();
			if (m_draw_timer <= 0.0f)
			{
				for (int i = 0; i < time_draw_obj.Length; i++)
				{
					time_draw_obj[i].enabled = false;
				}
			}
		}

		ExecBattleStartAnim();
	}

	void DoCountDown(int sec)
	{
		foreach (SprDef d in countDowns)
		{
			if (d.secondsAt == sec)
			{
				for (int i = 0; i < d.draw_flag.Length; i++)
				{
					if (i < (int)TIME_DRAW_OBJ.MAX)
					{
						time_draw_obj[i].enabled = d.draw_flag[i];
					}
				}
				time_draw_obj[(int)TIME_DRAW_OBJ.CENTER].text = d.no.ToString();
				m_draw_timer = DRAW_TIME;

				if (animCountDown != null)
				{
					animCountDown.Stop();
					// Stopping first makes the clip restart from its beginning even if it is still
					// playing.
					animCountDown.Play(animCountDown.clip.name);
				}
				// Only the first SprDef with a matching secondsAt is used.
				break;
			}
		}
	}

	public void SetBattleMode()
	{
		m_time_mode = TIME_MODE.BATTLE;
	}

	public void SetBattleWaitMode()
	{
		m_time_mode = TIME_MODE.BATTLE_WAIT;
	}

	public void SetTimeLabel()
	{
		if (m_time_mode == TIME_MODE.WAIT || m_time_mode == TIME_MODE.BATTLE_WAIT)
		{
			timeLabel.text = Localization.Get("BTL_TIME_START_WAIT");
		}
		else
		{
			timeLabel.text = Localization.Get("BTL_TIME_BATTLE");
		}
	}

	public void SetBattleStart()
	{
		battleStartAnim.gameObject.SetActive(true);
		battleStartAnim.Play("BattleStart");
	}

	void SetTimerText(out TimeSpan time)
	{
		BtlMain btlMain = BtlMain.GetBtlMain();

		float timer = 0;

		if (m_time_mode == TIME_MODE.WAIT)
		{
			timer = btlMain.m_game_param.m_wait_timer;
		}
		else if (m_time_mode == TIME_MODE.BATTLE_WAIT)
		{
			timer = btlMain.m_game_param.m_battle_wait_timer;
		}
		else
		{
			timer = btlMain.m_game_param.m_timer;
		}

		time = TimeSpan.FromSeconds(timer);
		this.timeLeft.text = FormatToTimeLeftText(time, this.defTimeLeftText);
	}

	void ExecBattleStartAnim()
	{
		if (battleStartAnim.gameObject.activeSelf)
		{
			if (!battleStartAnim.isPlaying)
			{
				battleStartAnim.gameObject.SetActive(false);
			}
		}
	}

	public static string FormatToTimeLeftText(float timer, string format)
	{
		TimeSpan time = TimeSpan.FromSeconds(timer);
		return FormatToTimeLeftText(time, format);
	}

	public static string FormatToTimeLeftText(TimeSpan time, string format)
	{
		// Seconds are padded to two digits, while minutes are not padded and hours are dropped:
		// 3725 seconds (1h 2m 5s) formats with 2 and "05".
		string sec = (time.Seconds < 10 ? "0" + time.Seconds.ToString() : time.Seconds.ToString());
		string str = String.Format(format, time.Minutes, sec);
		return str;
	}
}
