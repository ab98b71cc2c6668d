// The host: does Unity's part for the game and no more. It sets the resources folder (Resources) and the
// data folder (save files: the first argument, else ./save), points the game's time servers at the NTP stand-in,
// creates the MainScene object, steps the player loop and reads typed commands from standard input:
//   screen        prints the texts, the buttons ([label] name), the toggles ([label] name, "on" when on) and the
//                 sliders (name value) of the active objects
//   tap NAME      clicks the button or toggle with that object name or one of its texts, else the button of a list
//                 row that shows that text beside it
//   key BUTTON    presses a game-pad button (A, B, X, Y, Start … or an input name such as Fire1) for one frame, or
//                 holds a direction of the pad (Up, Down, Left, Right) for one frame
//   wait SECONDS  runs the game for that long, frame by frame at the pace of real time
//   quit          ends
// With the option --debug it runs as a development build (Debug.isDebugBuild: the debug overlay and menus).
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using TimeServerStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using WelneLio.UI.Controls;
using Object = UnityEngine.Object;

static class Program
{
	static int Main(string[] args)
	{
		// Searches up from the working directory, then from the binary's directory, for a folder
		// holding Resources/Prefabs.tsv. Throws if none has it.
		var assets = FindAssets();
		// Flags are read before being stripped, so the first remaining argument is the data
		// folder.
		UnityEngine.Debug.isDebugBuild = args.Contains("--debug");
		args = args.Where(x => !x.StartsWith("--")).ToArray();
		var data = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		Directory.CreateDirectory(data);
		HostPaths.Set(assets, data);
		// using keeps the NTP server running until Main returns.
		using var ntp = new NtpServer();
		TimeService.NtpServers = new[] { ntp.Host };
		TimeService.NtpPort = ntp.Port;
		HostInput.Connect("Host keyboard");
		PlayerLoop.Install();
		Object.Instantiate(Resources.Load<GameObject>("MainScene"));
		// One frame runs before the first command is read.
		PlayerLoop.Frame();

		string line;
		// Input ends on QuitRequested or at end of standard input.
		while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splitting into at most 2 keeps spaces in the argument, so "tap Start Game" looks for
			// "Start Game".
			var command = line.Trim().Split(new[] { ' ' }, 2);
			var argument = command.Length > 1 ? command[1].Trim() : "";
			switch (command[0])
			{
				case "screen":
					PrintScreen();
					break;
				case "tap":
					Tap(argument);
					break;
				case "key":
					Key(argument);
					break;
				case "wait":
					// InvariantCulture makes "0.5" parse everywhere. Text that isn't a number
					// throws and ends the host.
					Wait(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "quit":
					return 0;
				case "":
					break;
				default:
					Console.WriteLine($"? {line} (screen, tap NAME, key BUTTON, wait SECONDS, quit)");
					break;
			}
		}
		return 0;
	}

	static string FindAssets()
	{
		foreach (var start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "Resources", "Prefabs.tsv")))
					return dir.FullName;
		throw new DirectoryNotFoundException("Resources");
	}

	/// <summary>A button, or a direction of the pad (its axis held for one frame).</summary>
	static void Key(string name)
	{
		var isButton = Enum.TryParse(name, out GamePadController.Button button);
		// Enum values below Up, and names that aren't enum members, are sent as input names.
		if (!isButton || button < GamePadController.Button.Up)
		{
			HostInput.Tap(isButton ? GamePadController.GetButtonName(button) : name);
			// Two frames' worth of time lets the game see the tap.
			PlayerLoop.Run(2 * PlayerLoop.FrameSeconds);
			return;
		}
		var axis = button == GamePadController.Button.Up || button == GamePadController.Button.Down ? "Vertical" : "Horizontal";
		// Up and Right give +1, Down and Left give -1.
		HostInput.SetAxis(axis, button == GamePadController.Button.Up || button == GamePadController.Button.Right ? 1 : -1);
		PlayerLoop.Frame();
		// The axis is held for exactly one frame, then reset.
		HostInput.SetAxis(axis, 0);
		PlayerLoop.Run(2 * PlayerLoop.FrameSeconds);
	}

	/// <summary>Runs frames for that much game time, each no sooner than its time has come (the game also waits on the clock).</summary>
	static void Wait(float seconds)
	{
		var clock = Stopwatch.StartNew();
		// Stopping half a frame early avoids one extra frame from float rounding. For example, 1
		// second at 1/60 runs 60 frames.
		for (var time = 0f; time < seconds - PlayerLoop.FrameSeconds / 2; time += PlayerLoop.FrameSeconds)
		{
			PlayerLoop.Frame();
			// Sleeps only when ahead of the real clock. A late frame is never skipped, only not
			// slept after.
			var ahead = time + PlayerLoop.FrameSeconds - clock.Elapsed.TotalSeconds;
			if (ahead > 0)
				Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
	}

	/// <summary>
	/// Only interactable buttons and toggles can be tapped.
	/// </summary>
	static Selectable[] Selectables() =>
		PlayerLoop.Roots.SelectMany(x => x.GetComponentsInChildren<Selectable>()).Where(x => (x is Button || x is Toggle) && x.interactable).ToArray();

	static string[] Texts(Component component) =>
		component.GetComponentsInChildren<Text>().Select(x => x.text).Where(x => !string.IsNullOrEmpty(x)).ToArray();

	/// <summary>The texts that a button or toggle shows (a list row shows several).</summary>
	static string Label(Selectable selectable) => string.Join(" ", Texts(selectable));

	static void PrintScreen()
	{
		Console.WriteLine("----");
		foreach (var root in PlayerLoop.Roots)
			foreach (var t in root.GetComponentsInChildren<Transform>())
			{
				var button = t.GetComponent<Button>();
				var toggle = t.GetComponent<Toggle>();
				if (button != null)
					Console.WriteLine($"[{Label(button)}] {t.name}");
				else if (toggle != null)
					Console.WriteLine($"[{Label(toggle)}] {t.name}{(toggle.isOn ? " on" : "")}");
				else if (t.GetComponent<Slider>() is Slider slider)
					Console.WriteLine($"{t.name} {slider.value:0.00}");
				else if (t.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text) && t.GetComponentInParent<Button>() == null && t.GetComponentInParent<Toggle>() == null)
					Console.WriteLine(text.text);
			}
	}

	static void Tap(string name)
	{
		// Lookup order: object name, then any text inside, then a list-row button with a matching
		// text beside it. Within each, the first match wins.
		var selectable = Selectables().FirstOrDefault(x => x.name == name) ?? Selectables().FirstOrDefault(x => Texts(x).Contains(name))
			?? Selectables().OfType<Button>().FirstOrDefault(x => x.GetComponentInParent<ListView>() != null
				&& x.transform.parent.GetComponentsInChildren<Text>().Any(t => t.transform.parent == x.transform.parent && t.text == name));
		if (selectable == null)
		{
			Console.WriteLine($"? no button {name}");
			return;
		}
		((IPointerClickHandler)selectable).OnPointerClick(null);
		// One frame lets the click's handlers run before the next command.
		PlayerLoop.Frame();
	}
}
