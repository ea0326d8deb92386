/*
 * On click, clears the "tobe_continue" UI group once the legacy animation has finished; clicks
 * during playback are ignored.
 */
using UnityEngine;

public class MapToBeContinued : MonoBehaviour
{
	public UIEventListener m_listener;
	void Start()
	{
		m_listener.onClick = OnClick;
	}

	private void OnClick(GameObject go)
	{
		if (animation.isPlaying)
		{
			return;
		}

		UIManager.ClearGroup("tobe_continue");
	}
}
