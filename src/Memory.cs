/*
 * Reports memory figures in kilobyte units: the total comes from SystemInfo, while the free and
 * used figures are read through Java objects that Start creates, so FreeMemory and UseMemory need
 * Start to have run first.
 */
using UnityEngine;

public class Memory : SingletonBase<Memory>
{
	private bool m_Disable;

	private static AndroidJavaObject m_AndroidPlugin = null;
	private static AndroidJavaObject m_JavaRuntime;

	public bool disable
	{
		get { return this.m_Disable; }
		set
		{
			if (this.m_Disable != value)
			{
				this.m_Disable = value;
				if (this.m_Disable)
				{
				}
			}
		}
	}

	private void Start()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		obj_Activity.Call<AndroidJavaObject>("getSystemService", "activity");

		AndroidJavaClass cls_MemoryChecker = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.MemoryChecker");

		m_AndroidPlugin = cls_MemoryChecker.CallStatic<AndroidJavaObject>("instance", obj_Activity);
		m_JavaRuntime = new AndroidJavaObject("java.lang.Runtime");
	}
	
	protected override void OnSingletonAwake()
	{
	}
	
	protected override void OnSingletonDestroy()
	{
	}

	public static int TotalMemory()
	{
		// systemMemorySize is in megabytes, so 2048 becomes 2097152 kilobytes.
		return SystemInfo.systemMemorySize * 1024;
	}
	
	public static int FreeMemory()
	{
		return m_AndroidPlugin.Call<int>("_getFreeMemory") / 1024;
	}

	public static int UseMemory()
	{
		// The long returned from Java is cast to int before the division by 1024.
		return (int)m_JavaRuntime.Call<long>("totalMemory") / 1024;
	}
}
