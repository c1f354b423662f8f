using System;
using System.IO;
using CnControls;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's menu on a fresh engine and a fresh save, and plays input lines.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		EngineHost.Reset();
		File.Delete(prefs);
		PlayerPrefs.FilePath = prefs;
		MIBEVO_Show.IncentivizedComplited = null;
		CnInputManager.SetAxis("HorizontalTouch", 0);
		CnInputManager.SetAxis("VerticalTouch", 0);
		Console.SetOut(log);
		Program.RegisterScenes();
		EngineHost.LoadScene("menu");
	}

	/// <summary>Plays the example's input lines.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
			Play.Run(line);
	}

	protected GameObject Find(string path)
	{
		GameObject go = EngineHost.Find(path);
		Assert.True(go != null, "no object at " + path);
		return go;
	}

	protected T Get<T>(string path) where T : Component
	{
		return Find(path).GetComponent<T>();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset();
		File.Delete(prefs);
	}
}
