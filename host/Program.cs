// The host: does Unity's part for the game and no more. It sets the resources folder (006_Assets/Resources) and the
// data folder (save files: the first argument, else ./save), points the game's time servers at the NTP stand-in,
// creates the MainScene object, steps the player loop and reads typed commands from standard input:
//   screen        prints the texts and the buttons ([label] name) of the active objects
//   tap NAME      clicks the button with that object name or label
//   key BUTTON    presses a game-pad button (A, B, X, Y, Start … or an input name such as Fire1) for one frame
//   wait SECONDS  runs the game for that long
//   quit          ends
// With the option --debug it runs as a development build (Debug.isDebugBuild: the debug overlay and menus).
using System;
using System.IO;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using TimeServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

static class Program
{
	static int Main(string[] args)
	{
		var assets = FindAssets();
		Debug.isDebugBuild = args.Contains("--debug");
		args = args.Where(x => !x.StartsWith("--")).ToArray();
		var data = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		Directory.CreateDirectory(data);
		HostPaths.Set(assets, data);
		using var ntp = new NtpServer();
		TimeService.NtpServers = new[] { ntp.Host };
		TimeService.NtpPort = ntp.Port;
		HostInput.Connect("Host keyboard");
		PlayerLoop.Install();
		Object.Instantiate(Resources.Load<GameObject>("MainScene"));
		PlayerLoop.Frame();

		string line;
		while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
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
					HostInput.Tap(Enum.TryParse(argument, out GamePadController.Button button) ? GamePadController.GetButtonName(button) : argument);
					PlayerLoop.Run(2 * PlayerLoop.FrameSeconds);
					break;
				case "wait":
					PlayerLoop.Run(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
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
				if (Directory.Exists(Path.Combine(dir.FullName, "006_Assets", "Resources")))
					return Path.Combine(dir.FullName, "006_Assets");
		throw new DirectoryNotFoundException("006_Assets/Resources");
	}

	static Button[] Buttons() =>
		PlayerLoop.Roots.SelectMany(x => x.GetComponentsInChildren<Button>()).Where(x => x.interactable).ToArray();

	static string Label(Button button) => button.GetComponentInChildren<Text>()?.text;

	static void PrintScreen()
	{
		Console.WriteLine("----");
		foreach (var root in PlayerLoop.Roots)
			foreach (var t in root.GetComponentsInChildren<Transform>())
			{
				var button = t.GetComponent<Button>();
				if (button != null)
					Console.WriteLine($"[{Label(button)}] {t.name}");
				else if (t.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text) && t.GetComponentInParent<Button>() == null)
					Console.WriteLine(text.text);
			}
	}

	static void Tap(string name)
	{
		var button = Buttons().FirstOrDefault(x => x.name == name) ?? Buttons().FirstOrDefault(x => Label(x) == name);
		if (button == null)
		{
			Console.WriteLine($"? no button {name}");
			return;
		}
		button.OnPointerClick(null);
		PlayerLoop.Frame();
	}
}
