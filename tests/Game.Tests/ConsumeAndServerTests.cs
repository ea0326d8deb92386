/*
 * Each test starts from the user the constructor puts into the UserDataManager statics, and
 * Dispose clears them again. Results that arrive later, such as dialog answers and server replies,
 * are waited for with EngineLoop.RunUntil under a limit. Tests that need a server start their own
 * GameServer, sign in through LogIn and, in finally, stop it, clear the registered server access
 * and reset commonURL, so the next test binds to its own server.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// Resource spending and its gem price, the server's JSON reader, the login hash, the request
// signature and the store layer, through the game's own classes.
public class ConsumeAndServerTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts with gold 1000 of 5000, food
	/// 200, stamina 10 of 50 and 30 gems.
	/// </summary>
	public ConsumeAndServerTests()
	{
		ResourceConsumeManager.Initialize();
		var user = new UserData();
		user.param = new SvUserParam { gold = 1000, gold_max = 5000, food = 200, food_max = 5000, stamina = 10, stamina_max = 50 };
		user.cp = new SvUserCP { cp_total = 30 };
		UserDataManager.SetUserData(user, false);
	}

	public void Dispose()
	{
		// The paid store answer is static, so it is cleared here so that no later test sees a
		// store that pays.
		InAppPurchase.SetPaidAnswerForTest(null);
		UserDataManager.Clear();	// its user (no stamina recovery) stays in statics otherwise
		EngineLoop.Reset();
	}

	[Fact]
	public void SpendWithEnoughGoldTakesItOffAndReportsSpent()
	{
		bool? spent = null;
		// 300 of the 1000 gold is enough, so the callback reports true at once and 1000 - 300 =
		// 700 is left.
		ResourceConsumeManager.Consume(ConsumeType.Gold, 300, b => spent = b, false);
		Assert.True(spent);
		Assert.Equal(700, UserDataManager.Param.gold);
	}

	[Fact]
	public void PlayInstructionOnlyChecksAndTheNextSpendSubtractsAgain()
	{
		bool? ok = null;
		// The check reports true but leaves stamina at 10, so the Consume below is the only
		// subtraction: 10 - 5 = 5, with a null callback.
		ResourceConsumeManager.PlayInstruction(ConsumeType.Stamina, 5, b => ok = b);
		Assert.True(ok);
		Assert.Equal(10, UserDataManager.Param.stamina);

		ResourceConsumeManager.Consume(ConsumeType.Stamina, 5, null, false);
		Assert.Equal(5, UserDataManager.Param.stamina);
	}

	[Fact]
	public void FinishedTimeNeedsNoGems()
	{
		bool? spent = null;
		// A time of 0 is priced at 0 gems (see the TIME 0 case further down), so the 30 gems stay
		// untouched.
		ResourceConsumeManager.Consume(ConsumeType.Time, 0, b => spent = b, false);
		Assert.True(spent);
		Assert.Equal(30, UserDataManager.Cp.cp_total);
	}

	[Fact]
	public void GoldBeyondStorageGuidesToFacilitiesAndSpendsNothing()
	{
		// A UIManager must exist for the dialog to be created; the test flags make its dialog a
		// Yes/No dialog built from the callback's data.
		new GameObject("ui").AddComponent<UIManager>();
		TestDefine.TEST_MODE = true;
		TestDefine.TEST_CALLBACK = args => new UIDialogData("title", "context", DialogBase.Type.YesNo, "DIALOG_BUTTON_YES", "DIALOG_BUTTON_NO");
		try
		{
			bool? spent = null;
			// 6000 is more than gold_max of 5000, so storage could never hold it, however many
			// gems are paid.
			ResourceConsumeManager.Consume(ConsumeType.Gold, 6000, b => spent = b, false);
			DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
			Assert.NotNull(dialog);
			// This stands in for the player pressing Yes. Even after accepting, the callback
			// reports false and the gold stays at 1000.
			dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
			Assert.True(EngineLoop.RunUntil(() => spent != null, 120));
			Assert.False(spent);
			Assert.Equal(1000, UserDataManager.Param.gold);
		}
		finally
		{
			// TEST_MODE and TEST_CALLBACK are static, so they are reset even when an assertion
			// fails.
			TestDefine.TEST_MODE = false;
			TestDefine.TEST_CALLBACK = null;
		}
	}

	[Fact]
	public void MissingDecorationPointsOnlyGiveANotice()
	{
		new GameObject("ui").AddComponent<UIManager>();
		// 5 points against a cost of 8: the dialog only informs, and after it is accepted nothing
		// is taken.
		UserDataManager.Param.deco_point = 5;
		bool? spent = null;
		ResourceConsumeManager.Consume(ConsumeType.DecoPoint, 8, b => spent = b, true);
		DialogBase dialog = UnityEngine.Object.FindObjectOfType<DialogBase>();
		Assert.NotNull(dialog);
		dialog.gameObject.SendMessage("OnReplied", WindowResponse.Reply.Accept);
		Assert.True(EngineLoop.RunUntil(() => spent != null, 120));
		Assert.False(spent);
		Assert.Equal(5, UserDataManager.Param.deco_point);
	}

	[Fact]
	public void GemPriceUsesTheExchangeRateOfTheTypeAndRoundsUp()
	{
		// The other lists are set to empty collections, so only the three exchange rates bear on
		// the prices.
		var data = new BaseData();
		data.heroPersonalList = new Dictionary<int, SvHeroPersonalData>();
		data.mapList = new SvMapData[0];
		data.cpExchangeList = new[] {
			new SvResourceExchangeData { id = 1, name = "gold", rate = 100 },
			new SvResourceExchangeData { id = 2, name = "food", rate = 50 },
			new SvResourceExchangeData { id = 3, name = "time", rate = 60 },
		};
		BaseDataManager.SetBaseData(data);

		// Gold: 250 / 100 = 2.5, rounded up to 3. Food: 50 / 50 = 1 exactly. Time: 3661 / 60 ≈
		// 61.02, rounded up to 62. Time 0 gives 0.
		Assert.Equal(3, ResourceConsumeManager.GetExchangeResult(ExchangeType.GOLD, 250));
		Assert.Equal(1, ResourceConsumeManager.GetExchangeResult(ExchangeType.FOOD, 50));
		Assert.Equal(62, ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, 3661f));
		Assert.Equal(0, ResourceConsumeManager.GetExchangeResult(ExchangeType.TIME, 0f));
	}

	[Fact]
	public void JsonReadsNestedObjectsArraysAndValues()
	{
		// In typed mode (false), integers come back as long, 1.5 comes back as float, and arrays
		// keep mixed values, including true and null.
		var dict = new ServerSimpleJSON("{\"res\": 0, \"user_data\": {\"param\": {\"gold\": 120, \"rate\": 1.5}},\n \"list\": [1, \"a\", true, null]}", false).parse();

		Assert.Equal(0L, dict["res"]);
		var param = (Dictionary<string, object>)((Dictionary<string, object>)dict["user_data"])["param"];
		Assert.Equal(120L, param["gold"]);
		Assert.Equal(1.5f, param["rate"]);
		Assert.Equal(new List<object> { 1L, "a", true, null }, (List<object>)dict["list"]);
	}

	[Fact]
	public void JsonAllStringModeKeepsNumbersAsText()
	{
		var dict = new ServerSimpleJSON("{\"gold\":120,\"rate\":1.5}", true).parse();
		Assert.Equal("120", dict["gold"]);
		Assert.Equal("1.5", dict["rate"]);
	}

	[Fact]
	public void JsonFormatErrorCarriesItsCode()
	{
		// A key without quotes fails during parse. The second case throws in the constructor
		// itself, before any parse call.
		var name_error = Assert.Throws<JSONFormatException>(() => new ServerSimpleJSON("{res: 0}", false).parse());
		Assert.Equal(17, name_error.ErrorCode);
		var empty = Assert.Throws<JSONFormatException>(() => new ServerSimpleJSON("", false));
		Assert.Equal(1, empty.ErrorCode);
	}

	[Fact]
	public void LoginHashIsStableAndHidesThePassword()
	{
		string hash = LoginUtil.CreateHash("secret1");
		Assert.Equal(hash, LoginUtil.CreateHash("secret1"));
		Assert.NotEqual(hash, LoginUtil.CreateHash("secret2"));
		// The hash is 64 lowercase hex characters, which means a 32-byte digest, and the plain
		// password does not appear in it.
		Assert.Matches("^[0-9a-f]{64}$", hash);
	}

	[Fact]
	public void RequestParametersEndWithTheMd5OfParamsAndAccount()
	{
		// The result is the key, then two characters for each of the 3 characters of "a=1", then
		// the 32-hex-character signature. The key is the first 4 bytes of the MD5 of the params
		// alone, written as 8 characters. The signature hashes the params followed by the literal
		// text written below.
		string signed = ServerParamsUtil.Encrypt_Core("a=1", "12345");
		string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a=1345ABCD "))).ToLowerInvariant();
		string key = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("a=1")), 0, 4).ToLowerInvariant();
		Assert.Equal(8 + 2 * 3 + 32, signed.Length);
		Assert.StartsWith(key, signed);
		Assert.EndsWith(md5, signed);
	}

	[Fact]
	public void TheGemShopListsTheServersLineupUnpriced_APurchaseAsksTheAgeAndIsNotCompleted()
	{
		using (var run = new PlayerRun())
		{
			string[] o = run.Play(PlayerRun.Arrival[0], PlayerRun.Arrival[1], PlayerRun.Arrival[2], PlayerRun.Arrival[3],
				"press common_pl_parameter(Clone)/anc_top_left/root_resource_gem/button", "show", "press shop_item_cell(Clone)#2/button",
				"press window_dialog_/frame/dialog_/position/buttons/yesno_yes", "show", "press redist_age_window(Clone)/button", "show");
			Assert.Contains("breakdown = (550+0 free)", o[6]);
			// Split gives one more piece than there are matches, so subtracting 1 counts the price
			// text once for each of the three cells.
			Assert.Equal(3, o[6].Split("price = ￥0\\n(ストア非接続)").Length - 1);	// the store plug-in knows no price
			Assert.Contains("window_redist_age_window(Clone)", o[9]);
			Assert.Contains("The purchase was not completed.", o[11]);
			Assert.Contains("gem=100 ", o[11]);
		}
	}

	// Only a test's own call makes the store plug-in answer paid: then the server completes the
	// purchase and grants the product's gems, which the store layer reports.
	[Fact]
	public void APurchaseTheStorePaysIsCompletedOnTheServer_ItsGemsAreGranted()
	{
		var server = new GameServer(0);
		server.Start();
		try
		{
			LogIn(server);

			// Only gem_550 gets a price in this answer, so only the middle product shows one, as
			// the next asserts check.
			InAppPurchase.SetPaidAnswerForTest(new Dictionary<string, string> { ["gem_550"] = "$4.99" });
			var store = new GameObject("in_app_purchase").AddComponent<InAppPurchaseControlJack>();
			// The store prepares itself over frames, so its products can only be read once
			// IsPrepared holds.
			Assert.True(EngineLoop.RunUntil(store.IsPrepared, 300));
			var products = new List<InAppPurchaseControl.ProductInfo>();
			store.GetProductInfo(ref products);
			Assert.Equal(new string[] { null, "$4.99", null }, products.ConvertAll(p => p.price));

			int granted = 0;
			// The first SelectProduct stops at the age question. The delegate accepts it, and its
			// callback selects the product again, and that second selection goes through.
			store.PurchaseRedistAgeDelegate = (accept, deny) => accept(2000, 1, (ok, res) => store.SelectProduct("gem_550"));
			store.purchaseSuccessDelegate = (tinfo, cp, destination) => granted = cp;
			store.SelectProduct("gem_550");
			Assert.True(EngineLoop.RunUntil(() => granted != 0, 600));
			Assert.Equal(550, granted);
			// The new account started with 100 gems, so the client holds 100 + 550 after the
			// server grants the purchase.
			Assert.Equal(550, server.CurrentUser.CpBuy);
			Assert.Equal(100 + 550, UserDataManager.Cp.cp_total);
		}
		finally
		{
			server.Stop();
			EngineLoop.Reset();
			// The registered server access is tied to this server, so it is dropped for the next
			// test's LogIn.
			ForgetServerAccess();
			NetworkContext.commonURL = string.Empty;
		}
	}

	// A resource ship's store collected under a bonus of 2: the gold added is the doubled amount that is reported,
	// and near the cap only as much of the store is taken as, doubled, fills it.
	[Fact]
	public void AShipsStoreCollectedUnderABonusAddsWhatItReports_UpToTheCap()
	{
		var server = new GameServer(0);
		server.Start();
		try
		{
			LogIn(server);
			var sim = new GameObject("sim");
			SimMain main = sim.AddComponent<SimMain>();
			main.m_sim_com = sim.AddComponent<SimCommunication>();
			// Only the ship's collect is used here, so the scene's own update is kept from
			// running.
			main.enabled = false;	// the home scene's loading is not needed for its collect
			long id = server.CurrentUser.Products.Find(p => p.type == 1).user_product_id;
			// The local store is replaced with 400 stored out of a max of 2000. The product id
			// comes from the server's own type-1 product.
			UserDataManager.SetUserProducts(new[] { new SvProductAllData { user_product_id = id, type = 1, max = 2000, value = 400, per_hour = 600 } });
			// Each collect also sends a request, so the test waits for it to finish before
			// changing the state again.
			Func<bool> answered = () => !ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting;

			Assert.Equal(800, SimFunc.CorrectUserResource(1, 2));
			Assert.Equal(1000 + 800, UserDataManager.Param.gold);
			Assert.True(EngineLoop.RunUntil(answered, 300));
			// Gold is set 800 below the cap. Doubling the full 1000 would give 2000, so only 400
			// is taken (400 × 2 = 800 fills the cap) and 600 stays stored.
			UserDataManager.Param.gold = UserDataManager.Param.gold_max - 800;
			UserDataManager.Products[1].value = 1000;
			Assert.Equal(800, SimFunc.CorrectUserResource(1, 2));
			Assert.Equal(UserDataManager.Param.gold_max, UserDataManager.Param.gold);
			Assert.Equal(600, UserDataManager.Products[1].value);
			Assert.True(EngineLoop.RunUntil(answered, 300));
		}
		finally
		{
			server.Stop();
			EngineLoop.Reset();
			ForgetServerAccess();
			NetworkContext.commonURL = string.Empty;
		}
	}

	// The weekly quest (1002: Mon, Wed, Fri, Sun) is the user's on its days of the game's day (UTC+9) and
	// not on the others: at 23:30 on a Monday there, and not an hour later (Tuesday there, Monday in UTC).
	[Fact]
	public void TheWeeklyQuestIsTheUsersOnItsDaysOnly()
	{
		// The intro progress is set past the tutorial. The static Clock is saved so that finally
		// can restore it for other tests.
		var server = new GameServer(0) { NewUserIntroProgress = 15 };
		Func<long> clock = GameServer.Clock;
		server.Start();
		try
		{
			var connect = LogIn(server);
			foreach (var (time, held) in new[] { ("2026-12-14T23:30+09:00", true), ("2026-12-15T00:30+09:00", false) })
			{
				GameServer.Clock = () => DateTimeOffset.Parse(time).ToUnixTimeMilliseconds();
				bool read = false;
				// The user data is fetched again and stored each time, so the quest list reflects
				// the server's clock at that moment.
				connect.Request(GameGetUserDataRequest.Create(), (ok, res) => { UserDataManager.SetUserData(((GameGetUserDataResponse)res).user_data, true); read = ok; });
				Assert.True(EngineLoop.RunUntil(() => read, 300));
				Assert.Equal(held, QuestUtil.GetUserQuestByID(1002) != null);
			}
		}
		finally
		{
			GameServer.Clock = clock;
			server.Stop();
			ForgetServerAccess();
			NetworkContext.commonURL = string.Empty;
		}
	}

	// A new account signed up and logged in on the server, through the game's own requests.
	static ConnectBase LogIn(GameServer server)
	{
		// Requests go to commonURL, so it must point at this server before any request is sent.
		NetworkContext.commonURL = server.RootUrl;
		ForgetServerAccess();
		Host.FirstScene.Create("none");
		var connect = new ConnectBase();
		string account = null;
		bool logged_in = false;
		// Registration returns the new account's id, and the login below uses it. The same
		// connection is returned so that callers can send more requests.
		connect.Request(GameRegistAccountRequest.Create("uuid", "JA", "Android", 1, "phone", ""), (ok, res) => account = ((GameRegistAccountResponse)res).account_id);
		Assert.True(EngineLoop.RunUntil(() => account != null, 300));
		connect.Request(GameLoginRequest.Create(account, "", "", "uuid", "", "JA", "Android", "phone", "", 1, ""), (ok, res) => logged_in = ok);
		Assert.True(EngineLoop.RunUntil(() => logged_in, 300));
		return connect;
	}

	// The game registers its server access once a process (ServerWebAccessManager and
	// ServerWebAccessControl.Init); the boot flow test registers its own too.
	static void ForgetServerAccess()
	{
		// Both registries are private static fields named instanceDic, reached through reflection
		// and emptied through IDictionary.
		foreach (Type t in new[] { typeof(ServerWebAccessManager), typeof(ServerWebAccessControl) })
			((System.Collections.IDictionary)t.GetField("instanceDic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
	}
}
