/*
 * Builds the request to buy a decoration point shop item: Create keeps index, the private
 * constructor wires both factory delegates, and RequestFactory_Common, given the common base URL,
 * sends index as one form field to the purchase path on the SIM server with a session required.
 */
using UnityEngine;

public class GamePurchaseDecorationPointShopItemRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This code does no range check; any int, including a negative one, is sent.
	/// </summary>
	public int index;

	private GamePurchaseDecorationPointShopItemRequest(int index)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.index = index;
	}

	public static GamePurchaseDecorationPointShopItemRequest Create(int index)
	{
		return new GamePurchaseDecorationPointShopItemRequest(index);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// The base URL is prefixed with no separator added.
		string url = stBaseURL + "game/PurchaseDecorationPointShopItem.do";
		WWWForm wWWForm = new WWWForm();
		// e.g. index 2 becomes the field index="2".
		wWWForm.AddField("index", index.ToString());
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GamePurchaseDecorationPointShopItem", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GamePurchaseDecorationPointShopItemResponse();
	}
}
