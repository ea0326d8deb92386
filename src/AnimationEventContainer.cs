using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimationEventParameter
{
	public int intParameter;
	public string stringParameter;
	public float floatParameter;
}

public class AnimationEventContainer : MonoBehaviour
{
	public string functionName;
	public List<AnimationEventParameter> m_tag; 
	public List<float> m_time;

	/// <summary>
	/// Returns the time paired with the first matching tag; m_time must be at least as long as
	/// m_tag.
	/// </summary>
	public float GetEventFrame_Int(int tag)
	{
		for (int i = 0; i < m_tag.Count; i++) {
			if (m_tag[i].intParameter == tag)
				return m_time[i];
		}
		// 0 means not found, indistinguishable from a real time of 0.
		return 0;
	}

	public float GetEventFrame_String(string tag)
	{
		for (int i = 0; i < m_tag.Count; i++) {
			if (m_tag[i].stringParameter == tag)
				return m_time[i];
		}
		return 0;
	}

	public float GetEventFrame_Float(float tag)
	{
		for (int i = 0; i < m_tag.Count; i++) {
			if (m_tag[i].floatParameter == tag)
				return m_time[i];
		}
		return 0;
	}
}
