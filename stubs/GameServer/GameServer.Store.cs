// Stand-in for the game server: the gem store (iap/, google/): the lineup of its master data's
// inappProductList, the buyer's age, and a Google Play purchase, started here and completed with the
// store's receipt, which grants the product's gems.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
	public partial class User
	{
		public int AgeYear, AgeMonth;	// the birth month the buyer gave (0: not asked yet)
		public Dictionary<string, string> IapStarted = new Dictionary<string, string>();	// purchases started: uniq_id -> product id
	}

	/// <summary>A product of the master data (basedata.json inappProductList), or null.</summary>
	JsonElement? InAppProduct(string product_id)
	{
		foreach (JsonElement p in baseData.GetProperty("inappProductList").EnumerateArray())
			if (p.GetProperty("product_id").GetString() == product_id) return p;
		return null;
	}

	void AddStoreApi()
	{
		api["iap/CpProductList.do"] = f => Ok(("product_list", baseData.GetProperty("inappProductList").EnumerateArray().Select((p, i) => new SvProductID {
			product_id = p.GetProperty("product_id").GetString(), item_name = p.GetProperty("product_name").GetString(),
			cp_buy = p.GetProperty("cp").GetInt32(), priority = i + 1 }).ToArray()));
		api["iap/UserAgeChangeExec.do"] = f =>
		{
			int year = FormInt(f, "year"), month = FormInt(f, "month");
			if (year < 1900 || year > LocalNow().Year || month < 1 || month > 12) return Error(1, "not a birth month");
			user.AgeYear = year;
			user.AgeMonth = month;
			return Ok();
		};
		// the age is asked before the first purchase
		api["google/StartIapPurchaseGoogle.do"] = f =>
		{
			string id = f.TryGetValue("product_id", out string v) ? v : string.Empty;
			if (InAppProduct(id) == null) return Error(1, "no product " + id);
			string uniq = user.NewId().ToString();
			user.IapStarted[uniq] = id;
			return Ok(("need_parental_confirm", user.AgeYear == 0 ? 1 : 0), ("item_id", id), ("uniq_id", uniq));
		};
		// the receipt names the product and carries the uniq_id of a purchase started here; each is granted once
		api["google/CompleteIapPurchaseGoogle.do"] = f =>
		{
			string receipt = f.TryGetValue("receipt_data", out string v) ? v : string.Empty, uniq, id, started;
			try
			{
				JsonElement r = JsonDocument.Parse(receipt).RootElement;
				uniq = r.GetProperty("developerPayload").GetString();
				id = r.GetProperty("productId").GetString();
			}
			catch (System.Exception e) when (e is JsonException || e is KeyNotFoundException || e is System.InvalidOperationException)
			{
				return Error(1, "not a receipt");
			}
			if (uniq == null || !user.IapStarted.TryGetValue(uniq, out started) || started != id) return Error(1, "no purchase started for this receipt");
			user.IapStarted.Remove(uniq);
			int cp = InAppProduct(id).Value.GetProperty("cp").GetInt32();
			user.CpBuy += cp;
			return Ok(("cp", cp), ("cp_destination", 0), ("user_data", UserData()));
		};
	}
}
