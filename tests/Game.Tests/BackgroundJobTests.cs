using System.Linq;
using System.Text.RegularExpressions;
using Aether;
using UnityEngine;
using Xunit;

// The game's background jobs as the start runs them: play days and stamina, analytics, sound, level data.
public class BackgroundJobTests
{
	// The save's timestamps are moved back, as if the game had been closed that long: the next start
	// counts a new play day and gives back a heart for each interval, keeping the part interval that has
	// passed, so the heart timer counts down from less than a full interval; hearts stop at the maximum,
	// with no timer left.
	[Fact]
	public void ClosedGameGetsItsHeartsBackOnTheNextStartUpToTheMaximum()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");
		GameSave save = GameSave.GetInstance();
		save.SetAndSaveStamina(2);
		save.LastAddStaminaTime -= 2 * GameTimeManager.STAMINA_ADD_INTERVAL + 100;
		save.LastPlayTime -= 24 * 3600;
		save.SaveGameTimeData();

		game.Boot();
		game.Run("wait 20");
		save = GameSave.GetInstance();
		Assert.Equal(4, save.Stamina);
		Assert.Equal(1, save.NumOfPlayDay);
		Match timer = Regex.Match(Commands.Text("staminaSlot"), @"^- (\d\d):(\d\d)$");
		Assert.InRange(int.Parse(timer.Groups[1].Value) * 60 + int.Parse(timer.Groups[2].Value), 400, 500);
		Assert.Equal(4, GameObject.Find("staminaSlot").GetComponent<StaminaSlot>().heartSpriteList.Take(GameTimeManager.MaxHeart).Count(heart => heart.enabled));

		save.LastAddStaminaTime -= 10 * GameTimeManager.STAMINA_ADD_INTERVAL;
		save.SaveGameTimeData();
		game.Boot();
		game.Run("wait 20");
		Assert.Equal(GameTimeManager.MaxHeart, GameSave.GetInstance().Stamina);
		Assert.Null(Commands.Text("staminaSlot"));
		Assert.Equal(1, GameSave.GetInstance().NumOfPlayDay);
	}

	// The analytics managers hear the SDK start, so the first tap in Menu is logged; a stamina refill bought
	// with gems logs the shop's events and AppsFlyer's purchase with its parameters.
	[Fact]
	public void FirstTapAndAPurchaseReachAnalyticsWithTheirParameters()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");
		GameSave.GetInstance().SetAndSaveStamina(2);
		GameSave.AddCurrency(GameCurrency.GEM, 10);

		game.Run("click btn_add");
		game.Run("wait 1");
		game.Run("click btn_select");
		game.Run("wait 1");

		Assert.Equal(new[] { "Game Version {Version=" + GameGlobal.VersionCode + "}", "stamina_page_btn {}", "stamina_refilled_gem_btn {}",
			"af_purchase {af_content_id=refillstamina01, af_content_type=STAMINA, af_currency=USD, af_revenue=10}", "stamina_refilled_gem {}" },
			StandInAnalytics.Logged.Select(line => line.Substring("Analytics: ".Length)));
	}

	// Menu plays the first theme and its own sounds (an index past them plays nothing); while an ad plays
	// the music is paused, and it plays on after. A change of music (to the giant's) fades out, then in.
	// Music switched off and on in the options leaves the click sounds' slots to be freed.
	[Fact]
	public void MenuMusicAndSoundsArePausedDuringAnAd()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");
		AudioSource music = GameObject.Find("MusicSource").GetComponent<AudioSource>();
		Assert.Equal("THEME01", music.clip.name);
		Assert.Equal("COIN", AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN).source.clip.name);
		Assert.Null(AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.GOT_REWARD + 1));
		bool? musicDuringAd = null;
		AdManager.Instance.onStartCallbeck += () => musicDuringAd = music.isPlaying;

		game.Run("click consumableChest");
		game.Run("click openChestBtn");
		game.Run("wait 1");

		Assert.False(musicDuringAd);
		Assert.True(music.isPlaying);

		AudioManager.ChangeBGM((int)AudioManager.GameBGM.KATA, 0.5f);
		game.Run("wait 0.4");
		Assert.Equal("THEME01", music.clip.name);
		Assert.InRange(music.volume, 0.1f, 0.4f);
		game.Run("wait 0.7");
		Assert.Equal(new object[] { "KATA", 1f }, new object[] { music.clip.name, music.volume });

		AudioObject free = AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
		game.Run("click btn_setting");
		game.Run("wait 1");
		game.Run("click btn_Music");
		game.Run("click btn_Music");
		game.Run("wait 0.1");
		Assert.Same(free, AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN));
	}

	// The level list loads with the start's tile prefabs: the levels by index (none past the last), the
	// bonus and the giant level, each with its background and tiles.
	[Fact]
	public void LevelListGivesLevelsBonusAndGiantLevel()
	{
		Scenes.Register();
		LevelManager levels = LevelManager.Instance;

		LevelData[] all = Enumerable.Range(0, levels.GetNumOfLevel()).Select(levels.GetLevelData).Append(levels.GetBonusLevelData()).Append(levels.GetKataLevelData()).ToArray();
		Assert.Equal(new[] { "level01", "level02", "level03", "levelBonus", "levelKata" }, all.Select(level => level.name));
		Assert.All(all, level => Assert.NotNull(level.bgData));
		Assert.All(all, level => Assert.NotEmpty(level.tiles));
		Assert.All(all.SelectMany(level => level.extraPrefabs), tile => Assert.NotNull(tile));
		Assert.Null(levels.GetLevelData(3));
	}
}
