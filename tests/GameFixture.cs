// What the job tests share: the game started as the host starts it, on a fresh engine per test.
//
//   using var g = new GameFixture();   // fresh engine (new temp data folder, seed 1), static state reset, host's Scene.Build()
//   new GameFixture(dataPath, seed)     // the same on a given data folder (e.g. a second start on the first one's save)
//   g.Boot()                            // frames until BeginGame ran: GameState Load, the local player spawned with its data loaded (splash showing)
//   g.Play()                            // Boot, the splash tapped (GameView.TapSplash), frames until GameState Play and a room is out
//   g.Play(tutorialsDone: true)         // the same, the three tutorial flags set on Game and Data after Boot (the first room, built in Boot,
//                                       // still has no breakables: RunTests starts twice for those)
//   g.Run(seconds), g.RunUntil(done, maxSeconds)
//   g.Manager (GameSceneManager), g.Game (BaseGameViewModel), as the host's Program.Manager/Program.Game,
//   g.Player (local PlayerViewModel), g.PlayerView (its view, under the GameView), g.Data (PlayerData.Singleton)
//   g.Find<T>() (a component, inactive objects too), g.Find("UI Root/GameHUD") (an active object by name or path), g.Text(path) (its UILabel's text)
//   g.Tap(x, y) (a touch at a world point through UICamera.Tap, then a frame), g.Tap(component) (a touch where it is), g.Click("GameView", "TapSplash") (an NGUI handler, then a frame)
//   g.Key(KeyCode.Escape) (the host's key command: pressed a frame, released a frame)
//   g.Quit() (Application.Quit: OnApplicationQuit runs)
//   g.DataPath; Dispose deletes the data folder it made. GameFixture.NewDataPath(): a fresh temp data folder's path (not created).
//   GameFixture.ResetStatics(seed): every static of the game and SDK assemblies (and of the stand-ins that outlive EngineLoop.Reset)
//   back to its first value, GameCardSdk.Reset(seed), no pools.
// Tests run one at a time ([Collection("Game")] and xunit.runner.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.talvitec.gamecard;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

public class GameFixture : IDisposable
{
	const BindingFlags Statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
	static readonly List<Tuple<FieldInfo, object, object[]>> first = Snapshot();


	public readonly string DataPath;
	readonly bool ownsData;

	public GameFixture(string dataPath = null, int seed = 1)
	{
		ownsData = dataPath == null;
		DataPath = dataPath ?? NewDataPath();
		Directory.CreateDirectory(DataPath);
		EngineLoop.Reset(DataPath, seed);
		ResetStatics(seed);
		Scene.Build();
	}

	public static string NewDataPath() { return Path.Combine(Path.GetTempPath(), "sellatix-tests", Guid.NewGuid().ToString("N")); }

	public GameSceneManager Manager { get { return Program.Manager; } }
	public BaseGameViewModel Game { get { return Program.Game; } }
	public PlayerViewModel Player { get { return Game == null ? null : Game.LocalPlayer; } }
	public PlayerView PlayerView { get { return Find<GameView>().GetComponentInChildren<PlayerView>(); } }
	public PlayerData Data { get { return PlayerData.Singleton; } }

	public bool Boot(float maxSeconds = 30f)
	{
		return EngineLoop.RunUntil(() => Game != null && Game.GameState == GameStates.Load && Player != null && Player.DataLoaded, maxSeconds);
	}

	public bool Play(bool tutorialsDone = false, float maxSeconds = 30f)
	{
		if (!Boot(maxSeconds)) return false;
		if (tutorialsDone) {
			Game.DidMeleeTutorial = Game.DidItemTutorial = Game.DidUpgradeTutorial = true;
			Data.DidMeleeTutorial = Data.DidItemTutorial = Data.DidUpgradeTutorial = true;
		}
		Click("GameView", "TapSplash");
		return EngineLoop.RunUntil(() => Game.GameState == GameStates.Play && SpawnManager.AllRooms.Length > 0, maxSeconds);
	}

	public void Run(float seconds) { EngineLoop.Run(seconds); }
	public bool RunUntil(Func<bool> done, float maxSeconds) { return EngineLoop.RunUntil(done, maxSeconds); }

	public T Find<T>() where T : Component
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) {
			T c = t.GetComponentInChildren<T>(true);
			if (c != null) return c;
		}
		return null;
	}

	public GameObject Find(string nameOrPath) { return Program.Find(nameOrPath); }
	public string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	public void Tap(float x, float y) { UICamera.Tap(new Vector2(x, y)); EngineLoop.Frame(); }
	public void Tap(Component c) { Tap(c.transform.position.x, c.transform.position.y); }
	public void Click(string obj, string method) { Program.Click(obj, method); EngineLoop.Frame(); }
	public void Key(KeyCode k) { Program.Key(k); }
	public void Quit() { Application.Quit(); }

	public void Dispose()
	{
		if (ownsData) try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}

	// Every static field of the game's and the SDK's types (closed generic singletons included) and of the stand-ins whose state
	// EngineLoop.Reset leaves, with the contents of the collections they hold, as first seen.
	static List<Tuple<FieldInfo, object, object[]>> Snapshot()
	{
		Assembly game = typeof(GameSceneManager).Assembly;
		HashSet<Type> types = new HashSet<Type> { typeof(GameManager), typeof(UICamera), typeof(UIToggle), typeof(UIDragDropRoot),
			typeof(UnityEngine.Purchasing.FakeStore), typeof(MasterAudio), typeof(AppodealAds.Unity.Api.Appodeal) };
		foreach (Type t in game.GetTypes().Concat(typeof(TalviTec.GameCardSdk.GameCardSdk).Assembly.GetTypes()))
			for (Type b = t; b != null; b = b.BaseType)
				if (!b.ContainsGenericParameters && (b.Assembly == t.Assembly || b.IsConstructedGenericType && b.GetGenericTypeDefinition().Assembly == t.Assembly)) types.Add(b);
		List<Tuple<FieldInfo, object, object[]>> list = new List<Tuple<FieldInfo, object, object[]>>();
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(Statics).Where(f => !f.IsLiteral)) {
				object v = f.GetValue(null);
				object[] items = v is IDictionary ? Entries((IDictionary)v)
					: v != null && !(v is Array) && v.GetType().GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
					? ((IEnumerable)v).Cast<object>().ToArray() : null;
				list.Add(Tuple.Create(f, v, items));
			}
		return list;
	}

	static object[] Entries(IDictionary d)
	{
		List<object> l = new List<object>();
		foreach (DictionaryEntry e in d) l.Add(e);
		return l.ToArray();
	}

	public static void ResetStatics(int seed = 1)
	{
		foreach (var s in first) {
			if (!s.Item1.IsInitOnly) s.Item1.SetValue(null, s.Item2);
			if (s.Item3 == null) continue;
			IDictionary d = s.Item2 as IDictionary;
			IList l = s.Item2 as IList;
			if (d != null) { d.Clear(); foreach (DictionaryEntry e in s.Item3) d.Add(e.Key, e.Value); }
			else if (l != null) { l.Clear(); foreach (object o in s.Item3) l.Add(o); }
			else {
				s.Item2.GetType().GetMethod("Clear").Invoke(s.Item2, null);
				foreach (object o in s.Item3) s.Item2.GetType().GetMethod("Add").Invoke(s.Item2, new[] { o });
			}
		}
		((IDictionary)typeof(PathologicalGames.SpawnPoolsDict).GetField("mPools", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(PathologicalGames.PoolManager.Pools)).Clear();
		GameCardSdk.Reset(seed);
	}
}
