/*
 * Singleton scene base: loading always reports complete, and reboot handling does nothing.
 */
using UnityEngine;

public class SceneObject : SingletonBase<SceneObject>
{
	public virtual bool IsSceneLoadCompleted()
	{
		return( true );
	}
	public virtual void OnRebootTransition()
	{
	}
}
