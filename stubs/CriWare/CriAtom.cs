// Stand-in for CRI ADX2 (CriAtom, CriAtomEx, CriAtomSource, CriWareInitializer): silent; a played source ends after one frame.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomExAcb
{
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
	public CriAtomExAcb acb = new CriAtomExAcb();
}

public static class CriAtom
{
	static readonly Dictionary<string, CriAtomCueSheet> s_cueSheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		s_cueSheets[name] = sheet;
		return sheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return s_cueSheets.TryGetValue(name, out sheet) ? sheet : null;
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		return sheet != null ? sheet.acb : null;
	}

	public static void RemoveCueSheet(string name)
	{
		s_cueSheets.Remove(name);
	}
}

public static class CriAtomEx
{
	public static bool RegisterAcf(object binder, string acfPath)
	{
		return true;
	}
}

public static class CriAtomExCategory
{
	public static void SetVolume(string name, float volume)
	{
	}

	public static void Mute(string name, bool mute)
	{
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet = "";
	public string cueName = "";
	public float volume = 1f;
	int m_playFrame = -1;

	// Playing during the frame of Play, PlayEnd after it, Stop before any Play or after Stop.
	public Status status
	{
		get
		{
			if (m_playFrame < 0) return Status.Stop;
			return Time.frameCount <= m_playFrame ? Status.Playing : Status.PlayEnd;
		}
	}

	public void Play()
	{
		Play(cueName);
	}

	public void Play(string cueName)
	{
		this.cueName = cueName;
		m_playFrame = Time.frameCount;
	}

	public void Stop()
	{
		m_playFrame = -1;
	}
}

public class CriWareInitializer : MonoBehaviour
{
	// The stand-in needs no start-up, so the library always counts as initialised.
	public static bool IsInitialized()
	{
		return true;
	}
}
