/*
 * Runs the room-by-room game loop. On Load, FirstLevel spawns the local player and starts
 * NextLevelSequence. That sequence runs RoomTransition (door countdown, walk-out, new room spawned
 * above, wipe down, old rooms despawned, walk-in), then starts one pending tutorial, the boss
 * sequence, or timed enemy spawning. Death handlers drop loot and decrement BaseGame.EnemiesLeft,
 * and EnemiesLeftChanged calls ExecuteNextLevel once the count reaches zero during Play.
 * ExecuteNextLevel stops every coroutine and starts the next sequence. Awake must set _Self and
 * _Walls before Bind's Init uses them, and FirstLevel must load the spawn cloud and orb prefabs
 * before any enemy or orb spawns.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GameView : BaseGameViewBase
{
	/// <summary>
	/// Seconds to wait after the new room spawns before the wipe starts.
	/// </summary>
	protected const float WIPE_DELAY		= 1.5f;
	/// <summary>
	/// Seconds TransitionStep takes to slide everything down.
	/// </summary>
	protected const float WIPE_DURATION		= 1.5f;
	/// <summary>
	/// The new room is placed this far above the old one, and the wipe moves everything down by the
	/// same amount, so the new room lands where the old one was.
	/// </summary>
	protected const float WIPE_DISTANCE		= 12f;
	/// <summary>
	/// Pause after a transition before the boss or enemies start spawning.
	/// </summary>
	protected const float	SPAWN_DELAY		= 1f;
	
	protected PlayerView 			_LocalPlayer;
	protected EnvironmentView 		_CurrentRoom;
	protected Transform 			_WipeContainer;
	protected Transform 			_Passage;
	/// <summary>
	/// Every Collider2D under this view, inactive ones included; disabled while the player walks
	/// through a door.
	/// </summary>
	protected Collider2D[] 			_Walls;
	/// <summary>
	/// Set by TapDoor to end the door countdown early; cleared at the start of each transition.
	/// </summary>
	protected bool					_DoorReady;
	/// <summary>
	/// Limits the key to one drop per room; cleared when play resumes after a transition.
	/// </summary>
	protected bool					_KeyDropped;
	protected ParticleSystem		_SpawnCloud;
	protected ItemViewBase			_XPOrb;
	/// <summary>
	/// Talismans already dropped in the current room; replaced with a new list at each transition.
	/// </summary>
	protected List<ItemViewBase>	_TalismansDropped;
	[SerializeField] protected GameObject	_DoorIndicator;
	[SerializeField] protected UILabel		_DoorCountdown;
	[SerializeField] protected UISequence	_VersusOverlay;
	[SerializeField] protected UI2DSprite	_BossPortrait;
	[SerializeField] protected UI2DSprite	_PlayerPortrait;
	[SerializeField] protected UILabel		_BossName;
	[SerializeField] protected UILabel		_PlayerName;
	[SerializeField] protected Tutorial		_MeleeTutorial;
	[SerializeField] protected Tutorial		_ItemTutorial;
	[SerializeField] protected Tutorial		_UpgradeTutorial;
	protected bool	_videoFailed;
	protected bool	_interstitialFailed;
	protected Transform	_Self;
	/// <summary>
	/// Set in Init from the camera zoom; places the door indicator.
	/// </summary>
	protected Vector3	_DoorOffset;
	/// <summary>
	/// Raised once the door countdown ends or is cut short by TapDoor, before the player leaves the
	/// room.
	/// </summary>
	public System.EventHandler	EventCountdownZero;
	/// <summary>
	/// Boss portal effect, kept so it can be despawned when the boss stage flag clears.
	/// </summary>
	protected Transform	_BossFX;
	
	public GameView ()
	{
	}
	
	#region EventHandlers
	public override void Bind ()
	{
		// Init reads _Self, so Awake must already have run.
		base.Bind ();
		
		Init();
		
		// Started by name. A StopAllCoroutines from ExecuteNextLevel during its wait also stops
		// it, and GetRewards is then not called.
		StartCoroutine("LazyInit");
	}
	
	public bool InTransit			{ get; protected set;}
		
	public override void GameStateChanged (GameStates value)
	{
		// Prevent game from pausing when unpausing
		if(value != GameStates.Pause){ 
			// Any state other than Pause restores normal speed, which is how leaving Pause
			// unfreezes time.
			Time.timeScale = 1f;
		}
		switch(value){
		case GameStates.Pause:
			Time.timeScale = 0f;
			break;
		case GameStates.Load:
			// Starts music only if no playlist clip is already playing.
			if(null == MasterAudio.OnlyPlaylistController.CurrentPlaylistClip){
				MasterAudio.TriggerRandomPlaylistClip();
			}
			FirstLevel();
			break;
		case GameStates.Play:
			MasterAudio.FadePlaylistToVolume(1f,1f);
			break;
		case GameStates.Shutdown:
			// Cancels transitions and spawning, then idles the enemies still on screen.
			StopAllCoroutines();
			StopEnemies();
			break;
		}
		base.GameStateChanged(value);
	}
	
	public override void RoomsClearedChanged (int value)
	{
		// Changes theme and music every RoomsPerTheme rooms. With RoomsPerTheme 5, this fires at
		// 5, 10 and so on. It also fires at 0, the value reached when a tutorial finish sets
		// RoomsCleared to -1 and the next transition increments it; -1 % 5 is -1 in C#, so -1
		// itself does not trigger.
		if(BaseGame.GameStarted && (value % SingleResource<GameGlobals>.Singleton.RoomsPerTheme == 0)){
			BaseGame.RandomTheme();
			MasterAudio.TriggerRandomPlaylistClip();
		}
		
		// set the number of stages reached
		if(value > 0)
			BaseGame.StagesThisSession = value - BaseGame.LastStage;
		
		// update high score
		if(BaseGame.LastStage < value)
			BaseGame.LastStage = value;
		
		// StagesThisSession is computed against the old LastStage before that is raised. For
		// example, LastStage 4 and value 5 give 1, and LastStage becomes 5.
		base.RoomsClearedChanged (value);
	}
	
	public override void EnemiesLeftChanged (int value)
	{
		// Only advances in Play, so the count changing during Load, tutorials or transitions does
		// not start a new room.
		if(value <= 0 && BaseGame.GameState == GameStates.Play){
			ExecuteNextLevel();
		}
		base.EnemiesLeftChanged (value);
	}
	
	public override void BossStageChanged (bool value)
	{
		if(value){
			// Portal appears 4 units above this view's origin.
			_BossFX = VFXSpawner.Spawn(SingleResource<ResourceMap>.Singleton.VFX["VFX/boss-portal01"], _Self.position + new Vector3(0f, 4f, 1f));
		} else if(null != _BossFX){
			SpawnManager.DespawnVFX(_BossFX, 0f);
		}
		base.BossStageChanged (value);
	}
	/// <summary>
	/// Subscribed to each enemy spawned by NextEnemy. Orb XP and loot scale with the enemy's rank.
	/// </summary>
	protected void OnEnemyDied(object sender, System.EventArgs e){
		var eView = sender as EnemyView;
		if(null != eView){
			var pos = eView.transform.position;
			int rank = (int)eView.Enemy.Rank;
			SpawnLoot(pos, rank);
			SpawnOrb(pos, eView.Enemy.Level, rank);
			BaseGame.Enemies.Remove(eView.Enemy);
			BaseGame.EnemiesDefeated++;
			BaseGame.LocalPlayer.AwardKill(eView.Enemy);
			SpawnTalisman(eView);
		}
		// Decremented even when the sender is not an EnemyView, so every death event counts toward
		// clearing the room.
		BaseGame.EnemiesLeft--;
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so a boss drops 7 to 14 coins, 3 to 5 items
	/// and 12 to 17 orbs.
	/// </summary>
	protected void OnBossDied(object sender, System.EventArgs e){
		var eView = sender as BossView;
		if(null != eView){
			var pos = eView.transform.position;
			int rank = (int)eView.Enemy.Rank;
			int ct = Random.Range(7,15);
			for(int i = 0; i < ct; i++){
				// The coin count is passed as the rank; SpawnCoin caps it at 2, so these are
				// always rank 2 coins.
				SpawnCoin(pos + HBUtils.RandomVector(1f), ct);
			}
			ct = Random.Range(3,6);
			for(int i = 0; i < ct; i++){
				SpawnItem(pos + HBUtils.RandomVector(1f));
			}
			ct = Random.Range(12,18);
			for(int i = 0; i < ct; i++){
				SpawnOrb(pos + HBUtils.RandomVector(1f), eView.Enemy.Level, rank);
			}
			BaseGame.Enemies.Remove(eView.Enemy);
			BaseGame.BossesDefeated++;
			BaseGame.LocalPlayer.AwardKill(eView.Enemy);
			SpawnTalisman(eView);
		}
		// RoomTransition checks this flag to offer the post-boss ad reward.
		BaseGame.KilledBoss = true;
		BaseGame.EnemiesLeft--;
	}
	
	/// <summary>
	/// Props drop loot of a random rank up to Legendary but never touch EnemiesLeft, so smashing
	/// them does not advance the room.
	/// </summary>
	protected void OnBreakableDied(object sender, System.EventArgs e){
		var eView = sender as EnemyViewBase;
		if(null != eView){
			SpawnLoot(eView.transform.position, SingleResource<GameGlobals>.Singleton.RandomRank((int)Ranks.Legendary));
			BaseGame.PropsSmashed++;
		}
	}
	#endregion
	
	#region UnityEvents
	public override void Awake ()
	{
		base.Awake ();
		_Self = transform;
		// The true argument includes colliders on inactive children.
		_Walls = GetComponentsInChildren<Collider2D>(true);
	}
	#endregion
	// this is a workaround to a bug in Admob struggling to keep the first ad cache primed
	IEnumerator LazyInit()
	{
		// Delays the reward fetch, then polls every 0.1s until the ad manager and the card
		// controller exist and the cards are initialised.
		yield return new WaitForSeconds(2);
		
		HBAdManager adManager = FindObjectOfType(typeof(HBAdManager)) as HBAdManager;
		GameCardsController gameCards = FindObjectOfType (typeof(GameCardsController)) as GameCardsController;
		
		while(adManager == null || gameCards == null || !gameCards.HasInit) {
			yield return new WaitForSeconds(.1f);
			adManager = FindObjectOfType(typeof(HBAdManager)) as HBAdManager;
			gameCards = FindObjectOfType (typeof(GameCardsController)) as GameCardsController;
		}
		// Reached only once both objects exist and the cards report HasInit.
		adManager.GetRewards ();
	}
	
	public override void ExecuteNextLevel ()
	{
		// Cancels any running spawn loop, countdown, transition or LazyInit before the next
		// sequence starts.
		StopAllCoroutines ();
		if(BaseGame.GameState != GameStates.Dormant)
			StartCoroutine(NextLevelSequence());
		base.ExecuteNextLevel ();
	}
	
	protected void Init(){
		// Players are instantiated under this transform.
		_PlayersContainer = _Self;
		// Scales the door offset inversely with camera size: size 3.5 gives 1 unit, size 7 gives
		// 0.5.
		float zoom = 3.5f / Camera.main.orthographicSize;
		_DoorOffset = new Vector3(0f,zoom,0f);
		_DoorIndicator.transform.position = _Self.position + _DoorOffset;
		NGUITools.MakePixelPerfect(_DoorIndicator.transform);
		// Seeds the count above the zero that EnemiesLeftChanged treats as a cleared room.
		BaseGame.EnemiesLeft = 1;
	}

	protected void FirstLevel(){
		// Reparents the spawn manager only before the game has started.
		if(!BaseGame.GameStarted){
			SpawnManager.Reparent(_Self);
		}
		_SpawnCloud = SingleResource<ResourceMap>.Singleton.VFX["VFX/enemy-spawn01"].GetComponent<ParticleSystem>();
		_XPOrb = SingleResource<ResourceMap>.Singleton.Items["Pickup/orb-xp01"];
		// RoomTransition waits during Load until TapSplash sets this back to true.
		BaseGame.GameReady = false;
		// RoomTransition increments RoomsCleared once, so the first room shown equals LastStage.
		// For example, LastStage 4 sets 3, which the transition raises to 4.
		BaseGame.RoomsCleared = BaseGame.LastStage - 1;
		BaseGame.StagesThisSession = 0;
		// cleanse scene
		PurgeObjects();
		// ClearPlayers nulls _LocalPlayer, so SpawnLocalPlayer below always creates a fresh
		// player.
		ClearPlayers();
		
		// load player, rooms, 
		SpawnLocalPlayer();
		StartCoroutine(NextLevelSequence());
	}
		
	public void PurgeObjects(){
		SpawnManager.DespawnAllEnemies(0f);
		SpawnManager.DespawnAllItems(0f);
		BaseGame.Enemies.Clear();
	}
	
	protected void SpawnLocalPlayer(){
		if(null != _LocalPlayer)
			return;
		// (0,-8,0) is the same off-screen spot RoomTransition parks the player at.
		_LocalPlayer = SpawnPlayer(new Vector3(0f,-8f,0f)) as PlayerView;
		_LocalPlayer.Player.IsLocal = true;
		BaseGame.LocalPlayer = _LocalPlayer.Player;
	}
	
	protected PlayerViewBase SpawnPlayer(Vector3 pos){
		var player = _PlayersContainer.InstantiateView("Player/main-character", null, pos) as PlayerViewBase;
		BaseGame.Players.Add(player.Player);
		return player;
	}
	
	protected void RemovePlayer(PlayerViewBase pView){
		if(null == pView)
			return;
		// Clears both references when the local player is removed.
		if(_LocalPlayer == pView){
			_LocalPlayer = null;
			BaseGame.LocalPlayer = null;
		}
		BaseGame.Players.Remove(pView.Player);
		Destroy(pView.gameObject);
	}
	
	public void ClearPlayers(){
		_LocalPlayer = null;
		PlayerView.DestroyAll();
		BaseGame.Players.Clear();
	}
	
	protected void StopEnemies(){
		foreach(var eView in SpawnManager.AllEnemies){
			eView.Enemy.State = States.Idle;
		}
	}
	
	protected IEnumerator SpawnEnemiesOverTime(){
		// Int Random.Range excludes the upper bound. For example, RoomsCleared 3 and
		// EnemySpawnsPerRoom 2 give total 16, so 16 to 20 enemies.
		int total = BaseGame.RoomsCleared * SingleResource<GameGlobals>.Singleton.EnemySpawnsPerRoom +  10;
		BaseGame.TotalEnemies = Random.Range(total, total + 5);
		BaseGame.EnemiesLeft = BaseGame.TotalEnemies;
		
		for(int i = 0; i < BaseGame.TotalEnemies; i++){
			// Waits for each NextEnemy to finish, so enemies arrive one at a time.
			yield return StartCoroutine(NextEnemy());
		}
	}
	
	protected IEnumerator NextEnemy(){
		// Only spawn up to the limit
		while(SpawnManager.EnemyCount >= SingleResource<GameGlobals>.Singleton.EnemyLimit){
			// Polls at the spawn interval until the enemy count drops below EnemyLimit.
			yield return new WaitForSeconds(SingleResource<GameGlobals>.Singleton.EnemySpawnInterval);
		}
		// Spawn with VFX cloud, and replace with enemy
		var randPos = new Vector3(Random.Range(-4f,4f), Random.Range(-2f,2f), 0f);
		SpawnManager.SpawnVFX(_SpawnCloud, randPos);
		var eView = SpawnManager.SpawnEnemy(RandomEnemyFromTheme(), randPos) as EnemyView;
		eView.EventDeath += this.OnEnemyDied;

		// Level and registration happen one frame after the spawn.
		yield return null;
		
		eView.Enemy.Level = BaseGame.Level;
		BaseGame.Enemies.Add(eView.Enemy);
		
		// The delay shrinks as rooms are cleared, approaching half the interval. At RoomsCleared 0
		// it is the full interval. At 10, atan(1.4)/π ≈ 0.30, so the delay is about 0.70 of the
		// interval.
		float delay = SingleResource<GameGlobals>.Singleton.EnemySpawnInterval * (1f - Mathf.Atan(0.14f * BaseGame.RoomsCleared) / Mathf.PI);
		yield return new WaitForSeconds(delay);
	}
	
	protected EnemyViewBase RandomEnemyFromTheme(){
		// For example, Level 7 gives max rank 2.
		int maxRank = Mathf.Min(BaseGame.Level / 3, (int)Ranks.Legendary);
		int rank = SingleResource<GameGlobals>.Singleton.RandomRank(maxRank);
		string[] tNames = SingleResource<ResourceMap>.Singleton.EnemyTypesByEnvTheme.Get(BaseGame.CurrentTheme);
		int tCt = tNames.Length;
		// Tries up to five ranks, stepping down from the rolled rank. Below zero it reflects
		// upward: rank 1 tries 1, 0, 2, 3, 4.
		for(int i = 0; i < 5; i++){
			int lRank = rank - i;
			if(lRank < 0)
				lRank = rank - lRank;
			// Theme enemy types are searched in a fresh random order for each rank.
			var typeOrder = tNames.Length.OrderedIndex().Shuffle();
			for(int j = 0; j < tCt; j++){
				var enemies = SingleResource<ResourceMap>.Singleton.EnemiesByType[tNames[typeOrder[j]]];
				var compat = enemies.Where(x => (int)x._Rank == lRank);
				if(compat.Count() > 0)
					return compat.RandomElement();
			}
		}
		// Null when no type in the theme has an enemy of any tried rank.
		return null;
	}
	
	protected void SpawnBreakablesOnGrid(Transform container){
		int cols = 4;
		int rows = 3;
		int shuffleSize = cols * rows;
		var all = new Vector2[shuffleSize];
		float originX = container.position.x;
		float originY = container.position.y;
		// A 4x3 grid spans 8 by 4 units around the container, so columns are about 2.67 apart and
		// rows 2 apart, each point jittered by about a third of the cell.
		float width = 8f / (cols - 1);
		float height = 4f / (rows - 1);
		for(int j = 0; j < rows; j++){
			for(int i = 0; i < cols; i++){
				all[j*cols+i] = new Vector2((i*width)+originX-4f+Random.Range(width * -0.34f, width * 0.34f),(j*height)+originY-2f+Random.Range(height * -0.3f, height * 0.3f));
			}
		}
		// The shuffled cell order keeps each breakable in a distinct cell. Between 2 and 6 are
		// spawned.
		var order = shuffleSize.OrderedIndex().Shuffle();
		int ct = Random.Range(2,7);
		for(int i = 0; i < ct; i++){
			// Parented to the room so they move with it during the wipe.
			SpawnBreakable(all[order[i]]).transform.parent = container;
		}
	}
	
	protected ObjectEnemyView SpawnBreakable(Vector3 pos){
		var breakable = RandomBreakableFromTheme();
		breakable = SpawnManager.SpawnMisc(breakable.transform, pos).GetComponent<ObjectEnemyView>();
		breakable.EventDeath += this.OnBreakableDied;
		return breakable;
	}
	
	protected ObjectEnemyView RandomBreakableFromTheme(){
		string[] tNames = SingleResource<ResourceMap>.Singleton.PropTypesByEnvTheme.Get(BaseGame.CurrentTheme);
		int tCt = tNames.Length;
		var typeOrder = tNames.Length.OrderedIndex().Shuffle();
		// Returns a random breakable from the first prop type, in shuffled order, that has any;
		// null if none do.
		for(int j = 0; j < tCt; j++){
			var breakables = SingleResource<ResourceMap>.Singleton.BreakablesByType[tNames[typeOrder[j]]];
			if(breakables.Count() > 0)
				return breakables.RandomElement();
		}
		return null;
	}

	protected OrbViewBase SpawnOrb(Vector3 pos, int lvl, int rank){
		var orb = SpawnManager.SpawnItem(_XPOrb, pos) as OrbView;
		// The orb homes toward the local player, so _LocalPlayer must exist.
		orb.Attractor = _LocalPlayer.transform;
		rank = rank + 1;
		int lvlDelta = lvl - BaseGame.Level;
		// For example, rank 0 at the player's level gives 5 XP. Rank 1 two levels below gives 10 -
		// 12, which the floor of 1 raises to 1.
		orb.Orb.XP = Mathf.Max(1,rank * 5 + lvlDelta * rank * 3);
		return orb;
	}
	
	protected KeyViewBase SpawnKey(Vector3 pos){
		_KeyDropped = true;
		return SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.Items["Pickup/key-boss01"], pos) as KeyViewBase;
	}
	
	protected ItemViewBase SpawnItem(Vector3 pos){
		// Each axis moves 0.1 to 0.3 units in a random direction, then is clamped to the room
		// area.
		pos.x += Random.Range(0.1f, 0.3f) * (Random.value < 0.5f?1f:-1f);
		pos.y += Random.Range(0.1f, 0.3f) * (Random.value < 0.5f?1f:-1f);
		pos.x = Mathf.Clamp(pos.x, -4f, 4f);
		pos.y = Mathf.Clamp(pos.y, -2f, 2f);
		return SpawnManager.SpawnItem(RandomItem(), pos);
	}
	
	protected ItemViewBase RandomItem(){
		int maxRank = (int)Ranks.Legendary;
		int rank = SingleResource<GameGlobals>.Singleton.RandomRank(maxRank);
		// Potions and castables are pooled, with the same rank fallback as enemies across all
		// ranks up to Legendary.
		for(int i = 0; i <= maxRank; i++){
			int lRank = rank - i;
			if(lRank < 0)
				lRank = rank - lRank;
			IEnumerable<ItemViewBase> allItems = SingleResource<ResourceMap>.Singleton.ItemsPotion;
			allItems = allItems.Concat(SingleResource<ResourceMap>.Singleton.ItemsCastable);
			var compat = allItems.Where(x => (int)x._Rank == lRank);
			if(compat.Count() > 0)
				return compat.RandomElement();
		}
		return null;
	}
	
	protected CoinViewBase SpawnCoin(Vector3 pos, int rank){
		// 10% chance to bump the rank up one before the cap.
		if(Random.value < 0.1f){
			rank++;
		}
		rank = Mathf.Min(rank, 2);	// No paper coins ever
	
		var compat = SingleResource<ResourceMap>.Singleton.ItemsCoin.Where(x => (int)x._Rank == rank);
		// Null if no coin has that rank.
		if(compat.Count() > 0)
			return SpawnManager.SpawnItem(compat.RandomElement(), pos) as CoinViewBase;
		return null;
	}
	
	protected ItemViewBase SpawnTalisman(EnemyView eView){
		// Drops once the kill count for this enemy name reaches the requirement, the player lacks
		// the talisman, and it has not already dropped in this room.
		if(BaseGame.LocalPlayer.EnemiesDefeatedByName[eView.Enemy.Name] >= eView._TalismanDrop._KillsRequired && !BaseGame.LocalPlayer.HasTalisman(eView._TalismanDrop._Name) && !_TalismansDropped.Contains(eView._TalismanDrop)){
			_TalismansDropped.Add(eView._TalismanDrop);
			return SpawnManager.SpawnItem(eView._TalismanDrop, eView.transform.position);
		}
		return null;
	}
	
	protected void SpawnLoot(Vector3 pos, int rank){
		// Three independent rolls; the key can drop at most once per room.
		if(!_KeyDropped && Random.value < SingleResource<GameGlobals>.Singleton.KeyDropChance){
			SpawnKey(pos);
		}
		if(Random.value < SingleResource<GameGlobals>.Singleton.CoinDropChance){
			SpawnCoin(pos, rank);
		}
		if(Random.value < SingleResource<GameGlobals>.Singleton.ItemDropChance){
			SpawnItem(pos);
		}
	}
	
	protected EnvironmentViewBase SpawnRoom(Vector3 pos){
		// Picks a random environment prefab of the current theme.
		var room = SpawnManager.SpawnRoom(SingleResource<ResourceMap>.Singleton.EnvironmentsByTheme[BaseGame.CurrentTheme].RandomElement(), pos);
		BaseGame.Rooms.Add(room.Environment);
		return room;
	}
	
	protected Transform SpawnPassage(Vector3 pos){
		var prefab = Resources.Load<GameObject>("Environment/sprite_level-transition");
		// Null if the prefab cannot be loaded.
		if(null != prefab){
			prefab = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
			return prefab.transform;
		}
		return null;
	}
		
	protected IEnumerator RoomTransition(){
		// InTransit stays true until the end of this coroutine. Clearing _DoorReady keeps a tap
		// made in the previous room from skipping the countdown.
		InTransit = true;
		_DoorReady = false;
		PlayerHUD.Singleton.BlockPanels(false);
		PlayerHUD.Singleton.BlockTabs(false);
		_TalismansDropped = new List<ItemViewBase>();
		
		// Manufacture some pause/breather before collapsing the door
		// skip for initial map setup
		if(BaseGame.GameState != GameStates.Load){
			if(null != _CurrentRoom){
				_CurrentRoom.AnimateDoorTop(true);
			}
			// The indicator shows during the countdown; TapDoor ends the countdown early.
			_DoorIndicator.SetActive(true);
			yield return StartCoroutine(CountDownSequence(SingleResource<GameGlobals>.Singleton.RoomTransitionDelay));
			if (EventCountdownZero != null){
				EventCountdownZero(this, System.EventArgs.Empty);
			}
			_DoorIndicator.SetActive(false);
		} else {
			// On a fresh load there is no countdown; every existing room is cleared instead.
			SpawnManager.DespawnAllRooms(0f);
			BaseGame.Rooms.Clear();
		}
		// init/setup some stuffs
		var offset = _Self.position;
		// Breakables spawn only once every tutorial that applies is done.
		bool noTutorial = BaseGame.DidMeleeTutorial && BaseGame.DidItemTutorial && (BaseGame.DidUpgradeTutorial || !_LocalPlayer.Player.CanUpgrade);
		// Actions stay locked until the player has walked into the new room.
		InputManager.Singleton.ActionLock = true;
		
		// skip wiping if vanilla game load/init
		if(BaseGame.GameState != GameStates.Load){
			// The player walks out through the top in two moves, 3 then 6 units up, with the walls
			// off.
			offset += Vector3.up * WIPE_DISTANCE;
			foreach(var wall in _Walls){
				wall.enabled = false;
			}
			// animate player through door
			_LocalPlayer.AttackMove(new Vector3(0f,3f,0f));
			yield return new WaitForSeconds(0.5f);
			_LocalPlayer.AttackMove(new Vector3(0f,6f,0f));
			yield return new WaitForSeconds(0.5f);
		}
		
		// move player off-screen
		_LocalPlayer.Interrupt();
		// Waits one frame after the interrupt before turning the trail off and parking the player
		// off-screen.
		yield return null;
		_LocalPlayer.SetTrail(false);		
		_LocalPlayer.transform.position = new Vector3(0f,-8f,0f);
		
		// spawn new room, begin wipe
		BaseGame.RoomsCleared++;
		
		// Saves after RoomsCleared has been advanced, except on a fresh load.
		if(BaseGame.GameState != GameStates.Load)
			base.ExecuteCommand(BaseGame.SaveData, null);
		// collect old items
		var oldRooms = SpawnManager.AllRooms;
		// Read before the new room and its breakables spawn; these are despawned after the wipe.
		var oldMisc = SpawnManager.AllMisc;
		_CurrentRoom = SpawnRoom(offset) as EnvironmentView;
		// play close/open sequence
		_CurrentRoom.AnimateDoorBottom(false, true);
		_CurrentRoom.AnimateDoorTop(false, true);
		// save old fashioned parent
		var envParent = _CurrentRoom.transform.parent;
		// Read after the new room spawns; TransitionStep slides these down together.
		var stuff = SpawnManager.Everything;
		// add non-despawnables to list for transition
		if(noTutorial){
			SpawnBreakablesOnGrid(_CurrentRoom.transform);
		}
		
		if(BaseGame.KilledBoss){
			MasterAudio.MuteEverything();
			// Audio is muted while TryAds runs; the callback grants 3 gems, and audio is unmuted
			// only if the player has not muted it.
			yield return HBAdManager.TryAds(() => {
				BaseGame.RewardGems(3);
			});
			if(!BaseGame.AudioMute){
				MasterAudio.UnmuteEverything();
			}	
		}
		// Cleared whether or not the ad branch ran.
		BaseGame.KilledBoss = false;
		yield return new WaitForSeconds(WIPE_DELAY);
		
		// Skip extra wiping if game vanilla load/init
		if(BaseGame.GameState != GameStates.Load){
		
			// disable player collider
			var pColl = _LocalPlayer.GetComponent<Collider2D>();
			// The player collider is off during the wipe.
			if(null != pColl)
				pColl.enabled = false;
			// Created once under the environment's parent and reused for later transitions.
			if(null == _WipeContainer){
				_WipeContainer = new GameObject("RoomTransition").transform;
				_WipeContainer.parent = envParent;
			}
			// spawn passage where wall once was
			if(null == _Passage){
				// Halfway up the offset. With _Self at the origin this is (0,6,0), midway between
				// the two rooms.
				_Passage = SpawnPassage(offset * 0.5f);
				_Passage.parent = _WipeContainer;
			} else {
				_Passage.position = offset * 0.5f;
			}
			
			yield return StartCoroutine(TransitionStep(WIPE_DURATION, stuff));
			
			// (re)enable player collider
			if(null != pColl)
				pColl.enabled = true;
		}
		// despawn all so player won't land on old items. might have to keep this OP
		PurgeObjects();
		
		// despawn old items, will queue next pass, this may be worth squashing for performance.
		foreach(var view in oldMisc){
			// Despawns the misc objects from before the new room spawned.
			SpawnManager.DespawnMisc(view);
		}
		foreach(var view in oldRooms){
			SpawnManager.DespawnRoom(view);
			// Also drops each old room from BaseGame.Rooms.
			BaseGame.Rooms.Remove(view.Environment);
		}
	
		// On a fresh load, holds here until TapSplash sets GameReady.
		while(BaseGame.GameState == GameStates.Load && !BaseGame.GameReady){
			yield return null;
		}
		
		if(BaseGame.GameState == GameStates.Load){
			// The HUD wipes in only after the initial load.
			PlayerHUD.Singleton.WipeIn();
		}
		BaseGame.GameState = GameStates.Play;
		// Re-arms the one-key-per-room limit.
		_KeyDropped = false;
		_LocalPlayer.SetTrail(true);
		// play second door opening
		_CurrentRoom.AnimateDoorBottom(true);
		yield return new WaitForSeconds(1f);
		
		// animate player through new door
		foreach(var wall in _Walls){
			// Walls off again so the player can step 3 units down into the room through the bottom
			// door.
			wall.enabled = false;
		}
		_LocalPlayer.AttackMove(new Vector3(0f,-3f,0f));
		yield return new WaitForSeconds(0.5f);
		// hand control back to player
		foreach(var wall in _Walls){
			wall.enabled = true;
		}
		// play closing door sequence
		_CurrentRoom.AnimateDoorBottom(false);
		// Returns control and ends the transit flag.
		InputManager.Singleton.ActionLock = false;
		InputManager.Singleton.ItemLock = false;
		InTransit = false;
	}
	
	/// <summary>
	/// Records each component's transform and current parent, then reparents all of them under
	/// _WipeContainer. It slides the container WIPE_DISTANCE down with smoothstep easing, then
	/// restores the parents. Unity's parent setter keeps world positions by default, so the objects
	/// stay shifted down.
	/// </summary>
	protected IEnumerator TransitionStep(float duration, IEnumerable<Component> children){
		var childCt = children.Count();
		var xforms = new Transform[childCt];
		var parents = new Transform[childCt];
		
		int n = 0;
		foreach(var comp in children){
			Transform xf = comp.transform;
			xforms[n] = xf;
			parents[n] = xf.parent;
			n++;
		}
		
		var startPos = _WipeContainer.position;
		var endPos = startPos + (Vector3.down * WIPE_DISTANCE);

		for(int i = 0; i < childCt; i++){
			xforms[i].parent = _WipeContainer;
		}
		
		var timer = duration;
		while(timer > 0f){
			timer -= Time.deltaTime;
			// Maps the timer from duration to 0 onto progress 0 to 1, clamped, so the last frame
			// lands exactly on endPos.
			var progress = Mathf.InverseLerp(duration, 0f, timer);
			_WipeContainer.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, progress));
			yield return null;
		}
		
		for(int i = 0; i < childCt; i++){
			xforms[i].parent = parents[i];
		}
	}
	
	/// <summary>
	/// Counts down one label update per whole second. For a 3.5 s duration, "3" shows after 0.5 s,
	/// then "2", "1" and "0" each a second apart. For an integer duration, the first label shows at
	/// once. Stops early if _DoorReady is set.
	/// </summary>
	protected IEnumerator CountDownSequence(float duration){
		float timer = duration;
		int seconds = (int)duration;
		for(int i = seconds; i >= 0 ; i--){
			float dec = timer - i;
			while(dec > 0f){
				if(_DoorReady)
					yield break;
				timer -= Time.deltaTime;
				dec = timer - i;
				yield return null;
			}
			_DoorCountdown.text = i.ToString();
		}
	}
	
	protected IEnumerator NextLevelSequence(){
		yield return StartCoroutine(RoomTransition());
		// Runs after the transition has finished.
		InputManager.Singleton.SelectedPlayer = _LocalPlayer;
		
		BaseGame.GameStarted = true;
		// Do tutorials in order one at a time
		if(!BaseGame.DidMeleeTutorial){
			// melee tutorial target kills
			BeginMeleeTutorial();
		} else if(!BaseGame.DidItemTutorial) {
			// item tutorial use potion
			BeginItemTutorial();
		} else if(!BaseGame.DidUpgradeTutorial && _LocalPlayer.Player.CanUpgrade){
			// upgrade tutorial allocate points
			BeginUpgradeTutorial();
		} else {
			yield return new WaitForSeconds(SPAWN_DELAY);
			if(BaseGame.BossStage){
				StartCoroutine(BossSequence());
			} else {
				StartCoroutine(SpawnEnemiesOverTime());
			}
		}
		
		// Shortcut to skip upgrade tutorial in case they levelled via video boss
		if(!BaseGame.DidUpgradeTutorial && BaseGame.Level > 1 && _LocalPlayer.Player.UpgradePoints < (BaseGame.Level - 1)){
			BaseGame.DidUpgradeTutorial = true;
		}
	}
	
	protected IEnumerator BossSequence(){
		InputManager.Singleton.ActionLock = true;
		// One boss, so its single death brings EnemiesLeft to zero.
		BaseGame.TotalEnemies = 1;
		BaseGame.EnemiesLeft = BaseGame.TotalEnemies;
		var prefab = BaseGame.RandomBoss() as BossView;
		_BossPortrait.sprite2D = prefab.Portrait;
		_BossName.text = prefab._Name;
		_PlayerName.text = _LocalPlayer.Player.Name;
		PlayerHUD.Singleton.WipeOut();
		_VersusOverlay.gameObject.SetActive(true);
		_VersusOverlay.Play();
		// Input stays locked until the versus overlay finishes.
		yield return StartCoroutine(GameTask.WaitFinish(_VersusOverlay, null));
		InputManager.Singleton.ActionLock = false;
		InputManager.Singleton.ItemLock = false;
		_VersusOverlay.gameObject.SetActive(false);
		PlayerHUD.Singleton.WipeIn();
		var pos = Vector3.zero;
		SpawnManager.SpawnVFX(_SpawnCloud, pos);
		BossView boss = SpawnManager.SpawnEnemy(prefab, pos) as BossView;
		boss.Enemy.Level = BaseGame.Level;
		boss.EventDeath += OnBossDied;
		// Cleared only after the boss has spawned.
		BaseGame.BossStage = false;
	}
	
	protected Tutorial SpawnTutorial(Tutorial prefab){
		// Instantiated under the drag-and-drop UI root.
		return NGUITools.AddChild(UIDragDropRoot.root.gameObject, prefab.gameObject).GetComponent<Tutorial>();
	}
	
	public void BeginMeleeTutorial(){
		var tFinish = new System.Action(() => {
			// The following transition increments -1 to 0.
			BaseGame.RoomsCleared = -1;
			BaseGame.DidMeleeTutorial = true;
			ExecuteNextLevel();
		});
		var melee = SpawnTutorial(_MeleeTutorial) as TutorialMelee;
		// The finish wait starts before Init and Begin run.
		StartCoroutine(GameTask.WaitFinish(melee, tFinish));
		melee.Init(_LocalPlayer, this);
		melee.Begin();
	}
	
	public void BeginItemTutorial(){
		var tFinish = new System.Action(() => {
			BaseGame.RoomsCleared = -1;
			BaseGame.DidItemTutorial = true;
			ExecuteNextLevel();
		});
		var item = SpawnTutorial(_ItemTutorial) as TutorialItem;
		StartCoroutine(GameTask.WaitFinish(item, tFinish));
		item.Init(_LocalPlayer);
		item.Begin();
	}
	
	public void BeginUpgradeTutorial(){
		var tFinish = new System.Action(() => {
			// Cancels this room's increment, so the next transition repeats the same room number.
			BaseGame.RoomsCleared--;
			BaseGame.DidUpgradeTutorial = true;
			ExecuteNextLevel();
		});
		var upg = SpawnTutorial(_UpgradeTutorial) as TutorialUpgrade;
		StartCoroutine(GameTask.WaitFinish(upg, tFinish));
		upg.Init(_LocalPlayer);
		upg.Begin();
	}
	
	public void TapSplash(){
		// Releases RoomTransition's wait during Load.
		BaseGame.GameReady = true;
		PlayerRewardView.DisplayReward = true;
	}
	
	public void TapDoor(){
		// Ends the current door countdown early.
		_DoorReady = true;
	}
}
