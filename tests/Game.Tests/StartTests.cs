using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game as the start joins it: its scene and prefab table, driven through its command runner.
public class StartTests
{
	internal static Commands Boot(string scene = "Logo", string folder = null)
	{
		Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
		Scenes.Register();
		var game = new Commands(TextWriter.Null);
		game.Boot(scene);
		return game;
	}

	static string tutored;

	// Menu, past the menu tutorial and the first day's bonus, with nothing open: a first run plays the
	// tutorial once; each caller gets a copy of that save in its own folder, booted into Menu.
	internal static Commands Tutored()
	{
		Commands game;
		if (tutored == null)
		{
			game = Boot();
			game.Run("wait 8");
			for (int i = 0; i < 9; i++)
			{
				game.Run("click btn_tipNext");
				game.Run("wait 1");
			}
			game.Run("wait 2");
			game.Run("click btn_close");
			game.Run("wait 1");
			tutored = Application.persistentDataPath;
		}
		string folder = Directory.CreateTempSubdirectory().FullName;
		foreach (string file in Directory.GetFiles(tutored)) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
		game = Boot(folder: folder);
		game.Run("wait 10");
		return game;
	}

	// A first run passes through Logo and Title (video, logo, ad SDK, save loaded) into Menu: the save
	// file is made with the starting values, which the account board shows.
	[Fact]
	public void FirstRunBootsIntoMenuWithTheStartingSave()
	{
		Commands game = Boot();

		game.Run("wait 20");

		Assert.Equal("Menu", Engine.SceneName);
		Assert.Equal(3000.ToString("N0"), Commands.Text("coinNumber"));
		Assert.Equal(3000, GameSave.GetInstance().Coins);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerData.dat")));
	}

	// Through the menu tutorial to Play: Loading shows one of the tips, then StartLevel starts the run.
	[Fact]
	public void PlayGoesThroughLoadingIntoTheRun()
	{
		Commands game = Boot();
		game.Run("wait 8");
		for (int i = 0; i < 9; i++)
		{
			game.Run("click btn_tipNext");
			game.Run("wait 1");
		}

		game.Run("click btn_play");
		for (int i = 0; i < 60 && Engine.SceneName != "Loading"; i++) Engine.Step();
		Assert.Contains(Commands.Text("lb_tips"), Enumerable.Range(1, 5).Select(i => Localization.Get("TIPS_" + i)));
		game.Run("wait 1");

		Assert.Equal("StartLevel", Engine.SceneName);
		Assert.NotNull(InGameManager.Instance.currentPlayer);
	}

	// Options replay the opening (the storyboard, or the video where the start is set to hold it): it plays,
	// then Menu comes back; a tap on the screen skips the storyboard's 15 s.
	[Theory]
	[InlineData(false, false)]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void OptionsReplayTheOpeningThenMenu(bool video, bool tap)
	{
		Commands game = Boot();
		if (video) SceneManager.Register("Opening", OpeningScene.BuildVideo);
		game.Run("wait 20");
		game.Run("click btn_setting");
		game.Run("wait 1");
		game.Run("click btn_Opening");
		game.Run("wait 1");

		game.Run("click btn_ok");
		for (int i = 0; i < 30 && Engine.SceneName != "Opening"; i++) Engine.Step();
		Assert.Equal("Opening", Engine.SceneName);
		Engine.Step();
		Assert.True(video ? Object.FindObjectOfType<OpeningVideoController>() : Object.FindObjectOfType<StoryboardController>());
		if (tap)
		{
			game.Run("wait 2");
			Assert.Equal("Opening", Engine.SceneName);
			game.Run("tap");
		}
		game.Run(tap ? "wait 0.1" : "wait 16");
		Assert.Equal("Menu", Engine.SceneName);
	}
}
