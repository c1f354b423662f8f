// The example plays the engine's part: it registers the game's scenes, loads the menu and plays
// input events from the file named on the command line (standard input when none).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("menu", MenuScene.Build);
		EngineHost.RegisterScene("loading", LoadingScene.Build);
		EngineHost.RegisterScene("game", GameScene.Build);
	}

	public static void Main(string[] args)
	{
		RegisterScenes();
		EngineHost.LoadScene("menu");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null && Play.Run(line))
		{
		}
	}
}
