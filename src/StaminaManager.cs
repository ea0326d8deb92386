/*
 * Each frame, recomputes current stamina and PvP cost from the server-given time at which each
 * becomes full, writes the predicted value back to user data and builds a localized countdown
 * string. Both halves follow the same steps: reload the target time when the server value changes,
 * clamp now to that time, derive remaining seconds and the value, and rebuild the text when the
 * countdown moves or an update was flagged. IsStaminaUpdate and IsBPUpdate report a pending change
 * once and then clear it, so only the first poller sees each change. Nothing runs until user data
 * is ready and the intro tutorial is done.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------------------------

/// <summary>
/// スタミナ管理クラス
/// </summary>
public class StaminaManager
: SingletonBase<StaminaManager>
{

	//-----------------------------------------------------------------------------

	/// <summary>
	/// 最大スタミナまでの残り時間文字列
	/// </summary>
	static public string s_stamina_remain_text = string.Empty;


	//-----------------------------------------------------------------------------

	/// <summary>
	/// 前回表示の経過時間（秒）
	/// 同じ文字列で更新されない様にする為
	/// </summary>
	static int m_stamina_remain_time_old = 0;


	/// <summary>
	/// スタミナ最大になる時間
	/// </summary>
	long m_stamina_max_time;


	/// <summary>
	/// スタミナ最大になるDateTime
	/// </summary>
	DateTime m_stamina_max_datetime;


	/// <summary>
	/// スタミナ更新
	/// </summary>
	static bool m_is_stamina_update = false;

	/// <summary>
	/// 最大更新用
	/// </summary>
	/// <returns></returns>
	static public bool IsStaminaUpdate()
	{
		// Read-and-clear: a true result consumes the flag.
		if(m_is_stamina_update)
		{
			m_is_stamina_update = false;
			return true;
		}
		return false;
	}

	//-----------------------------------------------------------------------------

	/// <summary>
	/// 最大ＰＶＰコスト時点までの残り時間文字列
	/// </summary>
	static public string s_bp_remain_text = string.Empty;


	/// <summary>
	/// 前回表示の経過時間（秒）
	/// 同じ文字列で更新されない様にする為
	/// </summary>
	static int m_bp_remain_time_old = 0;


	/// <summary>
	/// ＢＰ最大になる時間
	/// </summary>
	long m_bp_max_time;


	/// <summary>
	/// ＢＰ最大になるDateTime
	/// </summary>
	DateTime m_bp_max_datetime;


	/// <summary>
	/// ＢＰ更新
	/// </summary>
	static bool m_is_bp_update = false;

	/// <summary>
	/// 最大更新用
	/// </summary>
	/// <returns></returns>
	static public bool IsBPUpdate()
	{
		// Same read-and-clear behaviour as IsStaminaUpdate.
		if(m_is_bp_update)
		{
			m_is_bp_update = false;
			return true;
		}
		return false;
	}

	//-----------------------------------------------------------------------------

	private void Start()
	{
		// 最大時刻の初期化
		m_stamina_max_datetime	= TimeUtil.Now;
		// Both flags start raised so the first poll refreshes the display.
		m_is_stamina_update		= true;

		m_bp_max_datetime	= TimeUtil.Now;
		m_is_bp_update		= true;
	}


	private void Update()
	{
		// User data fields are read below, so the update waits until they are loaded.
		if( !UserDataManager.IsReady )
		{
			return;
		}

		// チュートリアル中は処理しない
		if( !TutorialManager.IsIntroDone )
		{
			return;
		}
		
		//==============================================
		// スタミナの復活計算
		//==============================================

		// サ終タイミングでデータがnullになることがあり
		// フラグ処理もここで行うとおかしくなるので切り出しちゃった。
		if(m_stamina_max_time != UserDataManager.Param.stamina_max_time )
		{
			// The target time is converted only when the server value changes, and the change is
			// flagged.
			m_stamina_max_time = UserDataManager.Param.stamina_max_time;
			m_stamina_max_datetime = TimeUtil.GetDateTime( m_stamina_max_time );
			m_is_stamina_update = true;
		}		

		// 最大値以外の状態の場合、復活計算を行う
		if( UserDataManager.Param.stamina < UserDataManager.Param.stamina_max )
		{
			// 現在時刻と最大時刻の早いほうを取る
			DateTime now = TimeUtil.Now;
			// Clamping now to the target keeps the span non-negative; after the target time,
			// total_sec is 0.
			if( m_stamina_max_datetime < now )
			{
				now = m_stamina_max_datetime;
			}

			// 残り時間を取得
			TimeSpan ts = m_stamina_max_datetime - now;
			int total_sec = (int)ts.TotalSeconds;

			// 回復量を取得(最大値に会わせるか余りがあるかで切り上げ計算をしないと思わぬ挙動を起こす)
			int recovery = UserDataManager.Param.stamina_recovery_sec;
			// Ceiling division: with max 100 and 300 s per point, 601 s left gives (601+299)/300 =
			// 3, so 97; 600 s gives 2, so 98; 0 s gives 100.
			int stamina = UserDataManager.Param.stamina_max - ((total_sec + (recovery - 1)) / recovery );

			// 計算値が現在値と異なれば、値を更新する
			// フリーズ対策１：値を予測し、仮の更新
			if(stamina != UserDataManager.Param.stamina || m_stamina_remain_time_old > total_sec ) {
				UserDataManager.Param.stamina = stamina; 
				m_is_stamina_update = true;
			}


			// 文字列を作成
			if( total_sec - m_stamina_remain_time_old >= 1 || m_is_stamina_update )
			{
				// Format by size: below 60 s seconds, below 3600 s minutes, below 86400 s hours,
				// otherwise days; 3599 s uses minutes and 3600 s hours.
				string txt = string.Empty;

				// 秒単位のみ
				if( total_sec < 60 )
				{
					txt = Localization.Get("STAMINA_REMAIN_SEC");
				}
					// 分単位のみ
				else if( total_sec < 60 * 60 )
				{
					txt = Localization.Get("STAMINA_REMAIN_MIN");
				}
					// 時単位のみ
				else if( total_sec < 60 * 60 * 24 )
				{
					txt = Localization.Get("STAMINA_REMAIN_HOUR");
				}
					// 日単位のみ
				else
				{
					txt = Localization.Get("STAMINA_REMAIN_DAY");
				}

				// The remaining span is added to DateTime(0) so the chosen pattern formats it as
				// clock components.
				s_stamina_remain_text = new DateTime(0).Add( ts ).ToString( txt );
				
				// Remembered so the next frame can tell whether the countdown moved.
				m_stamina_remain_time_old = total_sec;
			}
		}
		else
		{
			// At or above maximum no countdown is shown.
			s_stamina_remain_text = string.Empty;
		}
		


		//==============================================
		// ＰＶＰコストの復活計算
		//==============================================

		// サ終タイミングでデータがnullになることがあり
		// フラグ処理もここで行うとおかしくなるので切り出しちゃった。
		if(m_bp_max_time != UserDataManager.Param.pvp_cost_max_time )
		{
			// Same reload rule as stamina, applied to the PvP cost target time.
			m_bp_max_time = UserDataManager.Param.pvp_cost_max_time;
			m_bp_max_datetime = TimeUtil.GetDateTime( m_bp_max_time );
			m_is_bp_update = true;
		}		
		
		// 最大値以外の状態の場合、復活計算を行う
		if( UserDataManager.Param.pvp_cost < UserDataManager.Param.pvp_cost_max )
		{
			// 現在時刻と最大時刻の早いほうを取る
			DateTime now = TimeUtil.Now;
			if( m_bp_max_datetime < now )
			{
				now = m_bp_max_datetime;
			}

			// 残り時間を取得
			TimeSpan ts = m_bp_max_datetime - now;
			int total_sec = (int)ts.TotalSeconds;

			// 回復量を取得(最大値に会わせるか余りがあるかで切り上げ計算をしないと思わぬ挙動を起こす)
			int recovery = UserDataManager.Param.pvp_cost_recovery_sec;
			// Same ceiling formula as stamina, using the PvP cost maximum and recovery seconds.
			int bp = UserDataManager.Param.pvp_cost_max - ((total_sec + (recovery - 1)) / recovery );

			// 計算値が現在値と異なれば、値を更新する
			// フリーズ対策１：値を予測し、仮の更新
			if(bp != UserDataManager.Param.pvp_cost || m_bp_remain_time_old > total_sec ) {
				UserDataManager.Param.pvp_cost = bp; 
				m_is_bp_update = true;
			}


			// 文字列を作成
			if( total_sec - m_bp_remain_time_old >= 1 || m_is_bp_update )
			{
				string txt = string.Empty;

				// 秒単位のみ
				if( total_sec < 60 )
				{
					txt = Localization.Get("STAMINA_REMAIN_SEC");
				}
					// 分単位のみ
				else if( total_sec < 60 * 60 )
				{
					txt = Localization.Get("STAMINA_REMAIN_MIN");
				}
					// 時単位のみ
				else if( total_sec < 60 * 60 * 24 )
				{
					txt = Localization.Get("STAMINA_REMAIN_HOUR");
				}
					// 日単位のみ
				else
				{
					txt = Localization.Get("STAMINA_REMAIN_DAY");
				}

				// The PvP text reuses the stamina format keys.
				s_bp_remain_text = new DateTime(0).Add( ts ).ToString( txt );
				
				m_bp_remain_time_old = total_sec;
			}
		}
		else
		{
			// PvP cost at maximum clears its countdown text.
			s_bp_remain_text = string.Empty;
		}
	}
}
