using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The UI helpers that the screens carry: in Menu as the start builds it, or on an object as a scene holds it.
public class UIHelperTests
{
	// The account board's coin counter holds the old balance for a moment, then counts up to the new one.
	[Fact]
	public void CoinCounterCountsUpToTheNewBalance()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");

		GameSave.AddCurrency(GameCurrency.COIN, 500);
		game.Run("wait 0.4");
		Assert.Equal(3000.ToString("N0"), Commands.Text("coinNumber"));
		game.Run("wait 0.3");
		Assert.InRange(int.Parse(Commands.Text("coinNumber"), NumberStyles.AllowThousands), 3001, 3499);
		game.Run("wait 0.6");
		Assert.Equal(3500.ToString("N0"), Commands.Text("coinNumber"));
	}

	// Choosing an upgrade swaps the leaderboard's panel behind the gate: its strips close, taking taps,
	// the info panel shows while it is shut, then the strips open and let taps through again.
	[Fact]
	public void LeaderboardPanelSwapsBehindTheGate()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");
		UIGate gate = Object.FindObjectOfType<UIGate>();
		GameObject info = Scenes.Get<UIPanel>(Object.FindObjectOfType<LeaderBoard>(), "infoPanel").gameObject;
		Assert.False(info.activeSelf);

		game.Run("click btn_upgrades0");
		game.Run("wait 0.25");
		Assert.All(gate.gateUnits, unit => Assert.Equal(1, unit.fillAmount));
		Assert.All(gate.gateUnits, unit => Assert.True(unit.GetComponent<Collider>().enabled));
		Assert.True(info.activeSelf);
		game.Run("wait 0.5");
		Assert.All(gate.gateUnits, unit => Assert.Equal(0, unit.fillAmount));
		Assert.All(gate.gateUnits, unit => Assert.False(unit.GetComponent<Collider>().enabled));
	}

	// The hamster cells show the owned hamster as selected, and the others' price in their currency.
	[Fact]
	public void HamsterCellsShowTheSelectedOneAndPrices()
	{
		Commands game = StartTests.Boot();
		game.Run("wait 20");

		game.Run("click btn_hamster");
		game.Run("wait 1");

		Assert.Equal(new[] { Localization.Get("SELECTED"), "<COIN> 2,000", "<COIN> 5,000", "<COUPON> 100", "<GEM> 100", "<GEM> 150", "<GEM> 200", "<GEM> 300" },
			Commands.Labels().Where(label => label.name == "lb_price" && label.transform.parent.name == "HamsterTableCell(Clone)").Select(label => label.text));
	}

	// Level pips: level 23 colours three pips with the third tens colour, the rest with the second.
	[Fact]
	public void LevelPipsColourTensAndUnits()
	{
		Engine.Reset();
		var pips = new GameObject("spn_level").AddComponent<UISpriteNumber>();
		pips.spriteList = Enumerable.Range(0, 10).Select(i => new GameObject("pip" + i).AddComponent<UISprite>()).ToArray();
		Color[] colours = { Color.white, Color.black, Color.clear, Color.red };
		pips.levelColorList = colours;

		pips.SetNumber(23);

		Assert.Equal(Enumerable.Repeat(colours[3], 3).Concat(Enumerable.Repeat(colours[2], 7)), pips.spriteList.Select(pip => pip.color));
	}

	// The life bar's width, and its effect's, follow the time left; extra life time adds a segment after it,
	// which pushes the cursor and widens the frame, and goes when the extra time is used up.
	[Fact]
	public void LifeBarShowsTimeLeftAndExtraTime()
	{
		Engine.Reset();
		var bar = new GameObject("hpTimerBar").AddComponent<TimeLifeBar>();
		bar.updataFrameSizeForExVal = true;
		bar.barEffect = true;
		bar.SetMaxTime(200, 1.5f);
		Assert.Equal(300, bar.valSp.width);

		bar.UpdateTime(0.5f, 0.2f);
		Assert.Equal(new[] { 150, 150, 60, 361 }, new[] { bar.valSp.width, bar.valEffectSp.width, bar.exValSp.width, bar.frameSp.width });
		Assert.Equal(150, bar.exValSpTrans.localPosition.x);
		Assert.Equal(210, bar.cursorTrans.localPosition.x);

		bar.UpdateTime(0.4f, 0);
		Assert.False(bar.exValSp.enabled);
		Assert.Equal(301, bar.frameSp.width);
		Assert.Equal(120, bar.cursorTrans.localPosition.x);
	}

	// The menu background sets a background's layers at move time 3; sliding right eases them to move time 1,
	// each layer placed by its own speed.
	[Fact]
	public void MenuBackgroundSetsItsLayersAndSlides()
	{
		Engine.Reset();
		var menu = new GameObject("MenuBG").AddComponent<MenuBGController>();
		BackGroundController background = Scenes.Part<BackGroundController>(menu, "bgController");
		background.bgLayers = Enumerable.Range(0, 3).Select(i => Scenes.Add<LoopBackground>(background.gameObject, "bgLayer" + i)).ToArray();
		foreach (LoopBackground layer in background.bgLayers)
		{
			Scenes.Own(layer, "cachedTransform");
			Scenes.Parts<tk2dSprite>(layer, "spBackgroundList", 2);
			layer.autoStart = false;
		}
		Scenes.Set(menu, "bcDataList", new[] { (GameBackGroundData)Resources.Load("LevelData/bgTown", typeof(GameBackGroundData)) });

		menu.SetBG(0);
		Assert.Equal(new[] { 1.5f, 6, 12 }, background.bgLayers.Select(layer => layer.transform.localPosition.x));
		menu.MoveToRight();
		Engine.Run(0.6f);
		Assert.Equal(new[] { 0.5f, 2, 4 }, background.bgLayers.Select(layer => layer.transform.localPosition.x));
	}
}
