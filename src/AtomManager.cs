/*
 * Base for a reward flow run as a per-frame state machine: Start sets Init into a Procedure, and
 * Update executes the current step. Init registers the scheme settings with AppPreference and,
 * when AtomHandler.AnalyzeCustomScheme returns true, moves to WaitAnalyze, which waits for
 * AtomHandler.IsReady before moving to SendURLScheme. Pending schemes live in one PlayerPrefs
 * string split by the delimiter. SendURLScheme sends the first one through AtomReward and erases
 * it only when the callback reports completion, then tries the next. Returning from pause restarts
 * at Init unless a request is busy.
 */
using UnityEngine;
using System;


public abstract class AtomManager : SingletonBase<AtomManager>
{
	public abstract bool AtomReward(string urlScheme, Action<bool> resultCallback);
	public abstract bool IsRequestBusy();
	public abstract bool IsRewardProcessReady();
	
	protected AtomManager(){}
	
    public virtual string CustomScheme{get{return "sen-no-kaizoku.tw.atom";}}
    public virtual string PrefsKeyCustomScheme{get{return "AtomScheme";}}
    public virtual string CustomSchemeDelimiter{get{return ";";}}

	Procedure m_Proc = new Procedure(null);

	protected virtual void Start()
	{
		m_Proc.Func = Init;
	}

	protected virtual void Update()
	{
		m_Proc.Execute();
	}
	
	protected virtual void OnApplicationPause (bool pauseStatus) 
	{
		if (!pauseStatus)
		{
			//FBやLineX的なもろもろから戻ってきた場合もプロセス再アクティベートが発生する可能性があるが、
			//それに関しては報酬の不正付与が発生しない限りスルー。
			if (!IsRequestBusy())
			{
				m_Proc.Func = Init;
			}
		}
	}

	/// <summary>
	/// Returns the first non-empty entry, or null when the key is missing or holds only delimiters.
	/// For example, "a;;b" gives "a".
	/// </summary>
	public string GetURLScheme()
	{
        string ret = null;

        if (PlayerPrefs.HasKey(PrefsKeyCustomScheme))
        {
            string[] split = PlayerPrefs.GetString(PrefsKeyCustomScheme).Split(new string[] { CustomSchemeDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length > 0)
            {
                ret = split[0];
            }
        }

	    return ret;
	}

    /// <summary>
    /// Removes every copy of the scheme and deletes the key when nothing is left. For example,
    /// erasing "a" from "a;b;a" stores "b".
    /// </summary>
    public void EraseURLScheme(string url_scheme)
    {
        if (PlayerPrefs.HasKey(PrefsKeyCustomScheme))
        {
            string[] split = PlayerPrefs.GetString(PrefsKeyCustomScheme).Split(new string[] { CustomSchemeDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            string[] update = Array.FindAll(split, s => { return s != url_scheme; });
            if (update.Length == 0)
            {
                PlayerPrefs.DeleteKey(PrefsKeyCustomScheme);
            }
            else
            {
                PlayerPrefs.SetString(PrefsKeyCustomScheme, string.Join(CustomSchemeDelimiter, update));
            }
        }
    }
	
	void Init()
	{
        AppPreference.SetAtomDef(CustomScheme, PrefsKeyCustomScheme, CustomSchemeDelimiter);
		if ( AtomHandler.AnalyzeCustomScheme() )
		{
			m_Proc.Func = WaitAnalyze;
		}
	}
	
	void WaitAnalyze()
	{
		if ( AtomHandler.IsReady() )
		{
			m_Proc.Func = SendURLScheme;
		}
	}

	void SendURLScheme()
	{
		if (!IsRewardProcessReady())
		{
			return;
		}
		var url = GetURLScheme();
		if ( url != null)
		{
			if (AtomReward(url, (bool transactionComplete) =>
			{
				if (transactionComplete)
				{
					EraseURLScheme(url);
					m_Proc.Func = SendURLScheme;
				}
			}
			))
			{
				m_Proc.Func = null;
			}
		}
		else
		{
			m_Proc.Func = null;
		}
	}

    protected override void OnSingletonAwake()
    {}

    protected override void OnSingletonDestroy()
    {}
}
