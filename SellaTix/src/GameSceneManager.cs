using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TalviTec.GameCardSdk;
using TalviTec.GameCardSdk.Offers;

public class GameSceneManager : GameSceneManagerBase {
	
	// config
	[SerializeField]
	protected BaseGameViewBase[] _GameViews;
	[SerializeField]
	protected GameObject[] _ActivatePostLoad;

	// state
	protected bool _waiting = false;
	
	/// <summary>
	/// Order matters: views go active before player data loads, player data before local and
	/// achievement data, and the game only begins after every step has run.
	/// </summary>
	public override IEnumerator Load(UpdateProgressDelegate progress) {

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Init the Resource Map
		ResourceMap rm = SingleResource<ResourceMap>.Singleton;
		rm.Init();
		
		// Init the Input Manager
		InputManager input = InputManager.Singleton;
		if (null == input) {
			input = new GameObject("InputManager").AddComponent<InputManager>();
		}

		HBLocalization.LoadStrings();

		// This has to get executed even if player isnt logged in
		PlayFabManager.Singleton.Init();

		// Ensure initial login goes through before menu is shown
		do {
			yield return null;
		} while (PlayFabManager.Singleton.isLoggedIn() == false);
		
		yield return null;		
		 
		// activate all views. We do this after resources are loaded, 
		// but before player data. 
		for (int i = 0; i < _GameViews.Length; ++i)
		{		
			_GameViews[i].gameObject.SetActive(true);
		}
		
		yield return null;
		
		// Load playerdata.
		try {
			PlayerData.Load();
		}
		catch(Exception e) {
			Debug.LogWarning(string.Format("Could not load savedata, creating new file. Reason: {0}", e.Message));
			PlayerData.Save();
		}
		
		
		yield return null;
		
		// Wait for any autosaves to process. 
		do {
			yield return null;
		} while(PlayerData.Singleton == null);
		
		yield return null;
		
		// Ensure the player data was not locked during an unclean shutdown.
		PlayerData.Singleton.NullCheck();
		
		// Load this device's local data.
		BaseGameController.ExecuteCommand(BaseGameController.BaseGame.LoadData);
		
		
		// Achievements system requires to be singleton'd before being loaded? 		
		if (AchievementsController.Achievements.LoadData == null) {
			AchievementsController.WireCommands(AchievementsController.Achievements);
		}
		
		AchievementsController.ExecuteCommand(AchievementsController.Achievements.LoadData);
		
		// Give FB some extra time to respond to login attempt.
		yield return new WaitForSeconds(1.0f);
				
		// Init the Spawn manager - create the RsrcCach objects. 		
		SpawnManager.Init();

		// And preload the resources.
		SpawnManager.PreloadAll();
		
		// Warup the shaders so the first accurance of something isnt super delayed. 
		Shader.WarmupAllShaders();
	
		// Init the ad system.
		HBAdManager adManager = HBAdManager.Singleton;
		if (null == adManager) {
			adManager = new GameObject("HBAdManager").AddComponent<HBAdManager>();
		}
		adManager.Init();
		
		// Init Analytics.
		AnalyticsManager.Init();

		// Add extra delay for ad system
		yield return new WaitForSeconds(1.0f);
		
		// Cache all the VFX after everything else has been loaded. 
		foreach (var vx in SingleResource<ResourceMap>.Singleton.VFX.Values) {

			
			ParticleSystem ps = vx.GetComponent<ParticleSystem>();
			if (null != ps)
				SpawnManager.SpawnVFX(ps, Vector3.zero);
			else
				SpawnManager.SpawnVFX(vx, Vector3.zero);
				
		}
		
		yield return null;

		GameCardsController gameCards = GameObject.FindObjectOfType<GameCardsController>();
		gameCards.Init();
		gameCards.ShowSpinnerBeforeVideoDaily(500, 3000, 2000);
		Debug.Log("GameCardInit Passed");


		// Only while a tutorial is unfinished, a coroutine polls every 0.1 s and sets the opt-in
		// status to Unknown and updates the reward offer once both are done.
		if (!HasCompletedTutorials())
		{
			StartCoroutine(SetGameCardToUnknownAfterTutorialComplete());
		}



		yield return new WaitForSeconds(0.1f);

		SpawnManager.DespawnAllVFX(0);
		
		HBPurchaseManager purchaser = HBPurchaseManager.Singleton;
		if (null == purchaser) {
			purchaser = new GameObject("HBPurchaseManager").AddComponent<HBPurchaseManager>();
		}
		
		HBPurchaseManager.InitIAP(BaseGameController.BaseGame);

		yield return new WaitForSeconds(1.0f);

						
		for (int i = 0; i < _ActivatePostLoad.Length; ++i) {
			_ActivatePostLoad[i].SetActive(true);
		}
		
		yield return new WaitForSeconds(1.0f);

		// Loading Complete, begin game.
		BaseGameController.ExecuteCommand(BaseGameController.BaseGame.BeginGame);
	}	
	
	void OnApplicationQuit() {

		if (PlayerData.Singleton != null) {
			BaseGameViewModel game = BaseGameController.BaseGame;	
			if (game != null) {
				// assign generic settings
				PlayerData.Singleton.AudioMute = game.AudioMute;
				
				// get the local player.
				PlayerViewModel player = game.LocalPlayer;
				
				// save the other attributes on quit / exit game. 
				if (game.GameState != GameStates.Idle && player != null && player.DataLoaded) {
					player.TempAutoLock(false);

					PlayerData.Singleton.Name = player.Name;							
					PlayerData.Singleton.AutoAttack = player.AutoAttack;				
					PlayerData.Singleton.AutoPotion = player.AutoPotion;
					
					PlayerData.Singleton.Upgrades["Health"] = player.HealthUpgrades;
					PlayerData.Singleton.Upgrades["Armor"] = player.ArmorUpgrades;
					PlayerData.Singleton.Upgrades["Strength"] = player.StrengthUpgrades;
					PlayerData.Singleton.Upgrades["Speed"] = player.SpeedUpgrades;
					
					PlayerData.Save();
				}
				
			}			
		}
	}

	public IEnumerator SetGameCardToUnknownAfterTutorialComplete()
	{
		Debug.Log("GameCard: tutorial not done, waiting to set it unknown");

		while (HasCompletedTutorials()==false)
		{
			yield return new WaitForSeconds(0.1f);
		}
		Debug.Log("GameCard: finish first part of tutorial,  OptInStatus.Unknown OptInRewardOffer Updated");

		GameCardSdk.Instance.Options.OptInStatus = OptInStatus.Unknown;
		OptInRewardOffer offer = GameCardSdk.Instance.Options.OptInRewardOffer;
		offer.MinRewardValue = 500; offer.MaxRewardValue = 3000;

		offer = GameCardSdk.Instance.Options.OptInRewardOffer;
		offer.MinRewardValue = 500; offer.MaxRewardValue = 3000;
	}

	/// <summary>
	/// True only when both tutorials are marked done in both the game model and the saved player
	/// data. Needs the active scene manager to be a GameSceneManager.
	/// </summary>
	bool HasCompletedTutorials()
	{
		GameSceneManager gsm = GameManager.ActiveSceneManager as GameSceneManager;

		Debug.Log("HasCompletedTutorials: " + gsm.BaseGameController.BaseGame.DidItemTutorial + "  "+ gsm.BaseGameController.BaseGame.DidMeleeTutorial);
		if (gsm.BaseGameController.BaseGame.DidItemTutorial == true && gsm.BaseGameController.BaseGame.DidMeleeTutorial == true)
		{
			if(PlayerData.Singleton.DidItemTutorial==true && PlayerData.Singleton.DidMeleeTutorial == true)
				return true;
		}
		return false;
	}
}
