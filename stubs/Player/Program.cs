// A plain stand-in for Unity's player: it builds scenes and runs frames. There are no scene files, so a
// scene is one GameObject "GameController" carrying that scene's script, from the build's table below;
// frames run at the game's 60 a second. Exceptions in scripts are logged by the engine stand-in.
// Usage: mono Player.exe [scene (BoxingTitle)] [frames (600)]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

static class Player
{
	// The build's scenes and their scripts, looked up by name in the Game assembly.
	static readonly Dictionary<string, string> s_Scenes = new Dictionary<string, string>
	{
		{ "BoxingTitle", "BoxTitle.TitleScene" },
		{ "BoxingLicense", "BoxLicense.LicenseScene" },
		{ "BoxingHome", "BoxHome.HomeScene" },
		{ "BoxingCourse", "BoxCourse.CourseScene" },
		{ "BoxingCustomize", "BoxCustomize.CustomizeScene" },
		{ "BoxingCharaSelect", "BoxParamReset.CharaSelectScene" },
		{ "BoxingParamReset", "BoxParamReset.ParamResetScene" },
		{ "BoxingLoading", "BoxLoading.LoadingScene" },
		{ "BoxingGame", "BoxGame.BoxBattleScene" },
		{ "BoxingClear", "BoxClear.ClearScene" },
		{ "BoxingTutorial", "BoxTutorial.TutorialScene" },
		{ "BoxingResult", "BoxResult.ResultScene" },
		{ "BoxingShop", "BoxShop.ShopScene" },
		{ "BoxingDemo", "BoxDemo.DemoScene" },
		{ "Input_TestSceneTY", "DBGScene.Input_TestSceneTY" },
	};

	static int Main(string[] args)
	{
		string first = args.Length > 0 ? args[0] : "BoxingTitle";
		int frames = args.Length > 1 ? int.Parse(args[1]) : 600;
		Frames.SceneBuilder = Build;
		if (!SceneManager.Build(first)) UnityEngine.Debug.LogError("Scene '" + first + "' is not in the build.");
		var clock = Stopwatch.StartNew();
		for (int i = 1; i <= frames; i++)
		{
			Frames.Step();
			int wait = (int)(i * Frames.FrameSeconds * 1000 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
		// Unity's quit message to the live behaviours.
		foreach (var go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToArray())
			go.SendMessage("OnApplicationQuit");
		Console.WriteLine("Player: ran " + frames + " frames, quit");
		return 0;
	}

	static bool Build(string name)
	{
		string className;
		if (!s_Scenes.TryGetValue(name, out className)) return false;
		Type type = Type.GetType(className + ", Game");
		if (type == null)
		{
			Console.WriteLine("Player: scene " + name + ": " + className + " is not in the Game assembly");
			return false;
		}
		Console.WriteLine("Player: building scene " + name + " (" + className + ")");
		try { new GameObject("GameController").AddComponent(type); }
		catch (Exception e) { UnityEngine.Debug.LogException(e); }
		return true;
	}
}
