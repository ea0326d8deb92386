/*
 * Holds window content shown inside a FullWindow frame. The two factory methods create the frame,
 * parent the content under it, anchor it at the center of the chosen panel, register it with
 * UIManager and hide it until opening. SetDelegate must be called to route the frame's close
 * button and the open and close events here. While the window is open, the scene object is
 * disabled and the scene manager's mesh renderers are hidden. Closing re-enables them, replays
 * idle motions and waits for the fade-out before finishing.
 */
using UnityEngine;

public class FullWindowBase : WindowSystem
{
	public FullWindow m_full_window;

	private MeshRenderer[] models;

	public FullWindowBase()
	{
	}

	public static FullWindowBase CreateContentAndFullWindow(string path, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG)
	{
		FullWindow fullWindow = FullWindow.Create();
		Object original = ResourceLoader.Load(path);
		GameObject content = (GameObject)Object.Instantiate(original);
		content.transform.parent = fullWindow.m_bg_root;
		content.transform.localScale = Vector3.one;
		fullWindow.name = content.name + "_full_window";
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		fullWindow.gameObject.transform.parent = anchorTransform;
		fullWindow.gameObject.transform.localScale = Vector3.one;
		UIManager.Manage(fullWindow.gameObject, true);
		// The content must carry a FullWindowBase component, since its m_full_window is set
		// straight away.
		FullWindowBase window = content.GetComponent<FullWindowBase>();
		window.m_full_window = fullWindow;
		window.SetActiveFullWindow(false);
		return window;
	}

	public static FullWindowBase CreateFullWindow(GameObject content, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG)
	{
		FullWindow fullWindow = FullWindow.Create();
		content.transform.parent = fullWindow.m_bg_root;
		content.transform.localScale = Vector3.one;
		fullWindow.name = content.name + "_full_window";
		Transform anchorTransform = UIManager.GetAnchorTransform(panel, UIAnchor.Side.Center);
		fullWindow.gameObject.transform.parent = anchorTransform;
		fullWindow.gameObject.transform.localScale = Vector3.one;
		UIManager.Manage(fullWindow.gameObject, true);
		FullWindowBase window = content.GetComponent<FullWindowBase>();
		window.m_full_window = fullWindow;
		window.SetActiveFullWindow(false);
		return window;
	}

	public void SetDepth(GameObject content, UIWidget widget)
	{
		SetDepth(content, widget.depth);
	}

	/// <summary>
	/// Adds depth + 1 to each widget's own depth instead of replacing it, so relative order is kept
	/// and all widgets land above the given depth. For example, depth 10 moves widgets at 0 and 3
	/// to 11 and 14, and a second call adds the offset again.
	/// </summary>
	public void SetDepth(GameObject content, int depth)
	{
		foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>())
		{
			widget.depth += depth + 1;
		}
	}

	public void SetDelegate()
	{
		m_full_window.CloseButtonDelegate = OnFullWindowCloseButton;
		ClosedDelegate = (System.Action)System.Delegate.Combine(ClosedDelegate, new System.Action(OnClosed));
		OpenedDelegate = (System.Action)System.Delegate.Combine(OpenedDelegate, new System.Action(OnOpened));
	}

	protected override void OnOpen()
	{
		m_full_window.OpenFullWindow();
	}

	protected virtual void OnFullWindowCloseButton(GameObject go)
	{
		Close();
	}

	protected override void OnClose()
	{
		m_full_window.CloseFullWindow();
		// Finishing is deferred: WaitForAnimEnd calls Closing once the fader stops.
		m_Proc.Func = WaitForAnimEnd;
		if (SingletonBase<SceneObject>.Instance != null)
		{
			SingletonBase<SceneObject>.Instance.enabled = true;
		}
		// models is set only by OnOpened when a SceneManager exists. Without one, there is nothing
		// to restore.
		if (models == null)
		{
			return;
		}
		foreach (MeshRenderer meshRenderer in models)
		{
			// Renderers destroyed while the window was open are skipped.
			if (meshRenderer != null)
			{
				meshRenderer.gameObject.SetActive(true);
				foreach (SimChara simChara in meshRenderer.transform.GetComponentsInChildren<SimChara>())
				{
					simChara.PlayIdleMotion();
				}
			}
		}
	}

	private void WaitForAnimEnd()
	{
		if (!m_full_window.m_fader.IsFading)
		{
			Closing();
		}
	}

	protected virtual void OnOpened()
	{
		if (SingletonBase<SceneObject>.Instance != null)
		{
			SingletonBase<SceneObject>.Instance.enabled = false;
		}
		if (!(SingletonBase<SceneManager>.Instance != null))
		{
			return;
		}
		// Collected at open time so OnClose re-enables these same objects.
		models = SingletonBase<SceneManager>.Instance.gameObject.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in models)
		{
			meshRenderer.gameObject.SetActive(false);
		}
	}

	protected virtual void OnClosed()
	{
		// Clearing both delegates means SetDelegate must be called again before the window is
		// reused.
		ClosedDelegate = null;
		OpenedDelegate = null;
		SetActiveFullWindow(false);
	}

	public void DestroyFullWindow()
	{
		UIManager.DestroyUIObject(m_full_window.gameObject);
	}

	public void SetActiveFullWindow(bool active)
	{
		m_full_window.gameObject.SetActive(active);
	}
}
