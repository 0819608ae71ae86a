// The game's Facebook and in-app purchase managers on a fresh save; the IAP test takes Prefabs/GameManager
// from the start's prefab table.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceGameTests
{
	static GameSave NewSave()
	{
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Scenes.Register();
		return new GameObject("GameSave").AddComponent<GameSave>();
	}

	// A gem pack bought with real money: the store answers unpaid, the shop reports the decline and adds
	// no gems, and ads stay on.
	[Fact]
	public void GemPackPurchaseEndsUnpaidWithNoGemsAdded()
	{
		GameSave save = NewSave();
		save.Initialize(progress => { });
		Object.Instantiate(Resources.Load(GamePrepareManager.GameManagerPrefabPath, typeof(GameObject)));
		Engine.Run(1);
		IAPManager shop = GamePrepareManager.Instance.IAPManager;
		string failure = null;
		shop.iapCallback = (success, msg) => failure = success ? null : msg;
		int gems = save.Gems;

		shop.Purchase("gemproduct1");
		Engine.Run(0.2f);

		Assert.Equal("PaymentDeclined", failure);
		Assert.Equal(gems, save.Gems);
		Assert.False(save.RemoveAD);
	}

	// The local player signs in, uploads a score and reads it back, alone and first on the leaderboard.
	[Fact]
	public void SignedInPlayerUploadsAScoreAndReadsItBack()
	{
		NewSave();
		new GameObject("FBManager").AddComponent<FBManager>();
		int login = -1, score = -1;
		bool uploaded = false;
		List<object> board = null;

		FBManager.Login(state => login = state);
		Engine.Run(0.1f);
		FBManager.UplaodScore(1234, (success, error) => uploaded = success);
		Engine.Run(0.1f);
		FBManager.GetPlayerScore(value => score = value);
		FBManager.QueryScores((success, scores) => board = scores);
		Engine.Run(0.1f);

		Assert.Equal((int)FBManager.FBLoginState.Login, login);
		Assert.True(uploaded);
		Assert.Equal(1234, score);
		var entry = (Dictionary<string, object>)Assert.Single(board);
		Assert.Equal(1234L, entry["score"]);
		Assert.Equal("Local Player", ((Dictionary<string, object>)entry["user"])["name"]);
	}
}
