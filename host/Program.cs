// The game's start: builds the scene as the Unity player loads it, runs frames and reads commands, one a line, from
// standard input or the file given as the first argument:
//   tap X Y | drag X1 Y1 X2 Y2 | click OBJECT METHOD | type [TEXT] | key KEYCODE | wait SECONDS | collect [SECONDS AHEAD] | show | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using com.talvitec.gamecard;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		EngineLoop.Reset();
		Scene.Build();
		EngineLoop.Frame();
		string line;
		while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null) {
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Run(w); } catch (Exception e) { Console.WriteLine("Command failed: " + e.Message); }
		}
		if (!EngineLoop.QuitRequested) Application.Quit();
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		switch (w[0]) {
		case "tap": UICamera.Tap(new Vector2(F(w[1]), F(w[2]))); EngineLoop.Frame(); break;
		case "drag": Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); EngineLoop.Frame(); break;
		case "click": Click(w[1], w[2]); EngineLoop.Frame(); break;
		case "type": TypeText(string.Join(" ", w, 1, w.Length - 1)); EngineLoop.Frame(); break;
		case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
		case "wait": EngineLoop.Run(F(w[1])); break;
		case "collect": Console.WriteLine("Collected " + GameCardSdk.CollectDueCards(w.Length > 1 ? F(w[1]) : 0) + " GameCard(s)"); EngineLoop.Frame(); break;
		case "show": Show(); break;
		case "quit": Application.Quit(); break;
		default: Console.WriteLine("Unknown command: " + w[0]); break;
		}
	}

	// Press and hold, move, release: a touch dragging a widget from a to b.
	public static void Drag(Vector2 a, Vector2 b)
	{
		UICamera.Press(a); EngineLoop.Run(0.2f); UICamera.Drag(b); EngineLoop.Run(0.1f); UICamera.Release(b);
	}

	// The device keyboard: the text (words joined by one space) becomes the value of the open input field.
	public static void TypeText(string text)
	{
		UIInput input = UnityEngine.Object.FindObjectOfType<UIInput>();
		if (input == null) throw new InvalidOperationException("no open input field");
		input.value = text;
	}

	// A key pressed for a frame and released for a frame.
	public static void Key(KeyCode k)
	{
		Input.SetKey(k, true); EngineLoop.Frame(); Input.SetKey(k, false); EngineLoop.Frame();
	}

	public static GameSceneManager Manager { get { return GameManager.ActiveSceneManager as GameSceneManager; } }

	// The game's view model, null until the scene manager's controller has set it up.
	public static BaseGameViewModel Game { get { return Manager == null || Manager.BaseGameController == null ? null : Manager.BaseGameController.BaseGame; } }

	// Finds an active object by name or path ("UI Root/GameHUD").
	public static GameObject Find(string nameOrPath)
	{
		string[] parts = nameOrPath.Split('/');
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			Transform c = t;
			int i = parts.Length - 1;
			while (i >= 0 && c != null && c.name == parts[i]) { c = c.parent; i--; }
			if (i < 0) return t.gameObject;
		}
		return null;
	}

	// Calls the public handler on a component of the object, as an NGUI button wired to it does.
	public static void Click(string obj, string method)
	{
		GameObject go = Find(obj);
		if (go == null) throw new ArgumentException("no active object " + obj);
		foreach (Component c in go.GetComponents<Component>()) {
			var m = c.GetType().GetMethod(method, Type.EmptyTypes);
			if (m != null && m.IsPublic) { m.Invoke(c, null); return; }
		}
		throw new ArgumentException("no handler " + method + " on " + obj);
	}

	static int soundsShown;

	public static void Show()
	{
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.enabled && !string.IsNullOrEmpty(l.text)) Console.WriteLine("label " + l.name + ": " + l.text.Replace("\n", " | "));
		AudioClip song = MasterAudio.OnlyPlaylistController.CurrentPlaylistClip;
		Console.WriteLine("music: " + (song == null ? "-" : song.name) + "; sounds since the last show: " + string.Join(", ", MasterAudio.PlayedSounds.Skip(soundsShown)));
		soundsShown = MasterAudio.PlayedSounds.Count;
		BaseGameViewModel g = Game;
		if (g == null) { Console.WriteLine("game: not set up"); return; }
		Console.WriteLine(string.Format("game: state {0}, level {1}, XP {2}, cash {3}, gems {4}, stage {5}", g.GameState, g.Level, g.TotalXP, g.Cash, g.Gems, g.RoomsCleared));
		PlayerViewModel p = g.LocalPlayer;
		if (p == null) { Console.WriteLine("player: none"); return; }
		Console.WriteLine(string.Format("player: {0}, health {1}/{2}, auto attack {5}, auto potion {6}, weapon {3}, inventory [{4}]", p.Name, p.CurrentHealth, p.Health,
			p.Weapon == null ? "-" : p.Weapon.Name, string.Join(", ", p.Inventory.Select(s => s.TheItem.Name + " x" + s.Quantity)), p.AutoAttack, p.AutoPotion));
	}
}
