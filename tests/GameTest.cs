using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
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

	/// <summary>No error was logged since the engine was reset.</summary>
	protected static void AssertNoErrors()
	{
		Assert.Equal(new string[0], EngineHost.Errors.ToArray());
	}
}
