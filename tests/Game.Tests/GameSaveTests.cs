using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// GameSave as the Title scene starts it: an object carrying GameSave wakes, then LoadGameSetting and
// Initialize load playerData.dat from Application.persistentDataPath. Each Start is a new start of the game
// on the same save folder.
public class GameSaveTests
{
	string folder = Directory.CreateTempSubdirectory().FullName;
	List<float> progress = new List<float>();

	GameSave Start()
	{
		Engine.Reset();
		Application.persistentDataPath = folder;
		GameSave save = new GameObject("GameSave").AddComponent<GameSave>();
		progress.Clear();
		save.LoadGameSetting();
		save.Initialize(progress.Add);
		return save;
	}

	// Every step of the load chain reports once, in order, ending at 1.
	void AssertLoadedOnce()
	{
		Assert.Equal(Enumerable.Range(0, 16).Where(step => step != 1).Select(step => step / 15f), progress);
	}

	// A new player gets the starting coins and stamina; the file is encrypted, and the next start reads it
	// back without seeding the defaults again.
	[Fact]
	public void FirstRunSeedsDefaultsIntoAnEncryptedFileThatTheNextStartReadsBack()
	{
		GameSave save = Start();
		AssertLoadedOnce();
		Assert.Equal(3000, save.Coins);
		Assert.Equal(30, save.Stamina);
		Assert.True(GameSave.UseCurrency(GameCurrency.COIN, 500));

		string text = File.ReadAllText(Path.Combine(folder, "playerData.dat"));
		Assert.NotEqual('{', text[0]);
		Assert.DoesNotContain("COINS", text);

		save = Start();
		AssertLoadedOnce();
		Assert.Equal(2500, save.Coins);
		Assert.Equal(30, save.Stamina);
		Assert.Equal(1, save.PlayerRank);
	}

	// Spending more than the balance is refused with nothing changed; spends and additions fire the
	// currency's event and are saved.
	[Fact]
	public void CurrencyIsNotSpentBelowZeroAndChangesAreSavedWithTheirEvents()
	{
		GameSave save = Start();
		var events = new List<string>();
		save.OnCoinsValueChange += value => events.Add("coins " + value);
		save.OnGemValueChange += value => events.Add("gems " + value);
		save.OnCouponValueChange += value => events.Add("coupons " + value);
		var answers = new List<string>();

		Assert.False(GameSave.UseCurrency(GameCurrency.COIN, 3001));
		Assert.True(GameSave.UseCurrency(GameCurrency.COIN, 1000));
		GameSave.AddCurrency(GameCurrency.GEM, 50, (value, success) => answers.Add(value + " " + success));
		GameSave.UseCurrency(GameCurrency.GEM, 60, (value, success) => answers.Add(value + " " + success));
		GameSave.AddCurrency(GameCurrency.COUPON, 3);
		GameSave.UseCurrency(GameCurrency.COUPON, 2, (value, success) => answers.Add(value + " " + success));

		Assert.Equal(new[] { "coins 2000", "gems 50", "coupons 3", "coupons 1" }, events);
		Assert.Equal(new[] { "50 True", "50 False", "1 True" }, answers);
		save = Start();
		Assert.Equal(new[] { 2000, 50, 1 }, new[] { save.Coins, save.Gems, save.Coupons });
	}

	// A new player's language comes from the device locale, matched by its language part when the full
	// name is unknown, and is saved with music and sound for the next start.
	[Fact]
	public void StartLanguageComesFromTheLocaleAndIsSavedWithMusicAndSound()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		GameSave save = Start();
		CultureInfo.CurrentCulture = culture;
		Assert.Equal("JA", Localization.language);
		Assert.False(save.SwitchGameSettingState(GameGlobal.SettingOption.Music));
		Assert.False(save.SwitchGameSettingState(GameGlobal.SettingOption.SFX));
		Assert.True(save.SwitchGameSettingState(GameGlobal.SettingOption.SFX));

		save = Start();
		Assert.False(save.GetGameSettingState(GameGlobal.SettingOption.Music));
		Assert.True(save.GetGameSettingState(GameGlobal.SettingOption.SFX));
		Assert.Equal("JA", save.SelectedLanguage);
	}
}
