using System;
using System.Collections.Generic;
using System.Linq;
using GamePopup;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The menu's jobs (M1-M18) as the start drives them. A first run plays the menu tutorial once; each test
// copies that save into its own folder and boots it into Menu.
public class MenuTests
{
	Commands game;

	static GameSave Save { get { return GameSave.GetInstance(); } }

	// Menu, past the tutorial and the first day's bonus, with nothing open.
	void Menu() { game = StartTests.Tutored(); }

	void Run(params string[] lines) { foreach (string line in lines) game.Run(line); }

	// A tap on the newest object of that name: the one on the top popup.
	void Tap(string name) { Run("click " + name + " " + Engine.Objects.Count(g => g.name == name && g.activeInHierarchy)); }

	// Menu again, as the end of a run brings it, with the save as it is now.
	void Reenter()
	{
		SceneManager.LoadScene("Menu");
		Run("wait 2");
	}

	// Spends all the coins, gems or coupons.
	static void Spend(GameCurrency currency)
	{
		GameSave.UseCurrency(currency, currency == GameCurrency.COIN ? Save.Coins : currency == GameCurrency.GEM ? Save.Gems : Save.Coupons, (value, success) => { });
	}

	static BasicPopup Top()
	{
		PopupController popups = GamePrepareManager.Instance.PopupController;
		return popups.NumOfPopupInScene() == 0 ? null : popups.GetPopupByID(popups.popupInScene.Last());
	}

	static string Message() { return Top() is MessagePopup ? Commands.Text("lb_msg") : null; }

	static int Items() { return Enum.GetValues(typeof(ConsumablesType)).Cast<ConsumablesType>().Sum(t => Save.GetConsumableQty(t)); }

	// M1: the boards show the save (currencies, rank and exp, local best); the first hamster is unlocked.
	[Fact]
	public void M01_MenuBoardsShowTheSave()
	{
		Menu();
		GameSave.AddCurrency(GameCurrency.GEM, 42);
		GameSave.AddCurrency(GameCurrency.COUPON, 7);
		Save.SetPlayerRankData(3, 500, success => { });
		Save.HighestGameScoreAllTime = 12345;
		Reenter();

		Assert.Equal("3,200", Commands.Text("coinNumber"));
		Assert.Equal("42", Commands.Text("gemNumber"));
		Assert.Equal("7", Commands.Text("Coupon_field"));
		Assert.Equal("3", Commands.Text("lb_rank"));
		Assert.Equal("50%", Commands.Text("lb_exp"));
		Assert.Equal("12,345", Commands.Text("lb_score"));
		Assert.Equal(1, Save.GetHamsterLevel("hs01"));
	}

	// M2: an upgrade level takes its coins; without them the game says so and the level stays.
	[Fact]
	public void M02_UpgradeTakesItsCoinsAndRefusesWithoutThem()
	{
		Menu();
		Run("click btn_powerUp", "wait 1", "click btn_upgrades0", "wait 1", "click btn_buy", "wait 1");

		Assert.Equal(3000, Save.Coins);
		Assert.Equal(2, Save.GetUpgradesLevel(UpgradesType.LIFE));
		Assert.Equal("Lv.2", Commands.Text("lb_qty"));
		Assert.Equal("<COIN> 400", Commands.Text("lb_price"));

		Spend(GameCurrency.COIN);
		Run("click btn_buy", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_COINS"), Message());
		Assert.Equal(2, Save.GetUpgradesLevel(UpgradesType.LIFE));
	}

	// M3: a consumable is bought and switched on for the next run, then off; one paid in gems is refused
	// without gems.
	[Fact]
	public void M03_ConsumableIsBoughtAndToggledAndRefusedWithoutGems()
	{
		Menu();
		Run("click btn_powerUp", "wait 1", "click btn_consumables1", "wait 1", "click btn_buy", "wait 1");
		Assert.Equal(2900, Save.Coins);
		Assert.Equal(1, Save.GetConsumableQty(ConsumablesType.ADDLIFE));
		Assert.True(Save.GetConsumablesState(ConsumablesType.ADDLIFE));
		Assert.Equal(Localization.Get("CANCEL"), Commands.Text("lb_price"));

		Run("click btn_buy", "wait 1");
		Assert.False(Save.GetConsumablesState(ConsumablesType.ADDLIFE));
		Assert.Equal(Localization.Get("USE"), Commands.Text("lb_price"));

		Run("click btn_consumables0", "wait 1", "click btn_buy", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_GEMS"), Message());
		Assert.Equal(0, Save.GetConsumableQty(ConsumablesType.RESURRECT));
	}

	// M4: the free chest opens through its ad, gives coupons or hearts and starts its timer; until that
	// runs out its open button takes no tap, and a popup closed meanwhile stays shut. The consumable chest
	// gives a consumable.
	[Fact]
	public void M04_FreeChestOpensWhenItsTimerIsDoneAndNotBefore()
	{
		Menu();
		int before = Save.Coupons + Save.Stamina;
		Run("click btn_chestMenu", "click UIIconButtonStruct(Clone) 3", "wait 1", "click openChestBtn", "wait 2");
		int got = Save.Coupons + Save.Stamina;
		Assert.True(got > before);
		Assert.InRange((Save.NextFreeChestTime("free_chest", 0) - DateTime.UtcNow).TotalMinutes, 239, 240);

		Run("click UIButtonStruct(Clone)", "click UIIconButtonStruct(Clone) 3", "wait 1", "click openChestBtn", "wait 2");
		Assert.Equal(got, Save.Coupons + Save.Stamina);
		Assert.IsType<ChestPopup>(Top());
		Assert.StartsWith("<AD_C> 239:", Commands.Text("openChestBtn"));

		// Closed during its countdown, the popup's timer ends with it: its open button stays shut.
		Save.SetNextFreeChestTime("free_chest", DateTime.UtcNow.AddSeconds(5));
		Run("click btn_close", "wait 1", "click UIIconButtonStruct(Clone) 3", "wait 1");
		Collider open = GameObject.Find("openChestBtn").GetComponent<UIButtonStruct>().Collider;
		Run("click btn_close", "wait 5");
		Assert.False(open.enabled);

		int items = Items();
		Run("click btn_powerUp", "wait 1", "click consumableChest", "wait 1", "click openChestBtn", "wait 2");
		Assert.True(Items() > items);
	}

	// M5: the shop's rows give what they say: a coin pack for gems, a heart refill for gems or an ad;
	// refused without gems, and a refill when the hearts are full.
	[Fact]
	public void M05_ShopPacksGiveWhatTheirRowsSay()
	{
		Menu();
		GameSave.AddCurrency(GameCurrency.GEM, 20);
		Run("click btn_addcoin", "wait 1", "click btn_select 2", "wait 1");
		Assert.Equal(4200, Save.Coins);
		Assert.Equal(10, Save.Gems);
		Assert.Equal(Localization.Get("SYS_MSG_PUR_SUCC"), Commands.Text("lb_msg"));

		Run("click UIButtonStruct(Clone)", "click btn_close", "wait 1", "click btn_add", "wait 1", "click btn_select 1", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_ENERGY_FULL"), Message());

		Tap("btn_close");
		Save.SetAndSaveStamina(0);
		Run("click btn_select 1", "wait 1");
		Assert.Equal(5, Save.Stamina);
		Assert.Equal(0, Save.Gems);

		Run("click UIButtonStruct(Clone)", "wait 1");
		Save.SetAndSaveStamina(0);
		Run("click btn_select 1", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_GEMS"), Message());
		Tap("btn_close");
		Run("wait 1", "click btn_select 2", "wait 2");
		Assert.Equal(5, Save.Stamina);
	}

	// M6: the power-up deal shows all its items; a special deal and a gem pack bought with money end unpaid
	// with the store's reason; a paid one whose receipt the game refuses gives nothing and says so.
	[Fact]
	public void M06_InAppPurchaseEndsUnpaidWithTheFailureMessage()
	{
		Menu();
		Run("click btn_chestMenu", "click UIIconButtonStruct(Clone) 4", "wait 1");
		Assert.Equal(new[] { "RESURRECT", "ADDLIFE", "PUPSEX", "DASHSTART", "EXTRAEXP" }.Select(k => Localization.Get(k)), Commands.Labels().Where(l => l.name.StartsWith("iconLableList")).Select(l => l.text));
		Run("click btn_close", "wait 1", "click UIIconButtonStruct(Clone) 1", "wait 1", "click openChestBtn", "wait 1");
		Assert.Equal(Localization.Get("PaymentDeclined"), Message());
		Assert.Equal(0, Save.GetSidekickLevel("sk06"));

		Run("click btn_close", "wait 1");
		Run("click btn_addgem", "wait 1", "click btn_select 2", "wait 1");
		Assert.Equal(Localization.Get("PaymentDeclined"), Message());
		Assert.Equal(0, Save.Gems);

		Tap("btn_close");
		UnityEngine.Purchasing.StandInStore.PayNextPurchase();
		Run("click btn_select 2", "wait 1");
		Assert.Equal(Localization.Get("UnableToPurchase"), Message());
		Assert.Equal(0, Save.Gems);
		Assert.False(Save.RemoveAD);
	}

	// M7: the cells' level pips differ in colour by tens of levels (the first hamster at level 12, the second
	// shown at level 1); a hamster is bought with coins and selected; its next level is refused without gems.
	[Fact]
	public void M07_HamsterIsBoughtAndSelectedAndRefusedWithoutGems()
	{
		Menu();
		for (int i = 0; i < 11; i++) Save.UpgradeHamster("hs01", success => { });
		Run("click btn_hamster", "wait 1");
		Color[] Pips(string name) { return Engine.Objects.Select(g => g.GetComponent<HamsterTableCell>()).Last(c => c != null && c.lb_name.text == Localization.Get(name)).spn_level.spriteList.Select(p => p.color).ToArray(); }
		Assert.NotEqual(Pips("HS01_NAME"), Pips("HS02_NAME"));

		Run("click btn_select 2", "wait 1", "click btn_purchase", "wait 1");
		Assert.Equal(1200, Save.Coins);
		Assert.Equal(1, Save.GetHamsterLevel("hs02"));
		Assert.Equal("hs02", Save.SelectedHamster);

		Run("click btn_gem_purchase", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_GEMS"), Message());
		Assert.Equal(1, Save.GetHamsterLevel("hs02"));
	}

	// M8: a sidekick is bought with coins, then selected.
	[Fact]
	public void M08_SidekickIsBoughtThenSelected()
	{
		Menu();
		Run("click btn_sidekick", "wait 1", "click btn_select 2", "wait 1", "click btn_purchase", "wait 1");
		Assert.Equal(1700, Save.Coins);
		Assert.Equal(1, Save.GetSidekickLevel("sk02"));

		Tap("btn_close");
		Run("wait 1", "click btn_select 2");
		Assert.Equal("sk02", Save.SelectedSidekick);
	}

	// M8: the free sidekick bought in its own popup during the tutorial goes on to its next level, for coins
	// or gems.
	[Fact]
	public void M08_FreeSidekickBoughtInItsPopupOffersBothUpgrades()
	{
		game = StartTests.Boot();
		Run("wait 8", "click btn_tipNext", "wait 1", "click btn_tipNext", "wait 1", "click btn_tipNext", "wait 1", "click btn_purchase", "wait 1");
		Assert.Equal(1, Save.GetSidekickLevel("sk01"));
		Assert.Equal("<GEM> 3", Commands.Text("lb_gem_price"));
		Run("click btn_gem_purchase", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_GEMS"), Message());
	}

	// M9: the first day of the second week pays that day's row.
	[Fact]
	public void M09_DailyBonusPaysTheDayOfTheWeek()
	{
		Menu();
		Save.NumOfPlayDay = 7;
		Save.BonusGotCount = 6;
		Run("click btn_dailyBonus", "wait 2");
		Assert.Equal(3600, Save.Coins);
		Assert.Equal(7, Save.BonusGotCount);
	}

	// M10: the mission is refreshed for its cost (refused without coins) and a completed one pays its
	// reward.
	[Fact]
	public void M10_MissionRefreshesForItsCostAndPaysWhenComplete()
	{
		Menu();
		Run("click btn_mission", "wait 1");
		string first = Commands.Text("lb_missionDesc");
		Run("click btn_renew", "wait 1");
		Assert.Equal(3100, Save.Coins);
		Assert.NotEqual(first, Commands.Text("lb_missionDesc"));

		Spend(GameCurrency.COIN);
		string second = Commands.Text("lb_missionDesc");
		Run("click btn_renew", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_COINS"), Message());
		Tap("btn_close");
		Run("click btn_close", "wait 1");

		Save.MissionComplete = true;
		Mission mission = GamePrepareManager.Instance.MissionManager.GetCurrentMission();
		Run("click btn_mission", "wait 1", "click btn_complete", "wait 1");
		Assert.Equal(mission.reward.value, Save.Coins + Save.Gems + Save.Coupons);
		Assert.False(Save.MissionComplete);
		Assert.NotEqual(second, Commands.Text("lb_missionDesc"));
	}

	// M11: a full collection pays its reward and starts over; one not yet full takes no tap.
	[Fact]
	public void M11_FullCollectionPaysItsReward()
	{
		Menu();
		Save.SetPeopleCollectedFlag("PPL_01");
		Save.SetPeopleCollectedFlag("PPL_02");
		Run("click btn_collection", "wait 1", "click btn_select 2", "wait 1");
		Assert.Equal(0, Save.Coupons);

		Run("click btn_select 1", "wait 1");
		Assert.Equal(3700, Save.Coins);
		Assert.False(Save.GetPeopleCollectFlag("PPL_01"));
	}

	// M12: music is switched off and saved; the notification toggle and the Facebook sign-in show their state
	// on their own buttons; the language chosen is applied to the menu's labels, saved and kept on the next
	// start; the credits roll.
	[Fact]
	public void M12_OptionsLanguageAndCredits()
	{
		Menu();
		Run("click btn_setting", "wait 1", "click btn_Music", "click btn_Notification");
		OptionPopup options = Assert.IsType<OptionPopup>(Top());
		Assert.Equal(Save.GetGameSettingState(GameGlobal.SettingOption.Notification) ? options.spNameOn : options.spNameOff, GameObject.Find("btn_Notification").GetComponent<UIButton>().normalSprite);
		Assert.DoesNotContain(GameObject.Find("btn_Crdits").GetComponent<UIButton>().normalSprite, new[] { options.spNameOn, options.spNameOff });
		Run("click btn_Languages", "wait 1", "click btn_Languages3", "wait 1");
		Assert.False(Save.GetGameSettingState(GameGlobal.SettingOption.Music));
		Assert.Equal("JA", Localization.language);
		Assert.Equal(3, Save.LanguagesIndex);
		Assert.Equal(Localization.Get("SCORE", 3), Commands.Text("lb_title"));
		Assert.NotEqual(Localization.Get("SCORE", 0), Commands.Text("lb_title"));

		Tap("btn_close");
		Run("wait 1", "click btn_FBLogout", "wait 1");
		Assert.Equal(options.spNameOn, GameObject.Find("btn_FBLogout").GetComponent<UIButton>().normalSprite);
		Assert.DoesNotContain(GameObject.Find("btn_Languages").GetComponent<UIButton>().normalSprite, new[] { options.spNameOn, options.spNameOff });
		Run("click btn_Crdits", "wait 1");
		Assert.IsType<CreditsPopup>(Top());

		game.Boot();
		Run("wait 10");
		Assert.Equal("JA", Localization.language);
		Assert.Equal(Localization.Get("SCORE", 3), Commands.Text("lb_title"));
	}

	// M13: the player signs in; the run's best score is posted and listed on the friends' leaderboard;
	// an invite answered cancelled adds nobody; liking the page gives its gems.
	[Fact]
	public void M13_FacebookSignInLeaderboardInviteAndPageLike()
	{
		Menu();
		Run("click btn_login", "wait 1");
		Assert.True(FBManager.IsLoggedIn());
		Assert.Equal(Localization.Get("LEADERBOARD"), Commands.Text("lb_title"));

		Run("click addFriendListener", "wait 1");
		Assert.Null(Top());
		Assert.Null(Save.InvitedFriendList);

		Run("click btn_news", "wait 1", "click btn_ok", "wait 2");
		Assert.Equal(50, Save.Gems);
		Assert.True(Save.LikedFansPage);

		Result(1234, 0, 0);
		Run("click btn_share", "wait 1");
		Assert.IsType<ResultPopup>(Top());
		Run("click btn_close", "wait 2");
		Assert.Equal(new[] { "1", "1,234", "Local Player" }, Commands.Labels().Where(l => l.transform.parent.name == "001").Select(l => l.text).OrderBy(t => t));
	}

	// A run's result as the run leaves it, then Menu; the result popup is counted up.
	void Result(int score, int coin, float distance, Dictionary<string, object> people = null)
	{
		ResultStates result = GameStateManager.Instance.ResultStates;
		GameStateManager.Instance.SetPlayRankScoreMultiple(1);
		result.score = score;
		result.coin = coin;
		result.runDistance = distance;
		result.collectPeopleDict = people ?? new Dictionary<string, object>();
		result.resultSaved = true;
		AdManager.Instance.PreloadEvent("double_rewards");
		Run("wait 1");
		Reenter();
		Run("wait 3");
	}

	// M14: the rating prompt opens the store; more games plays its ad and closes.
	[Fact]
	public void M14_RatingPromptAndMoreGames()
	{
		Menu();
		Save.NumOfPlayDay = 3;
		Save.BonusGotCount = 3;
		Reenter();
		Assert.IsType<RatingPopup>(Top());
		Run("click btn_star5", "click btn_ok", "wait 1");
		Assert.StartsWith("http://play.google.com/store/apps/details?id=", Application.LastOpenedURL);
		Assert.True(Save.IsPlayerRated);

		Run("click btn_sideMenu", "click btn_MoreGames");
		Assert.Equal(PopupType.Basic, Top().GetPopupType());
		Run("wait 2");
		Assert.Null(Top());
	}

	// M15: the first run's menu tutorial ends with the free sidekick; the first-play tip starts a run.
	[Fact]
	public void M15_MenuTutorialAndFirstPlayTip()
	{
		Menu();
		Assert.Equal(GameSave.MenuTutorialState.END, Save.MenuTutorialProcess);
		Assert.Equal(1, Save.GetSidekickLevel("sk01"));
		Assert.Equal("sk01", Save.SelectedSidekick);

		Save.InGameTutorialProcess = GameSave.InGameTutState.STARTED;
		int hearts = Save.Stamina;
		Reenter();
		Run("click btn_tipNext", "wait 2");
		Assert.Equal("StartLevel", Engine.SceneName);
		Assert.Equal(hearts - 1, Save.Stamina);
	}

	// M15: a second tap (here Back) while a step waits to move on takes no second step.
	[Fact]
	public void M15_SecondTapWhileAStepWaitsTakesNoStep()
	{
		game = StartTests.Boot();
		Run("wait 8", "click btn_tipNext", "wait 1", "click btn_tipNext", "key escape", "wait 1");
		Assert.Equal(2, UnityEngine.Object.FindObjectOfType<TipsBoard>().currentTutorialIdx);
		Assert.Equal(new[] { "tip_SK_SELECT" }, Engine.Objects.Where(g => g.name == "btn_tipNext" && g.activeInHierarchy).Select(g => g.transform.parent.name));
	}

	// M16: the run's result shows one icon for the one person collected, pays its coins doubled by the ad and
	// its exp; the rank-up popup shows the new rank's bonus and reward, opens and closes without an error and
	// pays once; the completed mission pops.
	[Fact]
	public void M16_ResultWithDoubleRewardsRankUpAndMissionComplete()
	{
		Menu();
		Save.InGameTutorialProcess = GameSave.InGameTutState.END;
		Save.MissionComplete = true;
		Save.SetPlayerRankData(4, 1200, success => { });
		Result(5000, 100, 60, new Dictionary<string, object> { { "PPL_01", 1 } });
		Assert.Single(Assert.IsType<ResultPopup>(Top()).pplIcons, icon => icon.enabled);
		Run("click btn_doubleReward", "wait 2");
		Assert.Equal("200", Commands.Text("lb_coin"));
		System.IO.TextWriter console = Console.Out, log = new System.IO.StringWriter();
		Console.SetOut(log);
		Run("click btn_close", "wait 2");

		Assert.Equal(5000, Save.HighestGameScoreAllTime);
		Assert.Equal(5, Save.PlayerRank);
		Assert.Equal(70, Save.PlayerExp);
		Assert.Equal(3200 + 200, Save.Coins);
		Assert.True(Save.GetPeopleCollectFlag("PPL_01"));
		RankPopup rank = Assert.IsType<RankPopup>(Top());
		Assert.Equal(new[] { "4%", "400", "5" }, new[] { rank.lb_levelBonus.text, rank.lb_coin.text, rank.lb_gem.text });

		Run("click btn_close", "wait 2");
		Console.SetOut(console);
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(3400 + 400, Save.Coins);
		Assert.Equal(5, Save.Gems);
		Assert.IsType<MissionPopup>(Top());
	}

	// M16: a result that passes two ranks pays each rank's reward, in turn.
	[Fact]
	public void M16_TwoRanksUpPayEachRanksReward()
	{
		Menu();
		Save.SetPlayerRankData(3, 990, success => { });
		Result(100, 0, 1270);
		Run("click btn_close", "wait 2", "click btn_close", "wait 2", "click btn_close", "wait 2");
		Assert.Equal(5, Save.PlayerRank);
		Assert.Equal(new[] { 3200 + 350 + 400, 5 }, new[] { Save.Coins, Save.Gems });
	}

	// M16: a run with the extra exp item bought saves the experience that its result shows.
	[Fact]
	public void M16_ExtraExpIsSavedAsTheResultShowsIt()
	{
		Menu();
		Save.InGameTutorialProcess = GameSave.InGameTutState.END;
		Run("click btn_powerUp", "wait 1", "click btn_consumables4", "wait 1", "click btn_buy", "wait 1", "click btn_play", "wait 30");
		ResultPopup result = Assert.IsType<ResultPopup>(Top());
		int shown = int.Parse(result.lb_exp.numText.text);
		Assert.True(shown > GameStateManager.Instance.ResultStates.runDistance);

		Run("click btn_close", "wait 2");
		Assert.Equal(shown, Save.PlayerExp);
	}

	// A result without people collected is paid once: Menu again shows no result.
	[Fact]
	public void M16_ResultIsPaidOnce()
	{
		Menu();
		Result(100, 50, 0);
		Run("click btn_close", "wait 2");
		Assert.Equal(3250, Save.Coins);

		Reenter();
		Run("wait 3");
		Assert.IsNotType<ResultPopup>(Top());
		Assert.Equal(3250, Save.Coins);
	}

	// M17: the side and chest menus open; Escape closes the top popup, and on the main page asks to
	// quit.
	[Fact]
	public void M17_MenusEscapeAndQuit()
	{
		Menu();
		Run("click btn_sideMenu", "wait 1");
		Assert.NotNull(GameObject.Find("btn_Setting"));
		Run("click btn_Setting", "wait 1");
		Assert.IsType<OptionPopup>(Top());
		Run("key escape", "wait 1");
		Assert.Null(Top());

		Run("key escape", "wait 1");
		Assert.Equal(Localization.Get("EXIT_MSG"), Commands.Text("lb_msg"));
		Assert.False(game.Run("click UIButtonStruct(Clone)"));
	}

	// M18: Play spends a heart and reserves the consumables switched on, then Loading leads to the run;
	// without hearts the game says so.
	[Fact]
	public void M18_PlaySpendsAHeartAndStartsTheRun()
	{
		Menu();
		Save.SetAndSaveStamina(0);
		Run("click btn_play", "wait 1");
		Assert.Equal(Localization.Get("SYS_MSG_NO_ENERGY"), Message());

		Save.SetAndSaveStamina(5);
		Run("click btn_close", "click btn_powerUp", "wait 1", "click btn_consumables1", "wait 1", "click btn_buy", "wait 1", "click btn_play", "wait 2");
		Assert.Equal(4, Save.Stamina);
		Assert.Equal(2900, Save.Coins);
		Assert.Equal("StartLevel", Engine.SceneName);
	}

	// M18: consumables switched on without stock are reserved when the power-ups open; with the gems spent
	// since, Play's charge fails, gives back the coins that it took and closes its loading; Play then starts
	// the run.
	[Fact]
	public void M18_FailedGemChargeGivesBackTheCoinsAndPlayCanBeTappedAgain()
	{
		Menu();
		GameSave.AddCurrency(GameCurrency.GEM, 5);
		Save.SetConsumablesState(ConsumablesType.RESURRECT, true);
		Save.SetConsumablesState(ConsumablesType.ADDLIFE, true);
		Run("click btn_powerUp", "wait 1");
		Assert.Equal(new[] { 300, 5 }, new[] { Save.TempUsedCoins, Save.TempUsedGems });

		Spend(GameCurrency.GEM);
		Run("click btn_play", "wait 2");
		Assert.Equal(3200, Save.Coins);
		Assert.Null(Top());

		Run("click btn_play", "wait 2");
		Assert.Equal("StartLevel", Engine.SceneName);
	}
}
