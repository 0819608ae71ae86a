// The prefabs that the game loads or instantiates, and the objects that several scenes hold, built from
// the game's own classes. GameManager carries the menu's managers, each on its own object with the table
// components that it reads (GetComponent on its own object), and the popup controller with one popup
// prefab for each popup type.
using System;
using System.Linq;
using GamePopup;
using Google2u;
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		Scenes.Prefab("Prefabs/GameStateManager", () => Scenes.Root<GameStateManager>("GameStateManager").gameObject);
		Scenes.Prefab(GamePrepareManager.GameManagerPrefabPath, GameManager);
		Scenes.Prefab("Prefabs/Opening", OpeningScene.Storyboard);
		Scenes.Prefab("Prefabs/UIScoreCell", () => Scenes.Root<UIScoreCell>("UIScoreCell").gameObject);
		Scenes.Prefab("Prefabs/UIButtonStruct", () => Button<UIButtonStruct>(Scenes.Root("UIButtonStruct")).gameObject);
		Scenes.Prefab("Prefabs/UIIconButtonStruct", () =>
		{
			UIIconButtonStruct button = Button<UIIconButtonStruct>(Scenes.Root("UIIconButtonStruct"));
			Scenes.On<UILocalize>(button.lb_name.gameObject);
			return button.gameObject;
		});
		Scenes.Prefab("Prefabs/PackageTableCell", () => Cell<PackageTableCell>(Scenes.Root("PackageTableCell")).gameObject);
		Scenes.Prefab("Prefabs/HamsterTableCell", () => Cell<HamsterTableCell>(Scenes.Root("HamsterTableCell")).gameObject);
		Scenes.Prefab("Prefabs/SideKickTableCell", () => Cell<SideKickTableCell>(Scenes.Root("SideKickTableCell")).gameObject);
		Scenes.Prefab("Prefabs/CollectionTableCell", () => Cell<CollectionTableCell>(Scenes.Root("CollectionTableCell")).gameObject);
		foreach (PopupType type in Popups) Scenes.Prefab("Popups/" + type, () => Popup(type).gameObject);
	}

	// The menu's GameManager: its managers and tables, and the popups.
	public static GameObject GameManager()
	{
		GameObject root = Scenes.Root("GameManager");
		GamePrepareManager manager = Scenes.On<GamePrepareManager>(root);
		manager.gameDataHolder = root;
		manager.inGameTutorialPrefab = Scenes.Load<InGameTutorialManager>("Prefabs/InGameTutorial");
		Scenes.On<InGameSettingStats>(root);
		Manager<CharacterManager>(root, typeof(HamsterStats), typeof(SkillStats), typeof(SideKickStats), typeof(PriceStats));
		Manager<PowerupsManager>(root, typeof(UpgradesStats), typeof(ConsumablesStats), typeof(InGamePupsStats));
		Manager<MissionManager>(root, typeof(MissionStats), typeof(MissionRewardStats));
		Manager<PlayerDataManager>(root, typeof(PlayerRankStats));
		Manager<IAPManager>(root, typeof(PackageStats), typeof(PackageItemStats), typeof(GemConvertStats));
		Manager<CollectionManager>(root, typeof(PeopleStats), typeof(CollectionStats));
		Manager<DailyBonusManager>(root, typeof(DailyBonusStats));
		Manager<ChestManager>(root, typeof(FreeChestStats));
		Scenes.Part<PopupController>(manager, "popupController", "PopupController").popupPrefabs = Popups.Select(t => Scenes.Load<BasicPopup>("Popups/" + t)).ToArray();
		return root;
	}

	static void Manager<T>(GameObject root, params Type[] tables) where T : Component
	{
		T manager = Scenes.Add<T>(root, typeof(T).Name);
		foreach (Type t in tables) Scenes.Component(manager.gameObject, t);
	}

	// Every popup type that the game opens (Basic is the loading popup).
	static readonly PopupType[] Popups = ((PopupType[])Enum.GetValues(typeof(PopupType))).Where(t => t != PopupType.Purchase && t != PopupType.Tutorial).ToArray();

	// A popup: its panel and transform on its own object; its buttons, cells and counters as it reads them.
	public static BasicPopup Popup(PopupType type)
	{
		Type[] classes = { typeof(BasicPopup), typeof(MessagePopup), typeof(ConfirmPopup), typeof(MissionPopup), typeof(HamsterPopup), typeof(SideKickPopup),
			typeof(PurchasePopup), typeof(UpgradeHamsterPopup), typeof(UpgradeSideKickPopup), typeof(ShopPopup), typeof(CollectionPopup), typeof(DailyBonusPopup),
			typeof(ResultPopup), typeof(OptionPopup), typeof(LanguagesPopup), typeof(RankPopup), typeof(AdvMessagePopup), typeof(CreditsPopup) };
		GameObject root = Scenes.Root(type + "Popup");
		var popup = (BasicPopup)Scenes.Component(root, (int)type < classes.Length ? classes[(int)type] : type == PopupType.Rating ? typeof(RatingPopup) : typeof(ChestPopup));
		Scenes.Own(popup, "cachedTransform", "popupPanel");
		switch (popup)
		{
			case ChestPopup chest:
				Scenes.Set(chest, "popupType", type);
				Button<UIButtonStruct>(chest, "openChestBtn");
				// As many slots as the largest package shows (PackageStats: six icons and five labels).
				Scenes.Parts<UISprite>(chest, "iconSpriteList", 6);
				Scenes.Parts<UILabel>(chest, "iconLableList", 5);
				break;
			case AdvMessagePopup advance:
				Scenes.Set(advance, "buttonPrefab", Scenes.Load<UIButtonStruct>("Prefabs/UIButtonStruct"));
				break;
			case RatingPopup rating:
				Button<UIButtonStruct>(rating, "btn_ok");
				rating.starList = Enumerable.Range(1, 5).Select(i => Button<UIButtonStruct>(root, "btn_star" + i)).ToList();
				rating.starList.ForEach(star => Scenes.On<UIToggle>(star.gameObject));
				break;
			case HamsterPopup hamsters:
				Scenes.Set(hamsters, "cellPefabs", Scenes.Load<HamsterTableCell>("Prefabs/HamsterTableCell"));
				Scenes.Part<PulsateNumber>(hamsters, "couponNumber");
				break;
			case SideKickPopup sidekicks:
				Scenes.Set(sidekicks, "cellPefabs", Scenes.Load<SideKickTableCell>("Prefabs/SideKickTableCell"));
				Scenes.Part<PulsateNumber>(sidekicks, "couponNumber");
				break;
			case ShopPopup shop:
				Scenes.Set(shop, "cellPefabs", Scenes.Load<PackageTableCell>("Prefabs/PackageTableCell"));
				break;
			case CollectionPopup collection:
				Scenes.Set(collection, "cellPefabs", Scenes.Load<CollectionTableCell>("Prefabs/CollectionTableCell"));
				break;
			case DailyBonusPopup daily:
				daily.cellList = Enumerable.Range(1, 8).Select(i => Cell<DailyBonusCell>(new GameObject("day" + i), root)).ToArray();
				break;
			case ResultPopup result:
				foreach (string name in new[] { "lb_score", "lb_coin", "lb_exp" }) Scenes.Part<PulsateNumber>(result, name);
				Scenes.Parts<UISprite>(result, "pplIcons", 7);
				result.btn_doubleReward.gameObject.SetActive(false);
				break;
			case OptionPopup option:
				foreach (UIButton b in Scenes.Parts<UIButton>(option, "btn_Options", Enum.GetNames(typeof(OptionPopup.OptionBtnIndex)).Select(n => "btn_" + n).ToArray())) Scenes.On<UIEventListener>(b.gameObject);
				option.btn_Options[(int)OptionPopup.OptionBtnIndex.Restore].transform.SetParent(Scenes.Get<GameObject>(option, "restoreLable").transform, false);
				option.spNameOn = "btn_on";
				option.spNameOff = "btn_off";
				break;
			case RankPopup rank:
				Scenes.On<UIEventListener>(rank.btn_share.gameObject);
				break;
			case LanguagesPopup languages:
				foreach (UIButton b in Scenes.Parts<UIButton>(languages, "btn_Languages", 4)) Scenes.On<UIEventListener>(b.gameObject);
				Scenes.Parts<UILabel>(languages, "btn_LanguageFlags", 4);
				break;
		}
		if (popup.GetType().GetField("subPanels") != null) Scenes.Parts<UIPanel>(popup, "subPanels", 1);
		return popup;
	}

	// A table cell: its transform its own, its level pips (ten, coloured by tens of levels).
	static T Cell<T>(GameObject root, GameObject parent = null) where T : UIPopupTableCell
	{
		if (parent != null) root.transform.SetParent(parent.transform, false);
		T cell = Scenes.On<T>(root);
		Scenes.Own(cell, "cachedTransform");
		if (cell is CharacterTableCell character)
		{
			Scenes.Parts<UISprite>(Scenes.Part<UISpriteNumber>(character, "spn_level"), "spriteList", 10);
			character.spn_level.levelColorList = new[] { new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 0.5f, 1), new Color(1, 0.8f, 0.1f) };
		}
		if (cell is CollectionTableCell collection) Scenes.Parts<UISprite>(collection, "pplIconList", 3);
		return cell;
	}

	// A button as the game's button structs hold it: the listener, button and collider on its own object.
	public static T Button<T>(GameObject parent, string name = null) where T : UIButtonStruct
	{
		T button = name == null ? Scenes.On<T>(parent) : Scenes.Add<T>(parent, name);
		Scenes.Own(button, "listener", "btn_main", "Collider");
		return button;
	}

	public static T Button<T>(Component owner, string field) where T : UIButtonStruct
	{
		T button = Button<T>(owner.gameObject, field);
		Scenes.Set(owner, field, button);
		return button;
	}

	// The sound manager of a scene: five music tracks (three themes, giant mode, bonus) and a clip for
	// each of the scene's sound effects, named by their index enum (the menu's or the run's).
	public static GameObject Audio(Type sounds)
	{
		AudioManager audio = Scenes.Root<AudioManager>("AudioManager");
		audio.musicList = Enum.GetNames(typeof(AudioManager.GameBGM)).Select(n => new AudioClip { name = n }).ToArray();
		audio.sfxList = Enum.GetNames(sounds).Select(n => new AudioClip { name = n }).ToArray();
		return audio.gameObject;
	}
}
