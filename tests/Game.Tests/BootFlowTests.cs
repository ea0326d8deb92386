using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The boot flow from the program's start against the stand-in server (stubs/GameServer): server
// discovery, account, terms consent, master and user data, download, home ("sim"); then reboots.
// One test, since the game keeps its boot state in statics that only a new process clears.
public class BootFlowTests : IDisposable
{
	readonly GameServer m_server = new GameServer(0) { NewUserIntroProgress = 15 };	// past the intro tutorial
	readonly string m_data = Path.Combine(Path.GetTempPath(), "boot-flow-" + Guid.NewGuid().ToString("N"));
	readonly List<string> m_dialogs = new List<string>();

	public BootFlowTests()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_data);
		m_server.Start();
		Environment.SetEnvironmentVariable("GAME_ROOT_URL", m_server.RootUrl);
		EngineLoop.Reset();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		UserDataManager.Clear();	// the booted user stays in statics otherwise
		m_server.Stop();
		Environment.SetEnvironmentVariable("GAME_ROOT_URL", null);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(m_data, true); } catch (IOException) { }
	}

	[Fact]
	public void BootRegistersThenLogsInAgain_AsksConsentForRenewedTerms_StopsForAnUpdate()
	{
		// first start: a new account, terms consent, the login choice, the download, then home
		Host.FirstScene.Create();
		RunToHome();
		Assert.Equal(new[] { "PolicyDialog", "TitleLoginDialog", "DialogMessage" }, m_dialogs);
		Assert.Equal(m_server.RootUrl, NetworkContext.commonURL);
		Assert.StartsWith(m_server.RootUrl, NetworkContext.assetURL);
		string account = PlayerPrefs.GetString("account_id");
		Assert.Equal(m_server.CurrentUser.AccountId, account);
		Assert.Equal(1, m_server.CurrentUser.KiyakuConsent);
		Assert.True(BaseDataManager.IsValidBaseData());
		Assert.NotNull(BaseDataManager.GetSvShipData(1));
		Assert.Equal(m_server.CurrentUser.Ships.Count, UserDataManager.Ships.Count);
		Assert.Contains(UserDataManager.Heroes.Values, h => h.is_leader == 1);
		Assert.Equal("Captain", UserDataManager.Param.name);

		// reboot: the same account logs in (a new registration would change the server's account), nothing asked
		Reboot();
		RunToHome();
		Assert.Empty(m_dialogs);
		Assert.Equal(account, PlayerPrefs.GetString("account_id"));
		Assert.Equal(account, m_server.CurrentUser.AccountId);

		// the terms were renewed: an existing account is asked for consent only, not for the login choice
		m_server.CurrentUser.KiyakuConsent = 0;
		Reboot();
		RunToHome();
		Assert.Equal(new[] { "PolicyDialog" }, m_dialogs);
		Assert.Equal(1, m_server.CurrentUser.KiyakuConsent);

		// the server wants a newer app: the update notice shows and the boot does not go home
		m_server.RequiredVersion = "1.0.2";
		Reboot();
		Assert.False(EngineLoop.RunUntil(() => SceneManager.CurrentScene.name == "sim", 1500));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SystemDialog>());
		Assert.False(SingletonBase<GetUrlMain>.Instance.isDone);
	}

	void Reboot()
	{
		m_dialogs.Clear();
		SceneManager.ReDownload();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.CurrentScene.name == "boot", 2000));
	}

	// Runs frames until home, pressing what a player presses on the way (Host.Player).
	void RunToHome()
	{
		bool home = EngineLoop.RunUntil(() =>
		{
			string pressed = Host.Player.PressDialog();
			if (pressed != null) m_dialogs.Add(pressed);
			return SceneManager.CurrentScene != null && SceneManager.CurrentScene.name == "sim";
		}, 20000);
		Assert.True(home, "the boot stopped in scene " + SceneManager.CurrentScene?.name + " after dialogs " + string.Join(", ", m_dialogs));
	}
}
