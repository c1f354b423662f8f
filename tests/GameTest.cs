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
		File.Delete(prefs);
		CnInputManager.SetAxis("HorizontalTouch", 0);
		CnInputManager.SetAxis("VerticalTouch", 0);
		Console.SetOut(log);
		Relaunch();
	}

	/// <summary>A new run of the program: only what was saved to the prefs file comes back.</summary>
	protected void Relaunch()
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = prefs;
		MIBEVO_Show.IncentivizedComplited = null;
		Program.RegisterScenes();
		EngineHost.LoadScene("menu");
	}

	/// <summary>Plays the example's input lines.</summary>
	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
			Play.Run(line);
	}

	/// <summary>From the start menu to a location's race menu.</summary>
	protected void OpenRaces(string raceType = "Career", int location = 0)
	{
		Do("click Canvas/StartMenu/StartButton", "click Canvas/SelectSteeringMenu/Wheel",
			"click Canvas/SelectLocationMenu/" + raceType, "click Canvas/SelectLocationMenu/Location" + location);
	}

	/// <summary>Picks a race; the loading scene brings the game scene.</summary>
	protected void Enter(string raceType = "Career", int race = 0, int location = 0)
	{
		OpenRaces(raceType, location);
		Do("click Canvas/RaceMenu" + location + "/Races/Race" + race, "wait 0.5");
	}

	/// <summary>From the menu to a race's start: tutorial closed, countdown over.</summary>
	protected void StartRace(string raceType = "Career", int race = 0)
	{
		Enter(raceType, race);
		Do("click GameCanvas/Tutorial/TutorialPanel/CloseButton", "wait 3.5");
	}

	/// <summary>The player's car drives through these checkpoints of the track.</summary>
	protected void Pass(int track, params int[] checkpoints)
	{
		foreach (int k in checkpoints)
			Do("trigger Missions/Track" + track + "/Checkpoints/Checkpoint" + k + " Player/Car0");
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
