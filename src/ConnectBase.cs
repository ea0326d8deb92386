/*
 * Sends one server request at a time. Request marks the object Connecting, can show a spinner, and
 * gives success and failure callbacks to ServerWebRequestFacade; both callbacks hide the spinner,
 * return to Wait and report to the caller's delegate. Abort cancels the pending request and resets
 * the state.
 */
using System;
using UnityEngine;

public class ConnectBase
{
	protected enum Mode {
		Wait,
		Connecting
	}
	protected Mode	m_Mode = Mode.Wait;
	private ServerWebRequest m_CurrentWebRequest = null;

	public bool IsConnecting {
		get { return m_Mode == Mode.Connecting; }
	}
	
	private int		m_Counter = 0;

	/// <summary>
	/// A finalizer aborts a request that is still in flight.
	/// </summary>
	~ConnectBase() {
		if (IsConnecting) {
			Abort();
		}
	}

	/// <summary>
	/// Joins the elements with underscores: [1, 2, 3] gives "1_2_3", and an empty array gives "".
	/// </summary>
	public string GetUnderScoreString<T>(T[] a) where T : IFormattable {
		string res = string.Empty;
		foreach(T elem in a) {
			res += elem.ToString();
			res += "_";
		}
		res = res.TrimEnd('_');

		return res;
	}

	public bool Request(ServerWebRequestFunctions req, Action<bool, ServerWebResponse> dlgt, bool userdata_pool = false, 
	                    bool indicator = true,
	                    ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null,
	                    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null) {

		// In the tutorial a dummy reply can stand in, and then the state never becomes Connecting.
		if (TutorialManager.IsTutorial && TutorialManager.DummyCommunication(req, dlgt)) {
			return true;
		}

		m_Mode = Mode.Connecting;

		if (indicator) {
			SystemFunction.ShowIndicator(true, Spinner.Msg.Connecting);
		}

		m_CurrentWebRequest = ServerWebRequestFacade.Request(
			(serverType) =>
			{
				if (indicator) {
					SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);
				}
				m_Mode = Mode.Wait;
				m_CurrentWebRequest = null;

				var data = ServerWebAccessManager.Instance(serverType).GetResponseData();
				// In the success callback, a missing or failed response does not call dlgt at all.
				if (data != null && data.IsSuccess()) {
					if (data.user_data != null) {
						// userdata_pool stores the user data in the pool instead of applying it
						// directly.
						if (!userdata_pool) {
							UserDataManager.SetUserData(data.user_data);
						}
						else {
							UserDataManager.SetUserDataPool(data.user_data);
						}
					}
					if (dlgt != null) {
						dlgt(true, data);
					}
				}
			},
			(serverType) =>
			{
				if (indicator) {
					SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);
				}
				m_Mode = Mode.Wait;
				m_CurrentWebRequest = null;

				var data = ServerWebAccessManager.Instance(serverType).GetResponseData();

				if (dlgt != null) {
					dlgt(false, data);
				}
			},
			req,
			errmsgHandler,
			errmsgHandlerFatal
		);
		// Returns true whenever the request is issued.
		return true;
	}

	public void Abort() {
		while (m_Counter > 0) {
			--m_Counter;
		}
		SystemFunction.ShowIndicator(false, Spinner.Msg.Connecting);
		if (m_CurrentWebRequest != null) {
			ServerWebRequestFacade.Abort(m_CurrentWebRequest);
			m_CurrentWebRequest = null;
		}
		m_Mode = Mode.Wait;
	}
}
