using System;
using UnityEngine;

public class AnimationEventReciever : MonoBehaviour
{
	public bool enable_se = true;

	public event Action<string> onAnimationEvent;

	/// <summary>
	/// Events are dropped when no listener is attached.
	/// </summary>
	public void OnEvent(string param)
	{
		if (null != onAnimationEvent) {
			onAnimationEvent(param);
		}
	}

	public void OnSe(string se_name)
	{
		// Sound events are ignored when enable_se is false.
		if( enable_se ){
			SeManager.PlaySE(se_name);
		}
	}
}
