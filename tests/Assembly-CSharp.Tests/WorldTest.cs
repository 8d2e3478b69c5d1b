using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine world and a persistentDataPath of the test's own.
/// </summary>
public abstract class WorldTest : IDisposable
{
	protected readonly string dataPath;

	protected WorldTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable(EngineHost.DataPathVariable, dataPath);
		EngineHost.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		JavaPluginStandIn.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(dataPath, true);
	}
}
