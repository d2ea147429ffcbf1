/*
 * A heads-up display view that reacts to game model callbacks. Before the game has started, the
 * Startup, Load and Play states step through a splash sequence; once it has started, Shutdown runs
 * a death sequence. Value callbacks write formatted numbers into labels and progress bars, skip
 * any widget that is not assigned, and then forward to the base implementation. The instance
 * registers itself as a static singleton in Bind and clears it in OnDestroy. The death sequence
 * waits for its overlay to finish, yields to HBAdManager.TryAds, and then calls Ready, which marks
 * the game ready and hides the overlay two seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameHUD : BaseGameViewBase
{
	/// <summary>
	/// Seconds the level-up popup stays visible; ShowPopup counts this down using frame time.
	/// </summary>
	protected const float POPUP_DURATION = 5f;
	
	[SerializeField]
	protected GameObject _SplashOverlay;
	[SerializeField]
	protected GameObject _SplashText;
	[SerializeField]
	protected GameObject _SplashMask;
	
	[SerializeField]
	protected UITweener _SplashShimmer;
	[SerializeField]
	protected UITweener _SplashFade;
	[SerializeField]
	protected UITweener _SplashWipe;
	
	[SerializeField]
	protected UILabel _LevelLabel;
	[SerializeField]
	protected UILabel _RoomsLabel;
	[SerializeField]
	protected UILabel _CashLabel;
	[SerializeField]
	protected UILabel _GemsLabel;
	[SerializeField]
	protected UIToggle _MuteButton;
	[SerializeField]
	protected UILabel _XPLabel;
	[SerializeField]
	protected UIProgressBar _XPBar;
	[SerializeField]
	protected UILabel _EnemiesLabel;
	[SerializeField]
	protected UIProgressBar _EnemiesBar;
	
	[SerializeField]
	protected GameObject _LevelUpMessage;
	[SerializeField]
	protected UILabel _LevelUpBadge;
	/// <summary>
	/// Holds the running popup coroutine so that LevelChanged can stop it before starting a new
	/// one.
	/// </summary>
	protected IEnumerator _PopupLoop;
	
	[SerializeField]
	protected UISequence _DeathOverlay;
	
	[SerializeField]
	protected GameObject _QuitDialog;
	[SerializeField]
	protected GameObject _PauseOverlay;

    protected bool _videoFailed, _interstitialFailed;
	
	[SerializeField]
	protected UISprite _GiftizButton;
	[SerializeField]
	protected UITexture _MoreGamersAdTexture;
	
	protected string _MoreGamersAdURL;
	
	//================================
	// Singleton stuff
	//================================
	
	static GameHUD _Instance;
	
	public override void Bind ()
	{
		base.Bind ();
		// The instance is set only after base binding, so Singleton returns null before Bind and
		// again after OnDestroy.
		_Instance = this;
	}
	
	public static GameHUD Singleton { get{ return _Instance; } }
	
	public override void GameStateChanged (GameStates value)
	{
		// Runs on every state change, before the started check, so the pause overlay follows Pause
		// both during the splash and in game.
		_PauseOverlay.SetActive( GameStates.Pause == value );
        
		// Splash steps: Startup shows the overlay, mask and shimmer; Load swaps the shimmer and
		// mask for the text and starts the fade; Play hides the text, starts the wipe and closes
		// the overlay two seconds later.
		if(!BaseGame.GameStarted)
		{
			switch(value)
			{
			case GameStates.Startup:
				_SplashOverlay.SetActive(true);
				_SplashMask.SetActive(true);
				_SplashShimmer.gameObject.SetActive(true);
				_SplashShimmer.PlayForward();
				break;
			case GameStates.Load:
				_SplashShimmer.gameObject.SetActive(false);
				_SplashMask.SetActive(false);
				_SplashText.SetActive(true);
				_SplashFade.PlayForward();
				break;
			case GameStates.Play:
				_SplashText.SetActive(false);
				_SplashWipe.PlayForward();
				// CloseSplash is invoked by name, so renaming that method would leave the splash
				// overlay open.
				Invoke("CloseSplash", 2f);
				break;
			}
		}
		else switch(value)
		{
		// After the game has started, only Shutdown is handled here, and it starts the death
		// sequence.
		case GameStates.Shutdown:
			StartCoroutine(DeathSequence());
			break;
		}
		
		base.GameStateChanged (value);
	}
	public override void LevelChanged (int value)
	{
		if(null != _LevelLabel)
		{ _LevelLabel.text = string.Format("{0}: {1}", HBLocalization.GetLocalText("abbr_level"), value); }
		if(null != _LevelUpBadge)
		{ _LevelUpBadge.text = value.ToString(); }
		// The level-up popup shows only during Play, so a level set while loading stays silent.
		// A new level-up restarts the popup, so an earlier one cannot hide it early.
		if(BaseGame.GameState == GameStates.Play && (null != _LevelUpMessage))
		{
			if(null != _PopupLoop) StopCoroutine(_PopupLoop);
			_PopupLoop = ShowPopup(_LevelUpMessage);
			StartCoroutine(_PopupLoop);
		}
		base.LevelChanged (value);
	}
	public override void TotalXPChanged (int value)
	{
		UpdateXP();
		base.TotalXPChanged (value);
	}
	public override void NextXPChanged (int value)
	{
		UpdateXP();
		base.NextXPChanged (value);
	}
	public override void CashChanged (int value)
	{
		if(null != _CashLabel)
		{ _CashLabel.text = string.Format("{0:N0}", value); }
		base.CashChanged (value);
	}
	public override void GemsChanged (int value)
	{
		if(null != _GemsLabel)
		{ _GemsLabel.text = string.Format("{0:N0}", value); }
		base.GemsChanged (value);
	}
	public override void EnemiesLeftChanged (int value)
	{
		UpdateEnemies();
		base.EnemiesLeftChanged (value);
	}
	public override void RoomsClearedChanged (int value)
	{
		if(null != _RoomsLabel)
		{ _RoomsLabel.text = string.Format("{0}: {1}", HBLocalization.GetLocalText("term_stage"), value + 1); }
		base.RoomsClearedChanged (value);
	}
	public override void AudioMuteChanged (bool value)
	{
		if(value) MasterAudio.MuteEverything(); else MasterAudio.UnmuteEverything();
		// The toggle is written only when it differs. ToggleMute also compares before writing, so
		// the two cannot keep setting each other.
		if(_MuteButton.value != value) _MuteButton.value = value;
		base.AudioMuteChanged (value);
	}
	public override void OnDestroy ()
	{
		_Instance = null;

		base.OnDestroy ();
	}
	
	//================================
	// Methods
	//================================
	
	protected void UpdateXP ()
	{
		// XP is measured from the start of the current level. For example, PrevXP 100, TotalXP 150
		// and NextXP 300 give "XP 50 / 200" and a bar of 0.25. Once current reaches next, the
		// label is empty and the bar reads 0.
		var current = BaseGame.TotalXP - BaseGame.PrevXP;
		var next = BaseGame.NextXP - BaseGame.PrevXP;
		if(null != _XPLabel)
		{ _XPLabel.text = current < next ? string.Format("XP {0} / {1}", current, next) : string.Empty; }
		if(null != _XPBar)
		{ _XPBar.value = current < next ? (float)current / (float)next : 0f; }
	}
	protected void UpdateEnemies ()
	{
		// Counts defeated enemies. For example, TotalEnemies 10 and EnemiesLeft 4 show "6 / 10"
		// and a bar of 0.6. The label shows "?" only when EnemiesLeft is negative.
		var current = BaseGame.TotalEnemies - BaseGame.EnemiesLeft;
		var max = BaseGame.TotalEnemies;
		if(null != _EnemiesLabel)
		{ _EnemiesLabel.text = current <= max ? string.Format("{0} / {1}", current, max) : "?"; }
		if(null != _EnemiesBar)
		{ _EnemiesBar.value = (float)current / (float)max; }
	}
	
	/// <summary>
	/// Counts down frame by frame and then hides the popup. If LevelChanged stops it early, the
	/// popup stays active and the new run shows it again.
	/// </summary>
	protected IEnumerator ShowPopup (GameObject pop)
	{
		if(null == pop) yield break;
		
		pop.SetActive(true);
		
		var timer = POPUP_DURATION;
		
		while(timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		
		pop.SetActive(false);
	}
	
	protected IEnumerator DeathSequence ()
	{
		// Music fades to silence over half a second while the overlay plays; everything is muted
		// once the overlay finishes.
		MasterAudio.FadePlaylistToVolume(0f, 0.5f);
        _DeathOverlay.gameObject.SetActive(true);
		_DeathOverlay.Play();
		
		yield return StartCoroutine(GameTask.WaitFinish(_DeathOverlay));
		
		MasterAudio.MuteEverything();

        // The sequence waits on TryAds before continuing; the callback passed in grants 3 gems.
        yield return HBAdManager.TryAds(() =>
        {
            BaseGame.RewardGems(3);
        });
        
		Ready();
	}

	public void ToggleMute ()
	{
		if(BaseGame.AudioMute != _MuteButton.value)
		{ BaseGame.AudioMute = _MuteButton.value; }
	}
	
	public void Ready ()
	{
        // Sound comes back only if the player has not muted it, which undoes the MuteEverything
        // call in DeathSequence.
        if(!BaseGame.AudioMute) MasterAudio.UnmuteEverything();
        BaseGame.GameReady = true;
		// The death overlay stays up for two seconds after the game is marked ready.
		Invoke("CloseDeath", 2f);
	}
	
	public void TogglePause ()
	{
		BaseGame.Paused = !BaseGame.Paused;
	}
	
	public void ManageUsers ()
	{}
	
	protected void CloseSplash ()
	{
		_SplashOverlay.SetActive(false);
	}
	
	protected void CloseDeath ()
	{
        _DeathOverlay.gameObject.SetActive(false);
    }
	
	public void OpenQuitDialog ()
	{
		// The call is ignored when the dialog is already open or the game has not started.
		if(_QuitDialog.activeSelf || GameStates.NotStarted == BaseGame.GameState)
		{ return; }
		
		_QuitDialog.SetActive(true);
	}
	
	public void CloseQuitDialog ()
	{ _QuitDialog.SetActive(false); }
	
	public void ConfirmQuit ()
	{ Application.Quit(); }
	
	#region -- [Giftiz Stuff] --
	
	public void ShowGiftiz ()
	{
		Debug.Log("giftiz clicked");
	}
	
	protected void UpdateGiftiz ()
	{
		
	}
	
	#endregion
}
