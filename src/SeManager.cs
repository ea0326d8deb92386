/*
 * Plays sound effects from the "SE" cue sheet over a fixed ring of CriAtomSource channels.
 * Initialize must succeed first: it loads the sheet, creates one child object per channel and
 * reads the SE setting. Until then, play calls return -1 and stop calls do nothing. Each play
 * takes the next channel in round-robin order and returns its index, which the status checks
 * accept. A jingle also remembers its channel and attenuates the BGM.
 */
using UnityEngine;

/// <summary>
/// SE再生マネージャー
/// CriAtomWrapperクラスを使用しSEをロード済みでなければロードし再生する
/// </summary>
public class SeManager {

	/// <summary>
	/// With eight channels, the ninth play call reuses channel 0.
	/// </summary>
	public const int MAX_SE_CHANNEL = 8;
	static private bool m_initialized;
	static CriAtomSource[] m_AtomSourceList;
	/// <summary>
	/// Index of the channel the next play will use; it wraps from 7 back to 0.
	/// </summary>
	static int m_curAtomSource;
	static bool m_enable = false;
	static CriAtomExAcb m_acb;

	/// <summary>
	/// Channel of the last jingle, or -1 when none is tracked; IsJinglePlaying resets it once the
	/// jingle ends.
	/// </summary>
	static int m_jingle = -1;

	public static void SetEnable(bool b)
	{
		m_enable = b;
	}

	/// <summary>
	/// SE再生 ロード済でなければファイルからロードして再生
	/// </summary>
	/// <param name="se_name">SE名</param>
	static public int PlaySE( string se_name )
	{
		return _PlaySE( se_name );
	}

	static public int PlaySE( string se_name, float volume )
	{
		return _PlaySE( se_name, volume );
	}

	//--------------------------------
	// ジングル
	//--------------------------------
	static public int PlayJingle(string se_name, bool continuous = false)
	{
		// When SE is disabled or not initialized, this stores -1, so IsJinglePlaying reports false
		// while the BGM is still attenuated.
		m_jingle = _PlaySE( se_name );

		BgmManager.Attenuate(true, continuous); //ジングル再生時はBGM Attenuate

		return m_jingle;
	}

	static public bool IsJinglePlaying()
	{
		if( m_jingle == -1 )
		{
			return false;
		}

		// Prep counts as playing, so a jingle that is still preparing is not reported as finished.
		bool	ret = ( ( m_AtomSourceList[m_jingle].status == CriAtomSource.Status.Playing )
					||  ( m_AtomSourceList[m_jingle].status == CriAtomSource.Status.Prep ) );
		if(!ret)
		{
			m_jingle = -1;
		}
		return ret;
	}

	//再生中のSEがあるかチェック（外部からのflg管理を忘れた場合でも大丈夫なように）
	static public bool IsSePlaying(string se_name)
	{
		// Every source with a matching cue name is checked.
		foreach( CriAtomSource source in m_AtomSourceList )
		{
			// _PlaySE overwrites cueName, so a reused channel answers only for its latest sound.
			if(source.cueName == se_name)
			{
				bool ret = (( source.status == CriAtomSource.Status.Playing )
					||  ( source.status == CriAtomSource.Status.Prep ));

				if( ret )
					return true;
			}
		}


		return false;
	}


	static public bool IsSePlaying(int index)
	{
		// Same Playing-or-Prep test as IsJinglePlaying, applied to a channel index returned by
		// PlaySE.
		bool ret = ( ( m_AtomSourceList[index].status == CriAtomSource.Status.Playing )
					||  ( m_AtomSourceList[index].status == CriAtomSource.Status.Prep ) );

		return ret;
	}
	

	//------------------------------------------------------------
	// 定型SE
	static public void PlaySelect()
	{
		PlaySE( "SIM_09" );
	}

	static public void PlaySpecialSelect()
	{
		PlaySE( "SIM_15" );
	}

	static public void PlayCancel()
	{
		PlaySE( "SIM_10" );
	}

	static public void PlayOpenWindow()
	{
		PlaySE( "SIM_18" );
	}

	static public void PlayUseGem()
	{
		PlaySE( "SIM_13" );
	}

	//------------------------------------------------------------

	/// <summary>
	/// SE停止
	/// </summary>
	static public void StopSE( string se_name )
	{
		_StopSE( se_name );
	}

	static public void StopSE()
	{
		_StopSE();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	static public void Initialize()
	{
		if( m_initialized )
			return;

		CriAtomWrapper.LoadSE( "SE" );
		// On failure m_initialized stays false, so a later Initialize call retries the load.
		if( CriAtom.GetCueSheet( "SE" ) == null )
		{
			Debug.LogWarning("SECueSheet Load Failed.");
			return;
		}

		// チャンネル作成
		m_AtomSourceList = new CriAtomSource[ MAX_SE_CHANNEL ];
		int i;
		for( i = 0; i < MAX_SE_CHANNEL; ++i )
		{
			// The two-digit format names the channels SE_00 to SE_07.
			GameObject go = new GameObject( string.Format( "SE_{0:D2}", i ) );

			// Channels go under the "sound" child of StaticManager when it exists, otherwise under
			// that of SystemRoot.
			if(SingletonBase<StaticManager>.Instance == null)
				go.transform.parent = SystemRoot.Instance.transform.FindChild("sound");
			else
				go.transform.parent = StaticManager.Instance.transform.FindChild("sound");

			CriAtomSource atomSource = go.AddComponent<CriAtomSource>();
			atomSource.cueSheet = "SE";
			m_AtomSourceList[ i ] = atomSource;
		}

		m_acb = CriAtom.GetAcb( "SE" );
		m_initialized = true;

		// This replaces any value set through SetEnable before initialization.
		m_enable = GameFunction.IsEnabled_SE();
	}

	/// <summary>
	/// SE再生のサブ
	/// </summary>
	/// <param name="se_name">SE name.</param>
	static private int _PlaySE( string se_name, float volume = 1.0f )
	{
		if( !m_initialized )
			return -1;

		if( !m_enable )
			return -1;

		// Round-robin example: with the cursor at 7, this call plays on channel 7 and the cursor
		// wraps to 0.
		int index = m_curAtomSource;

		CriAtomSource source = m_AtomSourceList[ index ];
		source.volume = volume;
		// Recording the cue lets name-based stop and status checks find this channel.
		source.cueName = se_name;
		source.Play( se_name );

		// 最終チャンネル処理
		if( ( ++m_curAtomSource ) >= m_AtomSourceList.Length )
			m_curAtomSource = 0;

			return index;
	}

	static private void _StopSE()
	{
		if( !m_initialized )
			return;

		foreach( CriAtomSource source in m_AtomSourceList )
		{
			source.Stop();
		}
	}

	static private void _StopSE( string name )
	{
		if( !m_initialized )
			return;

		foreach( CriAtomSource source in m_AtomSourceList )
		{
			// Only channels whose last cue matches are stopped; the others keep playing.
			if(source.cueName == name)
				source.Stop();
		}
	}
}
