using System;
using System.IO;
using Google2u;
using UnityEngine;
using Xunit;

public class TableTests
{
	// A table component gets its rows from Resources/Google2u/<TableClass>.tsv when it is added, as the
	// game's objects carry it; rows are found by name and by id, and a bad number cell reads as 0. A
	// table with no rows loaded (no file) logs a lookup by id and answers null.
	[Fact]
	public void RankTableLoadsRowsAndParsesCells()
	{
		string root = Directory.CreateTempSubdirectory().FullName, saved = Resources.Root;
		TextWriter console = Console.Out;
		var log = new StringWriter();
		try
		{
			Directory.CreateDirectory(Path.Combine(root, "Google2u"));
			File.WriteAllText(Path.Combine(root, "Google2u", "PlayerRankStats.tsv"),
				"RANK_ID\tRank\tExp\tMultiplier\tRewardCoin\tRewardGem\nRANK_0001\t1\t0\t1.0\t100\t0\n\nRANK_0002\t2\t1,500\t1.5\tlots\t5\n");
			Resources.Root = root;
			Engine.Reset();
			Console.SetOut(log);
			var ranks = new GameObject("GameManager").AddComponent<PlayerRankStats>();

			Assert.Equal(2, ranks.Rows.Count);
			Assert.Equal(1, ranks.GetRow(PlayerRankStats.rowIds.RANK_0001).Rank);
			PlayerRankStatsRow second = ranks.GetRow("RANK_0002");
			Assert.Equal(1500, second.Exp);
			Assert.Equal(1.5f, second.Multiplier);
			Assert.Equal(0, second.RewardCoin);
			Assert.Equal(5, second.RewardGem);
			Assert.Contains("Failed To Convert RewardCoin string: lots to int", log.ToString());
			Assert.Null(ranks.GetRow("rank_0001"));
			Assert.Null(ranks.gameObject.AddComponent<PackageStats>().GetRow(PackageStats.rowIds.gem_chest1));
			Assert.Contains("gem_chest1 not found", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
			Resources.Root = saved;
			Directory.Delete(root, true);
		}
	}

	// The shipped tables as the managers that the start places read them: every hamster and sidekick has
	// its rows, each hamster's skill is a skill row, their names are localized, and every package's items
	// are package item rows.
	[Fact]
	public void ManagersFindEveryRowTheyLookUp()
	{
		StartTests.Boot().Run("wait 20");
		CharacterManager characters = GamePrepareManager.Instance.CharacterManager;
		IAPManager shop = GamePrepareManager.Instance.IAPManager;

		HamsterStatsRow[] hamsters = characters.GetHamsterStatsRowList();
		SideKickStatsRow[] sidekicks = characters.GetSideKickStatsRowList();
		Assert.NotEmpty(hamsters);
		Assert.NotEmpty(sidekicks);
		foreach (HamsterStatsRow row in hamsters)
		{
			Assert.NotNull(characters.GetSkillStatsRow(row.Skill));
			Assert.NotEqual(row.Name, Localization.Get(row.Name));
		}
		foreach (SideKickStatsRow row in sidekicks)
		{
			Assert.NotEqual(row.Name, Localization.Get(row.Name));
		}
		foreach (PackageStatsRow row in shop.iapPackageStats.Rows)
		{
			Assert.All(row.Items, item => Assert.NotNull(shop.packageItemStats.GetRow(item)));
		}
	}
}
