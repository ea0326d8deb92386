/*
 * Turns a network-related exception and a caller tag into a localized error message that ends in a
 * hexadecimal error code, then shows that message in a dialog. Request is the entry point: unless
 * the static Disabled switch is on, it builds the text with GetMessage and passes it to
 * OpenMessageWindow. The code is the sum of a CALLER_ID value, an EXCEPTION_ID value for the
 * matched exception type and, for some types, a detail number such as a status or error code. A
 * version-mismatch exception gets a download dialog that reopens itself, and every other case goes
 * to a simple error dialog or an OK dialog.
 */
using System;
using System.Net;
using System.Net.Sockets;

public class NetworkExceptionDialog {

	/// <summary>
	/// While true, Request returns at once, so no dialog opens and none of the passed callbacks
	/// runs.
	/// </summary>
	private static bool m_Disabled	= false;
	public static bool Disabled
	{
		get{
			return m_Disabled;
		}
		set{
			m_Disabled = value;
		}
	}

	/// <summary>
	/// Exception categories sit in the third byte (bits 16–23) of the code, so adding one to a
	/// CALLER_ID leaves the top byte and the low 16 bits for detail numbers untouched.
	/// </summary>
	public enum EXCEPTION_ID{
		UNKNOWN					= 0x00000000,
		SOCKET					= 0x00110000,
		WEB						= 0x00120000,
		TIMEOUT					= 0x00130000,
		UNIWEB_HTTP				= 0x00140000,
		URIFORMAT				= 0x00210000,

		STATUS_CODE				= 0x00810000,
		VERSION_MISMATCH		= 0x00820000,
		ABDOWNLOAD				= 0x00830000,

		SERVERWEBRESPONSE		= 0x00A10000,
		JSONFORMAT				= 0x00A20000,
	}
	/// <summary>
	/// Caller tags sit in the top byte of the code.
	/// </summary>
	public enum CALLER_ID
	{
		WEBACCESS_NORMAL		= 0x10000000,
		WEBACCESS_RETRY			= 0x11000000,
		WEBACCESS_MAINTENANCE	= 0x17000000,
		WEBACCESS_FATAL			= 0x18000000,
		WEBACCESS_DATAUPDATE	= 0x19000000,

		WEBERRHANDLER_BASEDATA	= 0x20000000,
		WEBERRHANDLER_BTLFIN	= 0x21000000,

		WEBERRHANDLER_DLURL		= 0x22000000,
		WEBERRHANDLER_DLURL_FATAL = 0x23000000,

		TITLE_FATAL				= 0x28000000,

		DLMAIN_TEXT				= 0x41000000,
		DLMAIN_CONTENTS			= 0x42000000,

		ABMGR_DL				= 0x50000000,
		TEXASSETBANK_DL			= 0x51000000,
		ASSETMGR_DL				= 0x52000000,
		RSAUTODOWNLOAD_DL		= 0x53000000,
		OPTION_BUNDLE_DL		= 0x54000000,

		DEBUGDLSIZE_DL			= 0x7F000000,
	}
	public static void Request(CALLER_ID id, Exception exception, System.Action endDelegate = null, string okText = null){

		Request(id, exception, endDelegate, null, null, okText);
	}
	public static void Request(CALLER_ID id, Exception exception, System.Action endDelegate, System.Action closeDelegate, System.Action okDelegate, string okText = null){

		if(Disabled) return;

		for(Exception e = exception; e != null; e = e.InnerException){
		}

		string message = GetMessage(id, exception);

		// Only WEBACCESS_NORMAL gets the plain OK dialog. Other callers go through
		// ErrorDialogManager, except version mismatches, which OpenMessageWindow checks first.
		bool is_normal = (id == CALLER_ID.WEBACCESS_NORMAL);
		OpenMessageWindow(exception, message, endDelegate, closeDelegate, okDelegate, okText, is_normal);
	}

	/// <summary>
	/// Checks exception types in a fixed order and returns on the first match, so a matching outer
	/// type wins over its inner exceptions. The text comes from Localization and is followed on a
	/// new line by the code as eight hex digits. A null exception, or a chain where no type
	/// matches, yields the default message with only the caller tag: for example, WEBACCESS_NORMAL
	/// gives (10000000).
	/// </summary>
	private static string GetMessage(CALLER_ID id, Exception exception){

		int base_id = (int)id;
		if(exception != null){

			// Server-side errors are shown with their own message text and no code.
			if(exception is ServerWebResponseException){
				ServerWebResponseException sw_response = (ServerWebResponseException)exception;

				return sw_response.Message;
			}
			if(exception is WebException){
				WebException w_exception = (WebException)exception;
				base_id		+= (int)EXCEPTION_ID.WEB;
				// The status is added as its enum number. For example, WEBACCESS_RETRY with
				// ProtocolError (7) gives 0x11000000 + 0x00120000 + 7 = 0x11120007, and for
				// ProtocolError the HTTP status follows in three decimal digits, as in
				// 11120007:404.
				base_id		+= (int)w_exception.Status;

				switch(w_exception.Status){
					case WebExceptionStatus.Timeout:
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), base_id);
					case WebExceptionStatus.ProtocolError:
						return string.Format("{0}\n({1:X8}:{2:D3})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id, (int)((HttpWebResponse)w_exception.Response).StatusCode);
					default:
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
				}

			}
			if(exception is SocketException){
				SocketException soc_exception = (SocketException)exception;
				base_id		+= (int)EXCEPTION_ID.SOCKET;
				// Only the low 16 bits of the socket error go into the code. For example,
				// WEBACCESS_NORMAL with error 10060 (0x274C) gives 0x1011274C.
				base_id		+= (int)(soc_exception.ErrorCode & 0xFFFF);

				switch(soc_exception.ErrorCode){
					case 10051:		// 圏外
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_NOT_CONNECTED"), base_id);
					case 10060:		// 通信状態不良				
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), base_id);
					default:
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
				}
						
			}

			if(exception is HTTP.HTTPException){
				HTTP.HTTPException http_exception = (HTTP.HTTPException)exception;
				base_id		+= (int)EXCEPTION_ID.UNIWEB_HTTP;

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
			}

			if(exception is TimeoutException){
				TimeoutException time_exception = (TimeoutException)exception;
				base_id		+= (int)EXCEPTION_ID.TIMEOUT;

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), base_id);
			}

			if(exception is UriFormatException){
				UriFormatException uri_exception = (UriFormatException)exception;
				base_id		+= (int)EXCEPTION_ID.URIFORMAT;

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
			}

			// 自前クラスStatusCodeException
			if(exception is StatusCodeException)  {
				StatusCodeException status_exception = (StatusCodeException)exception;
				base_id		+= (int)EXCEPTION_ID.STATUS_CODE;
				// The status is written as three decimal digits and then read back as hex, so its
				// digits show unchanged in the hex code. For example, 404 becomes 0x404, and with
				// WEBACCESS_NORMAL the code is 10810404.
				base_id		+= Convert.ToInt32(string.Format("{0:D3}", (int)status_exception.statusCode), 16);

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
			}

			// 自前クラスバージョン不正例外
			if(exception is AssetBundleData.VersionMismatchException)  {
				AssetBundleData.VersionMismatchException version_mismatch_exception = (AssetBundleData.VersionMismatchException)exception;
				base_id		+= (int)EXCEPTION_ID.VERSION_MISMATCH;

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_VERSION_MISMATCH_GOOGLEPLAY"), base_id);
			}

			// 自前クラスAB DLエラー
			if(exception is AssetBundleDownloadException)  {
				AssetBundleDownloadException ab_exception = (AssetBundleDownloadException)exception;
				base_id		+= (int)EXCEPTION_ID.ABDOWNLOAD;
				base_id		+= (int)ab_exception.errorCode;

				// FILEIO errors get their own message, and other download errors show the retry
				// text only when the exception's retry flag is set.
				switch(ab_exception.errorCode){
					case AssetBundleDownloadException.ERRORCODE.FILEIO: 
						return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_ASSETBUNDLE_FILEIO_ERROR"), base_id);
					default:
						if(ab_exception.retry == true){
							return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_RETRY"), base_id);
						}
						else{
							return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
						}
				}
				
			}
			if(exception is JSONFormatException){
				JSONFormatException json_exception = (JSONFormatException)exception;
				base_id		+= (int)EXCEPTION_ID.JSONFORMAT;
				base_id		+= json_exception.ErrorCode;

				return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_PROTOCOL"), base_id);
			}

			// Reached only when no type above matched. The recursion starts again from the caller
			// tag with the inner exception, so a wrapped error gets the same text and code it
			// would get if thrown directly.
			if(exception.InnerException != null)
				return GetMessage(id, exception.InnerException);
		}

		return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), base_id);
		
	}
	private static string GetDebugMessage(CALLER_ID id, Exception exception){
		if(exception != null){
			return "(" + id + ")" + exception.GetType().FullName + ":\n" + exception.Message;
		}
		return "(" + id + ")(no exception)";
	}


	/// <summary>
	/// For version mismatches the passed callbacks, okText and is_normal are not used.
	/// </summary>
	private static void OpenMessageWindow(Exception exception, string message, System.Action endDelegate, System.Action closeDelegate, System.Action okDelegate, string okText, bool is_normal){

		if(exception is AssetBundleData.VersionMismatchException){

			// download_proc is declared before it is assigned so that the delegate can pass itself
			// as the callback of the dialog it reopens. Each press opens the download page and
			// then shows the same message again.
			System.Action download_proc = null;
			download_proc = delegate {
				ExternalBrowser.LaunchAppDownloadPage();
				OpenMessageWindow(exception, message, download_proc, null, null, okText, false);
			};
			ErrorDialogManager.RequestSimple(message, null, null, download_proc, Localization.Get("ERROR_BUTTON_DOWNLOAD"));
		}
		else {

			if(is_normal == false) {
				ErrorDialogManager.RequestSimple(message, null, endDelegate, okDelegate, okText);
			}
			else {
				// One OK button. The reply callback runs endDelegate whatever the reply, and
				// okDelegate and okText are not used on this path.
				UIDialogData data = new UIDialogData(null, message, DialogBase.Type.NoCancel, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
				DialogMessage.Open(data, null, delegate (WindowResponse.Reply rep) {
					if(endDelegate != null) {
						endDelegate();
					}
				}, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
		}

	}
}
