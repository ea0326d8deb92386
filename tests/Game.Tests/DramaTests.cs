using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// A story episode read from its downloaded script plays in the "drama" scene line by line, each
// on a tap, and at its end the scene the caller asked for follows.
public class DramaTests : IDisposable
{
	static readonly string s_data = Path.Combine(Application.dataPath, "..", "tests", "Game.Tests", "DramaData");
	readonly List<string> m_errors = new List<string>();
	readonly string m_download_dir = ABD.GetFileLoadPath() + TextFiles.ROOT;
	readonly bool m_made_download_dir;

	public DramaTests()
	{
		EngineLoop.Reset();
		Application.RegisterLogCallback((msg, trace, type) => { if (type == LogType.Exception || type == LogType.Error) m_errors.Add(msg + trace); });
		m_made_download_dir = !Directory.Exists(m_download_dir);
		Directory.CreateDirectory(m_download_dir);
		Downloaded.AddBundles(s_data, "Assets/Download/");
		// the characters' portraits: downloaded, but no art here to show
		foreach (string tex in new[] { "rose_l", "kai_l" })
			ABD.DataDictionary["Assets/Download/Textures/Character/L/" + tex + ".png"] = new DownloadData { type = ABD.FILE_TYPE_ASSET,
				path = "Assets/Download/Textures/Character/L/", file = tex, ext = "png", state = DownloadData.STATE.LOADED };
		Host.FirstScene.Create("none", false).GetComponent<AssetBundleData>().IsComplete = true;
		// of the common tables, the characters and their names
		DataTableManager.Instance.gameObject.AddComponent<CharaTblLoad>();
		DataTableManager.Instance.gameObject.AddComponent<CharaNameLoad>();
		Assert.True(EngineLoop.RunUntil(() => !DataTableManager.IsLoading(), 10));
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		ABD.Clear();
		if (m_made_download_dir && Directory.Exists(m_download_dir) && Directory.GetFileSystemEntries(m_download_dir).Length == 0) Directory.Delete(m_download_dir);
	}

	class CharaTblLoad : DataTableLoader
	{
		public override Dictionary<string, Type> DataDefine { get { return new Dictionary<string, Type> { { "character_data.txt", typeof(CharacterData) } }; } }
	}

	class CharaNameLoad : DataTextLoader
	{
		public override string[] FileNames { get { return new[] { "character_name_data.txt" }; } }
	}

	static T Find<T>(string path) where T : Component
	{
		return GameObject.FindObjectOfType<DramaPlayer>().transform.Find(path).GetComponent<T>();
	}

	// The text as shown: without the balloon's colour codes.
	static string Shown(UILabel label)
	{
		return System.Text.RegularExpressions.Regex.Replace(label.text, @"\[[0-9a-fA-F]{6}\]|\[-\]", "");
	}

	// Runs until the line is fully shown and waits for a tap, then returns what the player sees.
	string WaitLine(Func<string> shown, string expected)
	{
		Assert.True(EngineLoop.RunUntil(() => shown() == expected || m_errors.Count > 0, 300), "shown: " + shown());
		Assert.Empty(m_errors);
		return shown();
	}

	static void Tap()
	{
		UIEventListener tap = Find<UIEventListener>("tap");
		EngineLoop.Run(10);
		tap.onClick(tap.gameObject);
	}

	[Fact]
	public void AnEpisodeShowsItsNarrationAndTalkInOrderThenChangesToTheRequestedScene()
	{
		// afterwards the store set-up scene (one that needs no server)
		var next = new ChangeSceneParam("in_app_purchase_init", SceneManager.Type.Object, false, false, false, true, true, true);
		DramaDataManager.Instance.RequestChangeScene(next, "test/1/1");
		Assert.True(EngineLoop.RunUntil(() => DramaSceneMain.Instance != null && GameObject.FindObjectOfType<DramaPlayer>() != null || m_errors.Count > 0, 300));
		Assert.True(m_errors.Count == 0, string.Join("\n", m_errors));
		Assert.Equal("drama", SceneManager.CurrentScene.name);

		UILabel narration = Find<UILabel>("scaling/transform/narration/label");
		UILabel left = Find<UILabel>("scaling/transform/chara_left/balloon/label"), right = Find<UILabel>("scaling/transform/chara_right/balloon/label");
		UILabel left_name = Find<UILabel>("scaling/transform/chara_left/name/label"), right_name = Find<UILabel>("scaling/transform/chara_right/name/label");

		WaitLine(() => Shown(narration), "The harbour at dawn.");
		Tap();
		// the narration closes; Rose speaks on the left, Kai answers on the right, Rose again
		WaitLine(() => Shown(left), "The wind is turning.");
		Assert.Equal("Rose", left_name.text);
		Assert.Equal(0f, Find<UIWidget>("scaling/transform/narration").alpha);
		Tap();
		WaitLine(() => Shown(right), "Then we sail" + Environment.NewLine + "at once.");
		Assert.Equal("Kai", right_name.text);
		Tap();
		WaitLine(() => Shown(left), "Raise the anchor!");
		Assert.NotEqual("in_app_purchase_init", SceneManager.CurrentScene.name);
		Tap();

		Assert.True(EngineLoop.RunUntil(() => SceneManager.CurrentScene.name == "in_app_purchase_init" || m_errors.Count > 0, 300), SceneManager.CurrentScene.name);
		Assert.True(m_errors.Count == 0, string.Join("\n", m_errors));
		Assert.Null(GameObject.FindObjectOfType<DramaPlayer>());
	}

	[Fact]
	public void AVoiceFromOutsideThenASceneChange_TheBalloonClosesAndTheNamedSceneFollows()
	{
		// the opening, as the download leaves it: its category and its data
		ABD.CategoryDictionary["opening"] = new List<DownloadData>();
		Downloaded.AddBundles(Path.Combine(Application.dataPath, "Download", "Prefabs", "Models", "Opening"), "Assets/Download/Prefabs/Models/Opening/");
		// the episode has a blank line before the voice
		DramaDataManager.Instance.RequestChangeScene(null, "test/1/2");
		Assert.True(EngineLoop.RunUntil(() => GameObject.FindObjectOfType<DramaPlayer>() != null || m_errors.Count > 0, 300));
		UILabel outside = Find<UILabel>("scaling/transform/outside/balloon/label");
		WaitLine(() => Shown(outside), "All hands on deck!");
		Tap();

		Assert.True(EngineLoop.RunUntil(() => SceneManager.CurrentScene.name == "opening" || m_errors.Count > 0, 300), SceneManager.CurrentScene.name);
		Assert.True(m_errors.Count == 0, string.Join("\n", m_errors));
		Assert.True(EngineLoop.RunUntil(() => GameObject.Find("op_skip/button") != null, 100));
	}

	[Fact]
	public void TheParserSkipsLinesThatNameNoCommandKeepsAHalfReadLineAndAlwaysEndsTheEpisode()
	{
		var parser = new Drama.CommandParser("branch,command,p1\n,NARRATION,5\n,SOMETHING,1\nA,NARRATION,x\n");
		var first = (Drama.NarrationCommand)parser.GetCommand(0);
		Assert.Equal(5, first.id_text);
		// a bad parameter leaves the line half read, but it still plays, on its own branch
		Assert.Equal("A", parser.GetCommand(1).Branch);
		Assert.Equal(Drama.COMMAND.END, parser.GetCommand(2).CmdType);
		Assert.Null(parser.GetCommand(3));
	}
}
