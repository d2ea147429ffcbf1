// The game's scene, as the Unity player loads it: the root objects with the game's own components and the
// placeholder children their serialized fields point at. Built inactive, then woken in the order uFrame needs:
// the GameSceneManager, the GameManager, then the rest. The UI sits on layer 5 (UI), where the UICamera looks.
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Node children take their parent's layer by default, so giving this layer to the UI roots
	/// also places every child under them on it.
	/// </summary>
	public const int UILayer = 5;
	const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	// Builds the scene; the GameManager's Start (first frame) starts GameSceneManager.Load.
	public static void Build()
	{
		// Every root starts inactive, so no component added below runs Awake or OnEnable while its
		// serialized fields are still unset. They wake only when Build activates them at the end.
		GameObject gsmGo = Root("GameSceneManager", 0), ui = Root("UI Root", UILayer), cam = Root("Main Camera", UILayer);
		GameObject world = Root("GameView", 0), pf = Root("PlayFabManager", 0), cards = Root("GameCardsController", 0);
		// The project's 2D layer collision matrix: the player's attacks pass the player, the enemies' hazards the enemies.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Attack"), LayerMask.NameToLayer("Player"));
		// LayerMask.NameToLayer gives -1 for a name the project does not define, and Physics2D
		// rejects that layer number, so these four layer names must exist.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hazard"), LayerMask.NameToLayer("Enemy"));
		// Master Audio's playlist controller in the scene, its songs blank placeholder clips.
		MasterAudio.OnlyPlaylistController = new PlaylistController();
		foreach (string song in new[] { "theme-dungeon01", "theme-ice01", "theme-boss01" })
			MasterAudio.OnlyPlaylistController.Songs.Add(Resources.Load<AudioClip>("Music/" + song));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 3.5f;
		cam.AddComponent<UICamera>();
		ui.AddComponent<UIDragDropRoot>();
		pf.AddComponent<PlayFabManager>().PlayerData = Resources.Load<PlayerDataObject>("PlayerDataObject");
		cards.AddComponent<GameCardsController>().gameCardsSettings = Resources.Load<GameCardsSettings>("GameCardsSettings");

		// Gameplay root: the arena's four walls, the door indicator and the versus overlay.
		GameView game = world.AddComponent<GameView>();
		// Each name sets the view's _Bind flag of that name to true: here _BindGameState,
		// _BindRoomsCleared, _BindEnemiesLeft and _BindBossStage.
		Bind(game, "GameState", "RoomsCleared", "EnemiesLeft", "BossStage");
		// The top and bottom walls are 1 unit thick at y ±3.4, so they cover 2.9 to 3.9, and at
		// 10.8 wide they reach x ±5.4. The side walls span x 4.9 to 5.9 and, at 7.8 tall, y -3.9
		// to 3.9, so the corners close and leave the floor at x ±4.9 by y ±2.9.
		Wall(world, "WallTop", 0f, 3.4f, 10.8f, 1f); Wall(world, "WallBottom", 0f, -3.4f, 10.8f, 1f);
		Wall(world, "WallLeft", -5.4f, 0f, 1f, 7.8f); Wall(world, "WallRight", 5.4f, 0f, 1f, 7.8f);
		// Arguments run left to right, so DoorIndicator is made on layer 5 although world is on 0.
		// The next path, DoorIndicator/DoorCountdown, then finds it by name and puts DoorCountdown
		// under it, also on layer 5.
		Set(game, "_DoorIndicator", Node("DoorIndicator", world, UILayer), "_DoorCountdown", Label(world, "DoorIndicator/DoorCountdown"),
			"_VersusOverlay", Seq(world, "VersusOverlay"), "_BossPortrait", Add<UI2DSprite>(world, "BossPortrait"),
			"_PlayerPortrait", Add<UI2DSprite>(world, "PlayerPortrait"), "_BossName", Label(world, "BossName"), "_PlayerName", Label(world, "PlayerName"),
			"_MeleeTutorial", Tut("Melee"), "_ItemTutorial", Tut("Item"), "_UpgradeTutorial", Tut("Upgrade"));

		GameObject hudGo = Node("GameHUD", ui, active: false);
		GameHUD hud = hudGo.AddComponent<GameHUD>();
		Bind(hud, "GameState", "Level", "TotalXP", "NextXP", "Cash", "Gems", "EnemiesLeft", "RoomsCleared", "AudioMute");
		Set(hud, "_SplashOverlay", Node("SplashOverlay", hudGo), "_SplashText", Localized(hudGo, "SplashText", "splash_tap"), "_SplashMask", Node("SplashMask", hudGo),
			"_QuitDialog", Node("QuitDialog", hudGo, active: false), "_PauseOverlay", Node("PauseOverlay", hudGo, active: false),
			"_SplashShimmer", Add<UITweener>(hudGo, "SplashShimmer"), "_SplashFade", Add<UITweener>(hudGo, "SplashFade"),
			"_SplashWipe", Add<UITweener>(hudGo, "SplashWipe"), "_MuteButton", Button<UIToggle>(hudGo, "MuteButton", 6f, 3.2f),
			"_DeathOverlay", Seq(hudGo, "DeathOverlay"), "_LevelLabel", Label(hudGo, "LevelLabel"), "_RoomsLabel", Label(hudGo, "RoomsLabel"),
			"_CashLabel", Label(hudGo, "CashLabel"), "_GemsLabel", Label(hudGo, "GemsLabel"), "_XPLabel", Label(hudGo, "XPLabel"),
			"_EnemiesLabel", Label(hudGo, "EnemiesLabel"), "_LevelUpBadge", Label(hudGo, "LevelUpBadge"),
			"_XPBar", Add<UIProgressBar>(hudGo, "XPBar"), "_EnemiesBar", Add<UIProgressBar>(hudGo, "EnemiesBar"),
			"_LevelUpMessage", Node("LevelUpMessage", hudGo, active: false));
		// Node walks QuitDialog/Text, reusing the hidden QuitDialog made above and setting only
		// the final Text active, so the dialog itself stays hidden.
		Localized(hudGo, "QuitDialog/Text", "quit_prompt");
		Localized(hudGo, "PauseOverlay/Text", "pause_title");
		// Finds by name the MuteButton that Button<UIToggle> made above, and adds ToggleMute,
		// named by string, to its change callbacks.
		Node("MuteButton", hudGo).GetComponent<UIToggle>().onChange.Add(new EventDelegate(hud, "ToggleMute"));

		GameObject storeGo = Node("GameStoreView", ui, active: false);
		storeGo.transform.localPosition = new Vector3(30f, 0f, 0f);
		GameStoreView store = storeGo.AddComponent<GameStoreView>();
		Bind(store, "GameState", "Cash", "Gems");
		GameObject purchase = Node("PurchaseDialog", storeGo, active: false);
		Set(store, "_Scroll", Add<UIScrollView>(storeGo, "Scroll"), "_Table", Table(storeGo, "Scroll/Table", 1),
			"_DescriptionLabel", Label(storeGo, "Description"), "_InfoMessage", Label(storeGo, "InfoMessage"),
			"_PurchaseLabel", Label(purchase, "PurchaseLabel"), "_PurchaseAmount", Label(purchase, "PurchaseAmount"),
			"_CoinButton", new UIWidget[0], "_GemButton", new UIWidget[0], "_PurchaseDialog", purchase,
			"_PurchaseIconCoin", Node("IconCoin", purchase), "_PurchaseIconGem", Node("IconGem", purchase));

		GameObject iapGo = Node("IAPView", ui, active: false);
		IAPView iap = iapGo.AddComponent<IAPView>();
		Bind(iap, "GameState");
		// Makes one cost label per product ID; with three IDs this gives IAPDialog/Cost0 to
		// IAPDialog/Cost2.
		UILabel[] costs = new UILabel[HBPurchaseManager.ProductIDs.Length];
		for (int i = 0; i < costs.Length; i++) costs[i] = Label(iapGo, "IAPDialog/Cost" + i);
		Set(iap, "_IAPDialog", Node("IAPDialog", iapGo), "_IAPAppIDs", (string[])HBPurchaseManager.ProductIDs.Clone(),
			"_IAPCostLabels", costs, "_IAPInfo", Label(iapGo, "IAPInfo"), "_IAPAlert", Label(iapGo, "IAPAlert"));
		// The Node call inside Set above made IAPDialog active. This call finds the same object
		// and hides it, after its labels already exist.
		Node("IAPDialog", iapGo, active: false);

		// The local player's HUD views share the "LocalPlayer" model; they wake after the load (localized strings, resource map).
		GameObject phGo = Node("PlayerHUD", ui, active: false);
		PlayerHUD ph = Player<PlayerHUD>(phGo, "State", "CurrentHealth", "Health", "AutoAttack", "AutoPotion");
		GameObject ind = Node("Indicators", phGo);
		Set(ph, "_HealthBar", Add<UIProgressBar>(phGo, "HealthBar"), "_HealthLabel", Label(phGo, "HealthLabel"),
			"_AutoAttackButton", Button<UISprite>(phGo, "AutoAttack", 4.5f, 3.2f), "_AutoPotionButton", Button<UISprite>(phGo, "AutoPotion", 5.2f, 3.2f),
			"_LockIndicator", Node("LockIndicator", phGo, active: false), "_PanelBlocker", Node("PanelBlocker", phGo, active: false),
			"_TabBlocker", Node("TabBlocker", phGo, active: false), "_HandleBlocker", Node("HandleBlocker", phGo, active: false),
			"_HUDWipes", new UITweener[0], "_IndicatorLeft", Node("Left", ind).transform, "_IndicatorRight", Node("Right", ind).transform,
			"_IndicatorUp", Node("Up", ind).transform, "_IndicatorDown", Node("Down", ind).transform);
		// Each of the two nodes made by Button<UISprite> above gets a UIButton whose click calls
		// ToggleAutoAttack or ToggleAutoPotion on the PlayerHUD.
		foreach (string n in new[] { "AutoAttack", "AutoPotion" }) Node(n, phGo).AddComponent<UIButton>().onClick.Add(new EventDelegate(ph, "Toggle" + n));

		// The drawer: menu, inventory, status and talismans, off screen to the right.
		GameObject menuGo = Node("PlayerMenuHUD", ui, active: false);
		menuGo.transform.localPosition = new Vector3(10f, 0f, 0f);
		PlayerMenuHUD menu = Player<PlayerMenuHUD>(menuGo, "State");
		UIToggle tab0 = Button<UIToggle>(menuGo, "Tabs/Inventory", 0f, 3f), tab1 = Button<UIToggle>(menuGo, "Tabs/Upgrade", 1f, 3f);
		// Both tabs are in group 1, so turning one on turns the other off; Inventory is the one
		// that starts on.
		tab0.group = tab1.group = 1; tab0.startsActive = true;
		Set(menu, "_DrawerHandle", Button<UIToggle>(menuGo, "DrawerHandle", -1.5f, 0f), "_DrawerTween", Add<UITweener>(menuGo, "DrawerTween"),
			"_AdTween", Add<UITweener>(menuGo, "AdTween"), "_Tabs", new[] { tab0, tab1 }, "_MoreGamesEdgeCover", Add<UITexture>(menuGo, "MoreGamesEdgeCover"));
		Node("DrawerHandle", menuGo).GetComponent<UIToggle>().onChange.Add(new EventDelegate(menu, "ToggleDrawer"));
		foreach (UIToggle t in new[] { tab0, tab1 }) t.onChange.Add(new EventDelegate(menu, "NotifyTab"));

		GameObject invGo = Node("PlayerInventory", menuGo);
		PlayerInventory inv = Player<PlayerInventory>(invGo, "State", "Weapon", "Inventory");
		GameObject slots = Node("Slots", invGo);
		// Lays out twelve slots, four to a row, 0.6 units apart. For slot05, i = 5 gives column 5
		// % 4 = 1 and row 5 / 4 = 1, so it sits at (0.6, -0.6), and the last row is at y -1.2.
		for (int i = 0; i < 12; i++) Button<UIWidget>(slots, "slot" + i.ToString("00"), (i % 4) * 0.6f, -(i / 4) * 0.6f);
		Set(inv, "_InventoryList", new System.Collections.Generic.List<ItemStackViewBase>(), "_InventoryContainer", slots.transform,
			"_PickupInfo", Label(invGo, "PickupInfo"), "_PickupAnim", Seq(invGo, "PickupAnim"),
			"_Trash", Button<UIWidget>(invGo, "Trash", 2.6f, -1.8f).transform, "_TrashDialog", Node("TrashDialog", invGo, active: false));

		GameObject statGo = Node("PlayerStatus", menuGo);
		PlayerStatus stat = Player<PlayerStatus>(statGo, "State", "Name", "Health", "Armor", "Strength", "Speed", "Level");
		GameObject nameDlg = Node("NameDialog", statGo, active: false);
		UILabel preview = Label(nameDlg, "NameInput/NamePreview");
		// NameInput already exists as the preview label's parent, so the UIInput goes on that node
		// and its label is the preview.
		UIInput input = Node("NameInput", nameDlg).AddComponent<UIInput>();
		input.label = preview;
		Set(stat, "_UpgradeAlert", Node("UpgradeAlert", statGo, active: false), "_UpgradePointsLabel", Label(statGo, "UpgradePoints"),
			"_HealthLabel", Label(statGo, "Health"), "_ArmorLabel", Label(statGo, "Armor"), "_StrengthLabel", Label(statGo, "Strength"),
			"_SpeedLabel", Label(statGo, "Speed"), "_HealthInfo", Label(statGo, "HealthInfo"), "_ArmorInfo", Label(statGo, "ArmorInfo"),
			"_StrengthInfo", Label(statGo, "StrengthInfo"), "_SpeedInfo", Label(statGo, "SpeedInfo"),
			"_NameDialog", nameDlg, "_NameLabel", Label(statGo, "NameLabel"), "_NamePreview", preview, "_NameInput", input);

		GameObject talGo = Node("PlayerTalismans", menuGo);
		PlayerTalismans tal = Player<PlayerTalismans>(talGo, "Talismans");
		Set(tal, "_TalismansList", new System.Collections.Generic.List<TalismanViewBase>(), "_TalismanScroll", Add<UIScrollView>(talGo, "Scroll"),
			"_TalismanTable", Table(talGo, "Scroll/Table", 4), "_TalismanDesc", Label(talGo, "Description"));
		Node("Scroll", talGo).transform.localPosition = new Vector3(3.5f, 2f, 0f);

		GameObject rewGo = Node("PlayerRewardView", ui, active: false);
		PlayerRewardView rew = Player<PlayerRewardView>(rewGo);
		rew.RewardWindow = Node("RewardWindow", rewGo, active: false);
		rew.RewardIcon = Add<UISprite>(rew.RewardWindow, "Icon");
		rew.RewardCountLabel = Label(rew.RewardWindow, "Count");
		rew.PauseButtonGO = Node("PauseButton", rewGo);
		rew.ButtonSprite = Add<UISprite>(rew.RewardWindow, "ClaimButton");
		rew.ButtonLabel = Label(rew.RewardWindow, "ClaimLabel");

		// Unlike the other views, this node is left active, so it wakes with the UI root while its
		// AdOfferRoot stays hidden.
		GameObject adGo = Node("OfferAdView", ui);
		OfferAdView ad = adGo.AddComponent<OfferAdView>();
		ad.AdOfferRoot = Node("AdOfferRoot", adGo, active: false);
		ad.EscapeButton = Button<UIButton>(ad.AdOfferRoot, "EscapeButton", -1f, -2f);
		ad.WatchButton = Button<UIButton>(ad.AdOfferRoot, "WatchButton", 1f, -2f);

		GameSceneManager gsm = gsmGo.AddComponent<GameSceneManager>();
		// The HUD and store are passed as _GameViews and are not in _ActivatePostLoad, although
		// both were left inactive above.
		Set(gsm, "_GameViews", new BaseGameViewBase[] { game, hud, store }, "_ActivatePostLoad", new[] { iapGo, rewGo, phGo, menuGo });
		// The GameSceneManager wakes before the GameManager exists, so it is already awake when
		// the GameManager's Start calls Load.
		gsmGo.SetActive(true);
		GameObject gmGo = Root("GameManager", 0);
		gmGo.AddComponent<GameManager>()._SceneManager = gsm;
		gmGo.SetActive(true);
		foreach (GameObject go in new[] { cam, ui, pf, cards }) go.SetActive(true);
	}

	// An inactive root object (woken when Build activates it).
	static GameObject Root(string name, int layer)
	{
		GameObject go = new GameObject(name);
		// Deactivated before any component is added, so nothing added later wakes until Build
		// activates the root.
		go.SetActive(false);
		go.layer = layer;
		return go;
	}

	// A child on its parent's layer; a path "A/B" makes or reuses the intermediate children.
	static GameObject Node(string path, GameObject parent, int layer = -1, bool active = true)
	{
		Transform t = parent.transform;
		foreach (string name in path.Split('/')) {
			Transform c = null;
			// Compares exact names among the direct children only; if two children share a name,
			// the later one is used.
			for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).name == name) c = t.GetChild(i);
			if (c == null) {
				GameObject go = new GameObject(name);
				// A negative layer means inherit: a new child takes its direct parent's layer,
				// which is how the UI children end up on layer 5.
				go.layer = layer < 0 ? t.gameObject.layer : layer;
				// With false, the child keeps a local position of zero, identity rotation and a
				// scale of one under the parent.
				go.transform.SetParent(t, false);
				c = go.transform;
			}
			t = c;
		}
		// Only the last object of the path is set active or inactive, and the intermediate ones
		// keep their state. A later call with the default active = true shows a node that was
		// hidden.
		t.gameObject.SetActive(active);
		return t.gameObject;
	}

	static T Add<T>(GameObject parent, string path) where T : Component { return Node(path, parent).AddComponent<T>(); }
	static UILabel Label(GameObject parent, string path) { return Add<UILabel>(parent, path); }
	// A fixed text of the scene: its LocalizedLabel shows the string of the id.
	static GameObject Localized(GameObject parent, string path, string id)
	{
		UILabel label = Label(parent, path);
		Set(label.gameObject.AddComponent<LocalizedLabel>(), "_ID", id);
		return label.gameObject;
	}

	static UISequence Seq(GameObject parent, string path) { return Node(path, parent, active: false).AddComponent<UISequence>(); }
	/// <summary>
	/// Returns the Tutorial on the prefab asset itself, not on an instance in the scene; a missing
	/// prefab makes GetComponent throw NullReferenceException.
	/// </summary>
	static Tutorial Tut(string kind) { return Resources.Load<GameObject>("Tutorials/Tutorial" + kind).GetComponent<Tutorial>(); }

	// A table of widgets sized in pixels, at 100 pixels to a world unit, with 10 pixels between cells.
	static UITable Table(GameObject parent, string path, int columns)
	{
		UITable table = Add<UITable>(parent, path);
		table.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		table.columns = columns;
		// Padding of 5 on each side of a cell gives the 10 pixels between neighbours, which is 0.1
		// world units after the 0.01 scale.
		table.padding = new Vector2(5f, 5f);
		return table;
	}

	// A tappable widget: the component with a collider at (x, y) relative to its parent.
	static T Button<T>(GameObject parent, string path, float x, float y) where T : Component
	{
		GameObject go = Node(path, parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		// A component of type T already on the node is returned as it is; otherwise one is added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void Wall(GameObject parent, string name, float x, float y, float w, float h)
	{
		GameObject go = Node(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
	}

	static T Player<T>(GameObject go, params string[] binds) where T : ViewBase
	{
		T view = go.AddComponent<T>();
		// Every local player view resolves this same name, which is how they share one model.
		view.ResolveName = "LocalPlayer";
		// Whichever view asks first makes the shared model: give it the player's own stats, as the player prefab has them.
		PlayerView pv = Resources.Load<GameObject>("Player/main-character").GetComponent<PlayerView>();
		Set(view, "_Health", pv._Health, "_Armor", pv._Armor, "_Speed", pv._Speed, "_Strength", pv._Strength);
		Bind(view, binds);
		return view;
	}

	/// <summary>
	/// For example, Bind(hud, "Cash") sets hud._BindCash to true through Set, which throws if the
	/// view has no such field.
	/// </summary>
	static void Bind(object view, params string[] names) { foreach (string n in names) Set(view, "_Bind" + n, true); }

	// Sets serialized fields by name: Set(target, "_A", a, "_B", b, ...).
	public static void Set(object target, params object[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2) {
			FieldInfo f = null;
			// Walks from the target's own type up through its bases and stops at the first type
			// that declares the name, so a derived field of the same name hides the base one.
			for (Type t = target.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField((string)pairs[i], Fields | BindingFlags.DeclaredOnly);
			// An unknown or misspelt name throws MissingFieldException naming the target type and
			// field, so the mistake surfaces during Build.
			if (f == null) throw new MissingFieldException(target.GetType().Name, (string)pairs[i]);
			f.SetValue(target, pairs[i + 1]);
		}
	}
}
