using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (Rigidbody2D))]
public class PlayerView : PlayerViewBase, IMortal, IAttacker, IDefender {
	#region Calculation constants
	protected const float MOVE_EASE = -4.0f;
	#endregion

	#region Static management
	public static List<PlayerView> AllPlayers = new List<PlayerView>();
	#endregion

	#region Events
	/// <summary>
	/// Removing before adding keeps each handler subscribed at most once, so subscribing twice
	/// still raises it only once per event.
	/// </summary>
	public event EventHandler EventBirth { add { _EventBirth -= value; _EventBirth += value; }
		remove { _EventBirth -= value; } }
	protected event EventHandler _EventBirth;
	public event EventHandler EventDeath { add { _EventDeath -= value; _EventDeath += value; }
		remove { _EventDeath -= value; } }
	protected event EventHandler _EventDeath;
	public event EventHandler EventAttack { add { _EventAttack -= value; _EventAttack += value; }
		remove { _EventAttack -= value; } }
	protected event EventHandler _EventAttack;
	public event EventHandler EventHit { add { _EventHit -= value; _EventHit += value; }
		remove { _EventHit -= value; } }
	protected event EventHandler _EventHit;
	public event EventHandler EventRanged { add { _EventRanged -= value; _EventRanged += value; }
		remove { _EventRanged -= value; } }
	protected event EventHandler _EventRanged;

	public override void Bind () {
		base.Bind ();
		Init ();
	}

	protected void OnTargetDied (object sender, EventArgs e) { _Foe = null; }
	#endregion

	#region Content management
	protected override void InitializeViewModel (ViewModel viewModel) {
		base.InitializeViewModel (viewModel);
		PlayerViewModel data = viewModel as PlayerViewModel;
		data.DataLoaded = false;
		data.XForm = transform;
		data.ResetResistances ();
		data.ResetDamage ();
    }
	#endregion

	#region View events
	public override void StateChanged (States value) {
		switch (value) {
		case States.Dead: Interrupt ();
			AnimDeath (true);
			break;
		case States.Idle:
			Interrupt ();
			break;
		case States.Seek:
			AnimAttack (false);
			AnimRecovery (false);
			break;
		case States.Attack:
			AnimAttack (true);
			AnimRecovery (false);
			break;
		case States.Recovery:
			AnimRecovery (true);
			break;
		}
		base.StateChanged (value);
	}

	public override void LevelChanged (int value) {
		base.LevelChanged (value);
		Player.MaxHeal ();
		// Level 1 is the starting level and gets no level-up effect. A dead player also gets none.
		if (value > 1 && Player.State != States.Dead) {
            VFXSpawner.Spawn (_LevelUpFX, _Self.position);
        }
    }

	public override void HealthUpgradesChanged (int value) {
		base.HealthUpgradesChanged (value);
		if (value > 0) Player.MaxHeal ();
	}

	public override void CurrentHealthChanged (int value) {
		// This runs before the base update so that death is triggered once, when health first
		// drops below 1. The Dead check keeps later hits from repeating it.
		if (value < 1 && Player.State != States.Dead) ExecuteDie ();
		base.CurrentHealthChanged (value);
	}

	public override void SpeedChanged (int value) {
		// The intervals scale inversely with speed. For example, a factor of 2 gives a move speed
		// of 20, recovery of 0.07 s, cooldown of 0.185 s and auto-target of 0.55 s.
		float speedScale = GameGlobals.SpeedFactor (value);
		_MoveSpeed = 10 * speedScale;
		_RecoveryInterval = 0.14f / speedScale;
		_CooldownInterval = 0.37f / speedScale;
		_AutoInterval = 1.1f / speedScale;
		base.SpeedChanged (value);
	}

	public override void WeaponChanged (WeaponViewModel value) {
		if (value != null)
			_Striker.DamageTypes = value.DamageTypes;
		else
			_Striker.DamageTypes = new Dictionary<Affinity, int> {{Affinity.Physical, 0}};
		// The child count is read once. Destroy is deferred to the end of the frame, so indices
		// stay valid while looping.
		for (int i = _WeaponFront.childCount, ii = 0; ii < i; ii++) Destroy (_WeaponFront.GetChild (ii).gameObject);
		for (int i = _WeaponBack.childCount, ii = 0; ii < i; ii++) Destroy (_WeaponBack.GetChild (ii).gameObject);
		if (value != null) {
			Transform weaponFore = new GameObject ("WeaponF").transform;
			Transform weaponAft = new GameObject ("WeaponB").transform;
			weaponFore.gameObject.AddComponent<SpriteRenderer> ().sprite = value.VSprite;
			weaponAft.gameObject.AddComponent<SpriteRenderer> ().sprite = value.VSprite;
			weaponFore.parent = _WeaponFront;
			weaponAft.parent = _WeaponBack;
			weaponFore.localScale = Vector3.one;
			weaponAft.localScale = Vector3.one;
			weaponFore.localPosition = Vector3.zero;
			weaponAft.localPosition = Vector3.zero;
			weaponFore.localRotation = Quaternion.Euler (0.0f, 0.0f, -15.0f);
			weaponAft.localRotation = Quaternion.Euler (0.0f, 0.0f, -100.0f);
		}
	}

	public override void IsLocalChanged (bool value) {
		if (value && null != InputManager.Singleton) {
			InputManager.Singleton.SelectedPlayer = this;
		}
		base.IsLocalChanged (value);
	}
	#endregion

	#region Exposed parameters
	public Sprite ArrowGraphic;
	#endregion

	#region References to generated objects or prefabs
	protected Transform _TapFX;
	protected Transform _LockFX;
	#endregion

	#region References to scene objects
	[SerializeField] protected Striker _Striker;
	[SerializeField] protected Collider2D _Bubble;
	[SerializeField] protected Transform _WeaponFront;
	[SerializeField] protected Transform _WeaponBack;
	[SerializeField] protected Transform _LevelUpFX;
	#endregion

	#region Cached references
	protected Vector2 _Velocity;
	protected Transform _Foe;
	protected Transform _Self;
	protected Rigidbody2D _Body;
	protected Animator _Anim;
	protected TrailRenderer _Trail;
	#endregion

	#region Animation parameters
	protected float _MoveDuration = 0.5f;						// Set in step movement
	protected float _MoveSpeed;
	protected float _RecoveryInterval;
	protected float _CooldownInterval;
	protected float _AutoInterval;
	#endregion

	#region Core routines
	protected IEnumerator _DashLoop;
	protected IEnumerator _AttackLoop;
	protected IEnumerator _RecoveryLoop;
	protected IEnumerator _CooldownLoop;
	protected IEnumerator _AutoTargetLoop;
	#endregion

	#region Unity hooks
	public override void Awake () {
		base.Awake ();
		CacheFX ();
		_Self = transform;
		_Body = GetComponent<Rigidbody2D> ();
		_Anim = GetComponent<Animator> ();
		_Trail = GetComponentInChildren<TrailRenderer> ();
	}

	public override void Start () {
		base.Start ();
		if (_EventBirth != null)
			_EventBirth (this, EventArgs.Empty);
	}

	void FixedUpdate () {
		HBUtils.AdvanceCoroutine (ref _DashLoop);
	}

	void Update () {
		HBUtils.AdvanceCoroutine (ref _RecoveryLoop);
		HBUtils.AdvanceCoroutine (ref _CooldownLoop);
		HBUtils.AdvanceCoroutine (ref _AttackLoop);

		// The auto-target routine is created lazily with the current _AutoInterval. A speed change
		// only reaches it once a fresh routine is built here.
		if (null == _AutoTargetLoop) _AutoTargetLoop = AutoTargetStep (_AutoInterval);

		// The routine is advanced only while AutoAttack is on, so its timer pauses rather than
		// resets when auto-attack is off.
		if (Player.AutoAttack)
			HBUtils.AdvanceCoroutine (ref _AutoTargetLoop);
	}

	public override void OnDestroy () {
		if (Player.IsLocal && null != InputManager.Singleton)
			InputManager.Singleton.SelectedPlayer = null;
		AllPlayers.Remove (this);
		base.OnDestroy ();
	}
	#endregion

	#region Action execution
	public override void ExecuteMove (Vector3 destination) {
		if (null != _Body)
			_DashLoop = DashStep (destination);
		HBUtils.AdvanceCoroutine (ref _DashLoop);
		base.ExecuteMove (destination);
	}

	public override void ExecuteAttack () {
		// _MoveDuration was just recomputed by ExecuteMove. AttackMove must therefore call
		// ExecuteMove first, or the attack lasts as long as the previous dash.
		_AttackLoop = AttackStep (_MoveDuration);
		HBUtils.AdvanceCoroutine (ref _AttackLoop);
		base.ExecuteAttack ();
	}

	public override void ExecuteTakeDamage (int amount) {
		// A hit taken mid-attack or after death starts no recovery, so the dash is not cut short
		// by damage.
		if (Player.State != States.Attack && Player.State != States.Dead) {
			_RecoveryLoop = RecoveryStep (_RecoveryInterval);
			HBUtils.AdvanceCoroutine (ref _RecoveryLoop);
		}
		base.ExecuteTakeDamage (amount);
	}

	public override void ExecuteDie () {
		base.ExecuteDie ();
		if (_EventDeath != null)
			_EventDeath (this, EventArgs.Empty);
	}
	#endregion

	#region Methods

	void Init () {
		AllPlayers.Add (this);
		// Applies the current speed so that move speed and intervals are non-zero before the first
		// action.
		SpeedChanged (_Speed);
		Player.State = States.Idle;
	}

	/// <summary>
	/// Stops every action routine and resets all animation flags. It does not change the state.
	/// </summary>
	public void Interrupt () {
		_RecoveryLoop = null;
		_CooldownLoop = null;
		_DashLoop = null;
		// A running attack is dropped with the clean-up it would do: striker at rest, bubble on.
		if (null != _AttackLoop) {
			if (null != _Striker) _Striker.Deactivate ();
			if (null != _Bubble) _Bubble.enabled = true;
		}
		_AttackLoop = null;
		AnimAttack (false);
		AnimRecovery (false);
		AnimDeath (false);
	}

    /// <summary>
	/// Sets destination and choose action according to press position.
	/// </summary>
    /// <remarks>
    /// Single-tap input for a PlayerView can behave in four different ways depending on the
    /// input and its current state.
    /// 1. If there is no tool selected, it performs a melee attack against the target location.
    /// It displays a standard TAP_INDICATOR at the input location.
    /// 2. If there is no tool selected, but the action lock is engaged, it fails silently. The
    /// chosen behavior for this application is to display an alternative LOCK_INDICATOR to give
    /// feedback to the player for the disabled control.
    /// 3. If the tool selected and the cast lock is not engaged, then the current inventory
    /// item's behavior is executed, using that target location as required. Once the item
    /// behavior is executed, the item is removed from the equipment cell, decrementing its
    /// available count and possibly emptying the cell. Any cell that has become empty is scrapped
    /// and removed from the inventory panel.
    /// 4. If the tool selected and the cast lock is engaged, we again need to provide feedback
    /// to the player. In this case, the LOCK_INDICATOR is displayed instead of playing the
    /// behavior for the currently selected item. The item is not executed and it is not
    /// automatically deselected.
	/// </remarks>
	/// <param name='world'>
	/// World.
	/// </param>
	public void Tap (Vector3 world) {
		// When the input manager overrides, the tapped point is replaced by its override point for
		// every branch below.
		if (InputManager.Singleton.Override) world = InputManager.Singleton.OverridePoint;
		if (null == InputManager.Singleton.SelectedItem) {
			if (!InputManager.Singleton.ActionLock) {
				AttackMove (world);
				// No tap or lock effect is spawned while time is paused. The attack itself is
				// still requested.
				if (Time.timeScale > 0.00f) VFXSpawner.Spawn (_TapFX, world);
			} else if (Time.timeScale > 0.00f) VFXSpawner.Spawn (_LockFX, world);
		} else if (!InputManager.Singleton.CastLock) {
			ItemStackViewBase stack = InputManager.Singleton.SelectedItem;
			CastableViewModel item = stack.ItemStack.TheItem as CastableViewModel;
			if (item != null) Cast (item.Effect, world);
			// The stack is deselected and used even when its item is not castable, so a
			// non-castable item is still consumed.
			stack.ItemStack.IsSelected = false;
			stack.ExecuteUse ();
			if (Time.timeScale > 0.00f) VFXSpawner.Spawn (_TapFX, world);
		} else if (Time.timeScale > 0.00f) VFXSpawner.Spawn (_LockFX, world);
	}

	public void AttackMove (Vector3 destination) {
		// While a cooldown routine exists, taps and auto-attacks are ignored. Interrupt clears it,
		// which re-enables attacks at once.
		if (null != _CooldownLoop) return;
		if (Player.State == States.Dead) return;
		ExecuteMove (destination);
		ExecuteAttack ();
		_CooldownLoop = CooldownStep (_CooldownInterval);
		if (_EventAttack != null)
			_EventAttack (this, EventArgs.Empty);
	}

	public void Cast (string effect, Vector3 destination) {
		// Cast targets are confined to the box from -4 to 4 in x and -2 to 2 in y, at the player's
		// depth.
		destination.x = Mathf.Clamp (destination.x, -4.0f, 4.0f);
		destination.y = Mathf.Clamp (destination.y, -2.0f, 2.0f);
		destination.z = _Self.position.z;

		string key = "Projectile/" + effect;
		Transform prefab = SingleResource<ResourceMap>.Singleton.Projectiles.ContainsKey (key)
			? SingleResource<ResourceMap>.Singleton.Projectiles[key].transform : null;
		
		// Check effects if not projectile was found.
		if (null == prefab) {
			// Projectiles take precedence. Effects are looked up only when no projectile matches
			// the name.
			key = "Effects/" + effect;
			prefab = SingleResource<ResourceMap>.Singleton.Effects.ContainsKey (key)
				? SingleResource<ResourceMap>.Singleton.Effects[key].transform : null;
        }
		
		// Spawn prefab if one was found.
		Transform cast = (null != prefab)
			? SpawnManager.SpawnMisc (prefab, destination) 
			: null;
		
		// If spawned object is a projectile issue destination.
		if (null != cast) {
			// The cast is placed on the Attack layer, including all children.
			HBUtils.SetLayerRecursive (cast.gameObject, LayerMask.NameToLayer ("Attack"));
			Projectile projectile = cast.GetComponent<Projectile> ();
			if (null != projectile) {
				// Projectiles are spawned at the target but launched from the player toward it.
				// Non-projectile effects stay at the target.
				cast.position = _Self.position;
				projectile.Redirect (destination);
			}
		}

		if (_EventRanged != null)
			_EventRanged (this, EventArgs.Empty);
	}

	public void SetTrail (bool active) {
		if (null == _Trail) return;
		_Trail.enabled = active;
	}

	protected void AcquireTarget () {
		EnemyView entity = EnemyView.GetNearest (_Self.position) as EnemyView;
		if (null != entity) {
			_Foe = entity.transform;
			// When the nearest enemy dies, OnTargetDied clears _Foe.
			entity.EventDeath += OnTargetDied;
		} else _Foe = null;
	}

	public void ReceiveHit (int damage, Affinity affinity, bool silent) {
		if (Player.IsInvulnerable) return;
		// Resistance is applied before recovery and health handling see the amount.
		// Invulnerability skips the sound and the hit event as well.
		int appDamage = Player.ApplyResistance (damage, affinity);
		ExecuteTakeDamage (appDamage);
		if (!silent) MasterAudio.PlaySound ("sfx_player-hit");
		if (_EventHit != null)
			_EventHit (this, EventArgs.Empty);
	}
	#endregion

	#region Animation methods
	protected void AnimMove () {
		if (null == _Anim) return;
		_Anim.SetBool ("LeftRight", _Velocity.x < 0);
		_Anim.SetBool ("FrontBack", _Velocity.y < 0);
	}

	protected void AnimAttack (bool active) {
		if (null == _Anim) return;
		_Anim.SetBool ("Attack", active);
	}

	protected void AnimRecovery (bool active) {
		if (null == _Anim) return;
		_Anim.SetBool ("Hit", active);
	}

	protected void AnimDeath (bool active) {
		if (null == _Anim) return;
		_Anim.SetBool ("Dead", active);
	}

	protected void CacheFX () {
		_TapFX = SingleResource<ResourceMap>.Singleton.VFX["VFX/click-on"];
		_LockFX = SingleResource<ResourceMap>.Singleton.VFX["VFX/click-off"];
	}
	#endregion

	#region Coroutine methods
	/// <summary>
	/// Move the game entity from current position to destination.
	/// </summary>
	/// <param name='destination'>
	/// Destination.
	/// </param>
	protected IEnumerator DashStep (Vector2 destination) {
		Vector2 moveStart = _Body.position;
		Vector2 travel = destination - _Body.position;
		// A zero-length move is given an arbitrary diagonal so that normalized yields a real
		// direction for the velocity, the animation flags and the striker.
		if (Mathf.Approximately (0.0f, travel.sqrMagnitude))
			travel = Vector2.one;
		_Velocity = travel.normalized * _MoveSpeed;
		// The dash lasts at least the attack cooldown. For example, with a speed factor of 1, a
		// move speed of 10 and a travel of 2, the duration is max(0.37, 0.2) = 0.37 s. With a
		// travel of 6, it is 0.6 s.
		_MoveDuration = Mathf.Max(0.37f / GameGlobals.SpeedFactor(Player.Speed), travel.magnitude / _MoveSpeed);
		AnimMove ();

		// ExecuteMove advances this routine once straight away, so everything above runs on the
		// tap frame and sets _MoveDuration before ExecuteAttack reads it.
		yield return null;

		float timer = _MoveDuration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			// Progress rises from 0 to 1 as the timer counts down, and is clamped once the timer
			// goes below zero.
			float progress = Mathf.InverseLerp (_MoveDuration, 0.0f, timer);
			_Body.MovePosition (Vector2.Lerp (moveStart, destination,
				HBUtils.Sensitivity (progress, MOVE_EASE, 1.0f)));
			yield return null;
		}
	}

	protected IEnumerator AttackStep (float duration) {
		Player.State = States.Attack;
		// Any auto-target is dropped when an attack starts.
		_Foe = null;

		// Activate striker.
		if (null != _Striker) {
			_Striker.Activate ();
			_Striker.Velocity = _Velocity;
		}

		// Protect player from being touched by foes.
		if (null != _Bubble) _Bubble.enabled = false;

		yield return null;

		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			// If something else changes the state (death, Idle or a new attack), the routine ends
			// without setting Seek. That avoids overwriting the new state.
			if (Player.State != States.Attack) {
				if (null != _Striker) _Striker.Deactivate ();
				if (null != _Bubble) _Bubble.enabled = true;
				yield break;
			}
			yield return null;
		}

		// Return striker to rest state.
		if (null != _Striker) _Striker.Deactivate ();

		// Let foes touch the player again.
		if (null != _Bubble) _Bubble.enabled = true;

		// Return to seek state, if attack animation finishes playing normally.
		// NOTE: The player can become uncontrollable if this were to change.
		Player.State = States.Seek;
	}

	protected IEnumerator RecoveryStep (float duration) {
		Player.State = States.Recovery;

		yield return null;

		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			// Recovery ends silently if the state was changed elsewhere. Only an uninterrupted
			// recovery returns to Seek.
			if (Player.State != States.Recovery) yield break;
			yield return null;
		}

		// Return to seek state, if recovery animation finishes playing normally.
		// NOTE: The player can become uncontrollable if this were to change.
		Player.State = States.Seek;
	}

	protected IEnumerator CooldownStep (float duration) {
		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			yield return null;
		}
	}

	protected IEnumerator AutoTargetStep (float interval) {
		float timer = interval;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			// Targeting is abandoned unless the player is seeking or recovering for the whole
			// interval.
			if (Player.State != States.Seek && Player.State != States.Recovery) yield break;
			yield return null;
		}

		AcquireTarget ();

		if (null != _Foe) {
			Vector2 coord = _Foe.position;
			Vector2 travel = coord - _Body.position;
			// The ray starts at the foe and points away from the player, checking only layer 0
			// within 20 units. The dash goes to the hit point.
			RaycastHit2D rch = Physics2D.Raycast (coord, travel, 20.0f, 1);
			AttackMove (rch.point);
		}
	}
	#endregion

	#region Global management
	public static void DestroyAll () {
		// Destroy is deferred, so iterating and then clearing the list is consistent within the
		// frame.
		foreach (PlayerView ally in AllPlayers) Destroy (ally.gameObject);
		AllPlayers.Clear ();
	}
	#endregion
}
