// The Menu scene: the GameManager (managers, tables, popups), the sound manager, and the UI: the menu
// controller with its boards (account, buttons, characters, leaderboard, upgrades, chests, side menu,
// tips), the dim background behind popups and the UI camera under which popups open.
using System;
using System.Linq;
using UnityEngine;

public static class MenuScene
{
	/// <summary>
	/// Builds every object first and calls Wake once at the end, so all fields, including the
	/// GameManager's link back to the menu, are set before any of them is woken.
	/// </summary>
	public static void Build()
	{
		GameObject ui = Scenes.Root("UI Root");
		Camera camera = Scenes.Add<Camera>(ui, "Camera");
		Scenes.On<UICamera>(camera.gameObject);
		MenuUIController menu = Scenes.Add<MenuUIController>(ui, "MenuUIController");
		Scenes.Set(menu, "uiCamera", camera);
		// Inactive, the cheat button is not found by GameObject.Find and not listed by show, so no
		// command can tap it.
		Scenes.Get<UIButton>(menu, "btn_debugCheat").gameObject.SetActive(false);
		Scenes.On<UIPanel>(menu.DimBackground).gameObject.SetActive(false);
		// The button order is the enum's values in ascending order; the upgrade board below makes
		// one button for each value, so the counts match.
		Scenes.Set(menu, "upgradesBtnSeq", Enum.GetValues(typeof(UpgradesType)));
		Scenes.Set(menu, "consumablesBtnSeq", Enum.GetValues(typeof(ConsumablesType)));

		AccountBorad account = Scenes.Part<AccountBorad>(menu, "board_ac");
		Scenes.On<UITable>(account.gameObject);
		Scenes.Part<PulsateNumber>(account, "coinNumber");
		Scenes.Part<PulsateNumber>(account, "gemNumber");
		Scenes.Part<PulsateNumber>(account, "couponNumber", "Coupon_field");
		// Six heart sprites, the same count the stamina tutorial step gets below.
		Scenes.Parts<UISprite>(Scenes.Part<StaminaSlot>(account, "staminaSlot"), "heartSpriteList", 6);
		Scenes.Part<ExpBar>(account, "expBar");

		MenuButtonBorad buttons = Scenes.Part<MenuButtonBorad>(menu, "board_btn");
		// Six sprite names by button index; indexes 2 and 3 stay empty.
		Scenes.Set(buttons, "buttonSPName", new[] { "BTN_START", "BTN_MISSION", "", "", "BTN_BACK", "BTN_POWERUP" });
		// Only these three buttons get a UIEventListener; the other buttons on the board do not.
		foreach (string name in new[] { "btn_play", "btn_mission", "btn_powerUp" }) Scenes.On<UIEventListener>(Scenes.Part<UILableButton>(buttons, name).gameObject);
		Scenes.Get<TweenScale>(buttons, "btnStartTweener").enabled = false;

		CharacterBoard characters = Scenes.Part<CharacterBoard>(menu, "board_char");
		// One Hamster() call feeds both fields, so the hamster and its shadow share one skeleton
		// asset.
		characters.hamster.skeletonDataAsset = characters.hamsterShadow.skeletonDataAsset = PlayerPrefab.Hamster();

		LeaderBoard leader = Scenes.Part<LeaderBoard>(menu, "board_leader");
		// Each of the three gate units gets a collider.
		foreach (UISprite unit in Scenes.Parts<UISprite>(Scenes.Part<UIGate>(leader, "gate"), "gateUnits", 3)) Scenes.On<Collider>(unit.gameObject);
		// The info panel holds the item's name, icon, text, price and buy button; the login panel the login button and the local best.
		foreach (string name in new[] { "lb_name", "sp_icon", "lb_desc", "sp_btnIcon", "lb_price", "lb_qty", "btn_buy" }) Scenes.Get<Component>(leader, name).transform.SetParent(Scenes.Get<UIPanel>(leader, "infoPanel").transform, false);
		foreach (string name in new[] { "btn_login", "lb_score" }) Scenes.Get<Component>(leader, name).transform.SetParent(Scenes.Get<UIPanel>(leader, "loginPanel").transform, false);
		UIScorePanel scores = Scenes.Part<UIScorePanel>(leader, "scorePanel");
		// The score panel's own object becomes its cachedGameObject.
		Scenes.Own(scores, "cachedGameObject");
		Scenes.Set(scores, "cellPrefab", Scenes.Load<UIScoreCell>("Prefabs/UIScoreCell"));

		UpgradeBoard upgrades = Scenes.Part<UpgradeBoard>(menu, "board_upgrade");
		// Each upgrade and consumable button becomes its own eventTrigger.
		foreach (UpsButton b in Scenes.Parts<UpsButton>(upgrades, "btn_upgrades", Enum.GetValues(typeof(UpgradesType)).Length)) Scenes.Own(b, "eventTrigger");
		foreach (ConsButton b in Scenes.Parts<ConsButton>(upgrades, "btn_consumables", Enum.GetValues(typeof(ConsumablesType)).Length)) Scenes.Own(b, "eventTrigger");
		Prefabs.Button<UIButtonStruct>(upgrades, "consumableChest");

		ChestBoard chests = Scenes.Part<ChestBoard>(menu, "board_chest");
		chests.buttonPrefab = Scenes.Load<UIIconButtonStruct>("Prefabs/UIIconButtonStruct");
		Scenes.Part<UISpriteSwitcher>(chests, "spMenuBg");
		// Both boards name their menu button btnMenu; distinct names let click pick the chest
		// board's or the side menu's button, which GameObject.Find by one shared name could not.
		Scenes.Get<UIButton>(chests, "btnMenu").name = "btn_chestMenu";
		chests.btnGrid.gameObject.SetActive(false);

		SideMenuBoard side = Scenes.Part<SideMenuBoard>(menu, "board_sideMenu");
		Scenes.Get<UIButton>(side, "btnMenu").name = "btn_sideMenu";
		GameObject group = Scenes.Get<GameObject>(side, "goBtnGroup");
		// One button per side-menu name in the enum's order, e.g. btn_ followed by each name, all
		// under the group, which is then hidden.
		Scenes.Set(side, "buttons", Enum.GetNames(typeof(SideMenuBoard.SideMenuButtonName)).Select(n => Prefabs.Button<UIButtonStruct>(group, "btn_" + n)).ToArray());
		group.SetActive(false);

		TipsBoard tips = Scenes.Part<TipsBoard>(menu, "tipsBoard");
		// One tutorial step for each TipAct value, NONE included.
		tips.tipsContainer = Enum.GetValues(typeof(TipsBoard.TipAct)).Cast<TipsBoard.TipAct>().Select(act => Tip(tips, act)).ToArray();
		// An explicit name keeps this step from sharing tip_NONE with the NONE step made above.
		tips.tipStartPlay = Tip(tips, TipsBoard.TipAct.NONE, "tip_play");
		Scenes.On<UILableButton>(tips.tipStartPlay.nextTrigger.gameObject);
		tips.gameObject.SetActive(false);

		GameObject manager = Prefabs.GameManager();
		Scenes.Set(manager.GetComponent<GamePrepareManager>(), "menuUIController", menu);
		Scenes.Wake(ui, manager, Prefabs.Audio(typeof(AudioManager.MenuSFXIdx)));
	}

	// A step of the menu tutorial: its panel, shown while the step lasts, with the tap that goes on.
	static TipsBoard.TipsStep Tip(TipsBoard tips, TipsBoard.TipAct act, string name = null)
	{
		// Without a name the step is called tip_ plus its act, e.g. tip_STAMINA.
		var step = new TipsBoard.TipsStep { act = act, targetObject = new GameObject(name ?? "tip_" + act) };
		step.targetObject.transform.SetParent(tips.transform, false);
		// The panel starts inactive; it is shown only while its step lasts.
		step.targetObject.SetActive(false);
		step.nextTrigger = Scenes.Add<UIEventTrigger>(step.targetObject, "btn_tipNext");
		// The stamina step carries its own stamina slot with six hearts, like the account board's.
		if (act == TipsBoard.TipAct.STAMINA) Scenes.Parts<UISprite>(Scenes.On<StaminaSlot>(step.targetObject), "heartSpriteList", 6);
		return step;
	}
}
