using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine, its own data folder (PlayerPrefs, downloads) and cloud folder,
/// and the server stand-in on 127.0.0.1.
/// </summary>
public abstract class GameTest : IDisposable
{
	static StaticFileServer server;
	protected readonly string dataDir;

	protected GameTest()
	{
		if (server == null) {
			server = StaticFileServer.Start(Path.Combine(HostPlayer.RepoRoot(), "stubs", "server"), 0);
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
		dataDir = Directory.CreateTempSubdirectory("game-test-").FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("NCMB_DIR", Path.Combine(dataDir, "cloud"));
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}


	/// <summary>The persistent GameData object's script.</summary>
	protected static GameData Data()
	{
		return GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
	}

	/// <summary>The save as a restarted game reads it: a fresh engine, then GameData.Load.</summary>
	protected static GameData Reload()
	{
		EngineHost.Reset();
		Persistent.Build();
		GameData loaded = Data();
		loaded.Load();
		return loaded;
	}

	/// <summary>
	/// Plays the adventure's stages: at each deal atEachDeal runs (if given), then the deck's first card is
	/// given the type the plan names for that step and tapped. Returns the result window.
	/// </summary>
	protected static GameObject PlayStages(Action atEachDeal, params object[] plan)
	{
		int next = 0;
		AdventureProc proc = GameObject.Find(Constant.GO_ADV_PROC_WINDOW).GetComponent<AdventureProc>();
		while (true) {
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("AdventureResultWindow") != null
				|| proc.proc_status == AdventureProc.ADV_PROC_STATUS.SELECT, 60f));
			if (GameObject.Find("AdventureResultWindow") != null) break;
			atEachDeal?.Invoke();
			GameObject card = (GameObject)proc.cards[0];
			AdventureCard c = card.GetComponent<AdventureCard>();
			object type = plan[next++];
			switch (proc.step) {
				case Constant.ADV_STEP.FIRST: c.SetFirstCard((Constant.ADV_CARDSET_1_TYPE)type); break;
				case Constant.ADV_STEP.SECOND_BATTLE: c.SetEnemyCard((Constant.ADV_CARDSET_2_1_TYPE)type); break;
				case Constant.ADV_STEP.SECOND_BOSS: c.SetBossCard((Constant.ADV_CARDSET_2_1_TYPE)type); break;
				case Constant.ADV_STEP.SECOND_TREASURE: c.SetTresureCard((Constant.ADV_CARDSET_2_2_TYPE)type); break;
			}
			card.GetComponent<Button>().onClick.Invoke();
			EngineHost.Step();
		}
		Assert.Equal(plan.Length, next);
		EngineHost.RunSeconds(0.2f);
		return GameObject.Find("AdventureResultWindow");
	}

	/// <summary>No error was logged since the engine was reset.</summary>
	protected static void AssertNoErrors()
	{
		Assert.Equal(new string[0], EngineHost.Errors.ToArray());
	}
}
