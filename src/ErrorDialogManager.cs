/*
 * Shows error dialogs one at a time. Requests are queued, and Open shows the head of the queue
 * only when no dialog is up. It chains Closed onto that dialog's closed callback, so the next
 * request opens when the current one closes. The queue and flag are static and are reset whenever
 * UIManager raises its initialization delegate, hooked in the static constructor.
 */
using System.Collections.Generic;

public class ErrorDialogManager
{
	public class Data
	{
		public string message;

		public System.Action opened;

		public System.Action closed;

		public System.Action okButton;

		public System.Action cancelButton;

		public string okText;

		public string cancelText;

		public Data(string message, System.Action opened, System.Action closed, System.Action okButton, System.Action cancelButton, string okText, string cancelText)
		{
			this.message = message;
			this.opened = opened;
			this.closed = closed;
			this.okButton = okButton;
			this.cancelButton = cancelButton;
			this.okText = okText;
			this.cancelText = cancelText;
		}
	}

	private static Queue<Data> m_RequestQueue;

	private static bool m_Opened;

	static ErrorDialogManager()
	{
		m_RequestQueue = new Queue<Data>();
		// The hook is added once, the first time this class is used.
		UIManager.InitializedDelegate = (System.Action)System.Delegate.Combine(UIManager.InitializedDelegate, new System.Action(Initialize));
	}

	public static void RequestSimple(string message, System.Action opened, System.Action closed, System.Action okButton, string okText)
	{
		// A simple request carries no button actions and no cancel text, only the OK label.
		Request(message, opened, closed, null, null, okText, null);
	}

	public static void RequestConfirm(string message, System.Action opened, System.Action closed, System.Action closeButton, System.Action okButton, System.Action cancelButton, string okText, string cancelText)
	{
		Request(message, opened, closed, okButton, cancelButton, okText, cancelText);
	}

	private static void Request(string message, System.Action opened, System.Action closed, System.Action okButton, System.Action cancelButton, string okText, string cancelText)
	{
		Data req = new Data(message, opened, closed, okButton, cancelButton, okText, cancelText);
		Request(req);
	}

	private static void Request(Data req)
	{
		m_RequestQueue.Enqueue(req);
		Open();
	}

	private static void Open()
	{
		// Called after every enqueue and every close. The flag keeps further requests waiting
		// until the current dialog's closed callback fires.
		if (!m_Opened && m_RequestQueue.Count > 0)
		{
			Data data = m_RequestQueue.Dequeue();
			// Closed is appended after the caller's callback, so the caller's code runs before the
			// next dialog opens. A null closed becomes just Closed.
			data.closed += Closed;
			SystemDialog.Open(data.message, data.opened, data.closed, data.okButton, data.okText, data.cancelButton, data.cancelText, false);
			m_Opened = true;
		}
	}

	private static void Closed()
	{
		m_Opened = false;
		Open();
	}

	private static void Initialize()
	{
		// Drops pending requests and clears the flag without touching a dialog already on screen.
		m_RequestQueue.Clear();
		m_Opened = false;
	}
}
