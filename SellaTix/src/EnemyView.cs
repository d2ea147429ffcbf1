/*
 * Drives one enemy: it chases the first player, attacks in melee or by casting a ranged effect,
 * reacts to hits with knockback and a recovery pause, and despawns on death. FixedUpdate moves the
 * body only while the state is Seek. Update steps several hand-run coroutines kept in fields, and
 * whether these fields are null decides which new actions may start. AutoTargetStep waits while
 * the enemy seeks or recovers, then calls ExecuteAttack. Each attack step sets Attack, strikes at
 * its halfway point, starts a cooldown and returns to Seek. Init, called from Bind, measures both
 * colliders to find the ranges used by movement and attacks.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyView : EnemyViewBase, IMortal, IAttacker, IDefender {
	/// <summary>
	/// False until the first spawn, so only later spawns from the pool build a fresh model.
	/// </summary>
	protected bool								_SpawnedOnce;
	
	protected Transform							_Self;
	protected Transform							_Foe;
	protected PlayerView						_TargetPlayer;
	
	protected Rigidbody2D						_Body;
	protected Collider2D						_Collider;
	protected Animator							_Anim;

	protected Vector3							_FoeCenter = Vector3.zero;
	protected Vector3							_SelfCenter = Vector3.zero;

	/// <summary>
	/// Set in Init: _Radius is this collider's larger half-extent, and _HitRange adds the lunge
	/// distance and the foe's larger half-extent.
	/// </summary>
	protected float								_Radius = 1.0f;
	protected float								_HitRange = 1.0f;
	protected float								_MoveSpeed;

	protected float								_RecoveryInterval;
	protected IEnumerator						_LungeLoop;
	protected IEnumerator						_MeleeLoop;
	protected IEnumerator						_RangedLoop;
	protected IEnumerator						_RecoveryLoop;
	protected IEnumerator						_CooldownLoop;
	
	protected IEnumerator						_AutoTargetLoop;

	[SerializeField]
	protected float								_AttackInterval = 1.0f;

	[SerializeField]
	protected float								_AttackDuration = 0.5f;

	[SerializeField]
	protected AnimationCurve					_AttackProfile = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

	[SerializeField]
	protected Affinity							_AttackType;

	[SerializeField]
	protected float									_FireResistance;
	[SerializeField]
	protected float									_IceResistance;

	[SerializeField]
	protected Transform							_RangedAttack;

	[SerializeField]
	protected Transform							_SpriteNode;

	public TalismanView							_TalismanDrop;

	public event EventHandler					EventBirth
	{
		add
		{
			// Removing before adding means subscribing the same handler twice still leaves one
			// subscription; the other events use the same pattern.
			this._EventBirth -= value;
			this._EventBirth += value;
		}
		remove
		{
			this._EventBirth -= value;
		}
	}
	protected event EventHandler				_EventBirth;

	public event EventHandler					EventDeath
	{
		add
		{
			this._EventDeath -= value;
			this._EventDeath += value;
		}
		remove
		{
			this._EventDeath -= value;
		}
	}
	protected event EventHandler				_EventDeath;

	public event EventHandler					EventAttack
	{
		add
		{
			this._EventAttack -= value;
			this._EventAttack += value;
		}
		remove
		{
			this._EventAttack -= value;
		}
	}
	protected event EventHandler				_EventAttack;

	public event EventHandler					EventHit
	{
		add
		{
			this._EventHit -= value;
			this._EventHit += value;
		}
		remove
		{
			this._EventHit -= value;
		}
	}
	protected event EventHandler				_EventHit;


	public override void Bind()
	{
		base.Bind();

		Init();
	}
	
	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);

		EnemyViewModel		entity = viewModel as EnemyViewModel;

		entity.XForm = transform;

		entity.InitTypes();
		entity.ResetResistances();

		entity.Resistances[Affinity.Fire] = this._FireResistance;
		entity.Resistances[Affinity.Ice] = this._IceResistance;
	}

	public override void StateChanged(States value)
	{
		switch(value)
		{
		case States.Dead:
			AnimDeath(true);
			break;
		case States.Attack:
			AnimAttack(true);
			if(null != this._EventAttack) {
				this._EventAttack.Invoke(this, EventArgs.Empty);
			}
			break;
		// Any other state clears velocity and the death tint.
		default:
			Interrupt();
			break;
		}
	}

	public override void CurrentHealthChanged(int value)
	{
		// The Dead check keeps a further hit from running the death sequence again once the state
		// is Dead.
		if(value < 1 && Enemy.State != States.Dead) {
			ExecuteDie();
		}

		base.CurrentHealthChanged(value);
	}

	public override void SpeedChanged(int value)
	{
		this._MoveSpeed = value * 0.1f;
		// e.g. speed 20 gives 2 units/s and a 0.5 s recovery; speed 0 makes the float division
		// give an infinite interval.
		this._RecoveryInterval = 10.0f / value;

		base.SpeedChanged(value);
	}

	public override void LevelChanged(int value)
	{
		// Level 1 adds no bonus; e.g. at level 3 with base health 100 and a bonus of 0.5, the
		// health mod is 100 × 0.5 × 2 = 100.
		int				currentLevel = value - 1;

		Enemy.SetMods((int)(this._Health * GameGlobals.Singleton.EnemyHealthBonus * currentLevel)
			, (int)(this._Armor * GameGlobals.Singleton.EnemyArmorBonus * currentLevel)
			, (int)(this._Strength * GameGlobals.Singleton.EnemyStrengthBonus * currentLevel)
			, 0);

		// Fills health up to the new maximum.
		Enemy.MaxHeal();

		base.LevelChanged(value);
	}
	
	public override void Awake() {
		base.Awake ();

		this._Self = transform;
		this._Body = GetComponent<Rigidbody2D>();
		this._Collider = GetComponent<Collider2D>();
		this._Anim = GetComponentInChildren<Animator>();

		// Without an explicit sprite node, the first child is used, so the lunge can move it.
		if(null == this._SpriteNode && this._Self.childCount > 0) {
			this._SpriteNode = this._Self.GetChild(0);
		}
	}

	protected virtual void FixedUpdate() {
		DoMove();
	}
	
	protected virtual void Update() {
		HBUtils.AdvanceCoroutine(ref this._RecoveryLoop);
		HBUtils.AdvanceCoroutine(ref this._CooldownLoop);
		HBUtils.AdvanceCoroutine(ref this._MeleeLoop);
		HBUtils.AdvanceCoroutine(ref this._RangedLoop);
		HBUtils.AdvanceCoroutine(ref this._LungeLoop);
		
		// The auto-target wait is only created when the enemy is neither Idle nor Dead, and at
		// half the attack interval, e.g. 0.5 s for an interval of 1.
		if(null == this._AutoTargetLoop && States.Idle != Enemy.State && States.Dead != Enemy.State) {
			this._AutoTargetLoop = AutoTargetStep(this._AttackInterval * 0.5f);
		}

		HBUtils.AdvanceCoroutine(ref this._AutoTargetLoop);
	}
	
	public virtual void OnSpawned() {
		if(this._SpawnedOnce) {
			// A reused enemy gets a new model so stats and state from its last life don't carry
			// over.
			ViewModelObject = CreateModel();

		} else {
			this._SpawnedOnce = true;
		}

		enabled = true;
		this._Collider.enabled = true;

		if(null != this._EventBirth) {
			this._EventBirth.Invoke(this, EventArgs.Empty);
		}
	}

	public virtual void OnDespawned() {
		// Idle stops Update from starting a new auto-target wait, and disabling the component
		// stops Update and FixedUpdate.
		Enemy.State = States.Idle;
		enabled = false;
	}

	public override void ExecuteAttack()
	{
		// A running cooldown blocks every attack.
		if(null != this._CooldownLoop) {
			return;
		}

		// ranged attack
		if(null != this._RangedAttack && null == this._RangedLoop)
		{
			this._RangedLoop = RangedStep(this._AttackDuration);

		// melee attack
		} else if(null == this._MeleeLoop) {

			Vector3				toTarget = this._Foe.position + this._FoeCenter - (this._Self.position + this._SelfCenter);

			// check range
			if(toTarget.sqrMagnitude < this._HitRange * this._HitRange) {
				this._MeleeLoop = MeleeStep(this._AttackDuration);
			
				// check for lunge
				if(null != this._SpriteNode) {
					this._LungeLoop = LungeStep(this._AttackDuration, toTarget.normalized * GameGlobals.Singleton.EnemyLungeDistance);
				}
			}
		}
			
		base.ExecuteAttack();
	}
	
	public override void ExecuteDie() {
		
		if(null != this._EventDeath) {
			this._EventDeath.Invoke(this, EventArgs.Empty);
		}

		// Despawning is delayed by the corpse duration so the tinted body stays visible.
		SpawnManager.DespawnEnemy(this, GameGlobals.Singleton.EnemyCorpseDuration);

		base.ExecuteDie ();
	}

	protected virtual void Init() {

		Bounds				bounds = this._Collider.bounds;

		this._Radius = Mathf.Max(bounds.extents.x, bounds.extents.y);
		// Offset from the body's position to the collider's centre, added wherever the code aims
		// at or from this enemy's middle.
		this._SelfCenter = bounds.center - (Vector3)this._Body.position;

		// e.g. radius 0.5, lunge 0.3 and foe radius 0.4 give a range of 1.2, while DoMove stops at
		// 1.2 - 0.3 = 0.9, inside the range.
		this._HitRange = this._Radius + GameGlobals.Singleton.EnemyLungeDistance;

		// Only the first player in the list is chased and attacked.
		this._TargetPlayer = PlayerView.AllPlayers.FirstOrDefault();

		if(null != this._TargetPlayer) {
			this._Foe = this._TargetPlayer.transform;

			Collider2D			foeCollider = this._TargetPlayer.GetComponent<Collider2D>();

			if(null != foeCollider) {
				Bounds				foeBounds = foeCollider.bounds;

				this._FoeCenter = foeBounds.center - (Vector3)this._Foe.GetComponent<Rigidbody2D>().position;

				this._HitRange += Mathf.Max(foeBounds.extents.x, foeBounds.extents.y);
			}
		}

		// fix Z -- can't trust prefabs
		Transform[]			xForms = GetComponentsInChildren<Transform>(true);

		foreach(Transform xForm in xForms) {
			// Includes inactive children, so every node is reset.
			xForm.localRotation = Quaternion.identity;
		}

		// Sets move speed and recovery interval from the current speed before the chase begins.
		SpeedChanged(this._Speed);

		Enemy.State = States.Seek;
	}

	public void Interrupt() {
		
		if(null != this._Body) {
			this._Body.velocity = Vector2.zero;
		}

		AnimDeath(false);
		AnimAttack(false);
	}

	public void Cast(Transform effect, Vector3 destination) {
		destination.z = this._Self.position.z;

		// The spawned effect is put on the Hazard layer.
		Transform		xForm = SpawnManager.SpawnMisc(effect, destination);

		HBUtils.SetLayerRecursive(xForm.gameObject, LayerMask.NameToLayer("Hazard"));

		Projectile	projectile = xForm.GetComponent<Projectile>();
		
		if(null != projectile) {
			// A projectile starts at the enemy's centre and is redirected toward the destination;
			// an area effect instead deals this enemy's attack power with its attack type.
			xForm.position = this._Self.position + this._SelfCenter;
			projectile.Redirect(destination);
		}
		
		AreaDamage	area = xForm.GetComponent<AreaDamage>();
		
		if(null != area) {
			area.DamageType = this._AttackType;
			area.InstantDamage = Enemy.AttackPower;
		}
	}

	public virtual void Knockback(Vector2 direction) {
		
		if(null == this._Body) {
			return;
		}

		// trigger recovery step
		if(Enemy.CurrentHealth > 0) {
			this._RecoveryLoop = RecoveryStep(this._RecoveryInterval);
			// Stepped once at once so the recovery takes hold this frame.
			HBUtils.AdvanceCoroutine(ref this._RecoveryLoop);
		}
		
		// An impulse of mass × drag changes velocity by drag units/s whatever the mass; e.g. mass
		// 2 and drag 5 give an impulse of 10 and a speed change of 5.
		this._Body.AddForce(direction.normalized * this._Body.mass * this._Body.drag, ForceMode2D.Impulse);
	}

	public virtual void Knockside(Vector2 origin, Vector2 direction) {
		
		if(null == this._Body) {
			return;
		}

		Vector2		dir = direction.normalized;
		Vector2		orgToThis = this._Body.position - origin;
		// Swapping the components and then negating one gives a perpendicular to dir: (a, b)
		// becomes (b, -a) or (-b, a), chosen by the sign HBUtils.Angle2D returns for dir against
		// the origin-to-enemy vector.
		Vector2		perpendicular = new Vector2(dir.y, dir.x);

		// get correct side
		if(HBUtils.Angle2D(dir, orgToThis) < 0.0f)
		{
			perpendicular.y *= -1.0f;

		} else {
			perpendicular.x *= -1.0f;
		}
		
		Knockback(perpendicular);
	}

	public virtual void ReceiveHit(int damage, Affinity affinity, bool silent) {
		
		// An invulnerable enemy ignores the whole hit, including the hit event.
		if(Enemy.IsInvulnerable) {
			return;
		}
		
		int			realDamage = Enemy.ApplyResistance(damage, affinity);
		
		ExecuteTakeDamage(realDamage);
		
		// silent skips only the sound and visual effect; damage and the hit event still happen.
		if(!silent) {
			PlayHitFX();
		}

		if(null != this._EventHit) {
			this._EventHit.Invoke(this, EventArgs.Empty);
		}
	}

	protected virtual void AnimAttack(bool active) {
		if(null == this._Anim) {
			return;
		}

		// Only true fires the trigger; false does nothing here.
		if(active) {
			this._Anim.SetTrigger("Attack");
		}
	}

	protected void AnimDeath(bool active) {

		SpriteRenderer[]			sprites = GetComponentsInChildren<SpriteRenderer>(true);
		
		foreach(SpriteRenderer sprite in sprites) {
			if(active) {
				// Dead enemies turn half-transparent and reddish; resetting to white overwrites
				// any other tint on these sprites.
				sprite.color = new Color(1.0f, 0.5f, 0.5f, 0.5f);

			} else {
				sprite.color = Color.white;
			}
		}
	}
	
	public void PlayHitFX() {
		
		MasterAudio.PlaySound("sfx_enemy-hit");
		
		VFXSpawner.Spawn(SingleResource<ResourceMap>.Singleton.VFXHit.RandomElement(), this._Self.position + this._SelfCenter);
	}

	protected virtual void DoMove() {

		if(States.Seek != Enemy.State || null == this._Foe || null == this._Body) {
			return;
		}

		Vector2				toTarget = (this._Foe.position + this._FoeCenter) - ((Vector3)this._Body.position + this._SelfCenter);
		float				distance = toTarget.magnitude;

		// move towards target
		if(distance > this._HitRange - GameGlobals.Singleton.EnemyLungeDistance) {
			this._Body.velocity = toTarget.normalized * this._MoveSpeed;

		// stop when close
		} else {
			this._Body.velocity = Vector2.zero;
		}
	}

	protected virtual IEnumerator LungeStep(float duration, Vector3 lunge) {
		
		Vector3			startPos = this._SpriteNode.localPosition;
		Vector3			endPos = startPos + lunge;

		float			timer = duration;

		while(timer > 0.0f) {
			
			if(Enemy.State != States.Attack) {
				break;
			}

			timer -= Time.deltaTime;

			float		progress = Mathf.InverseLerp(duration, 0.0f, timer);

			// The profile curve shapes the move; with the default linear curve the node moves
			// evenly to the full lunge offset.
			this._SpriteNode.localPosition = Vector3.Lerp(startPos, endPos, this._AttackProfile.Evaluate(progress));

			yield return null;
		}

		// The node ends at local zero rather than startPos, even when the lunge is cut short.
		this._SpriteNode.localPosition = Vector3.zero;
	}

	protected virtual IEnumerator MeleeStep(float duration) {
		
		Enemy.State = States.Attack;
		this._Body.velocity = Vector2.zero;

		bool			hit = false;

		float			timer = duration;

		while(timer > 0.0f) {
			
			// Leaving Attack early, e.g. into Recovery after knockback, exits without starting a
			// cooldown or returning to Seek.
			if(Enemy.State != States.Attack) {
				yield break;
			}

			timer -= Time.deltaTime;

			float		progress = Mathf.InverseLerp(duration, 0.0f, timer);

			// The hit lands once, when progress passes 0.5; with a 0.5 s duration that is after
			// about 0.25 s.
			if(!hit && null != this._TargetPlayer && progress > 0.5f) {
				hit = true;

				this._TargetPlayer.ReceiveHit(Enemy.AttackPower, this._AttackType, false);
			}

			yield return null;
		}

		this._CooldownLoop = CooldownStep(this._AttackInterval);
		Enemy.State = States.Seek;
	}
	
	protected virtual IEnumerator RangedStep(float duration) {
		
		Enemy.State = States.Attack;
		this._Body.velocity = Vector2.zero;

		bool			hit = false;

		float			timer = duration;

		while(timer > 0.0f) {

			if(Enemy.State != States.Attack) {
				yield break;
			}

			timer -= Time.deltaTime;

			float		progress = Mathf.InverseLerp(duration, 0.0f, timer);

			if(!hit && null != this._TargetPlayer && progress > 0.5f) {
				hit = true;
				
				// Aimed at where the foe's centre is at the halfway point.
				Cast(this._RangedAttack, this._Foe.position + this._FoeCenter);
			}
			
			yield return null;
		}

		this._CooldownLoop = CooldownStep(this._AttackInterval);
		Enemy.State = States.Seek;
	}

	protected virtual IEnumerator RecoveryStep(float duration) {
		
		if(States.Dead == Enemy.State || States.Idle == Enemy.State) {
			yield break;
		}
		
		Enemy.State = States.Recovery;

		// One frame passes before the countdown starts.
		yield return null;
		
		float		timer = duration;
		
		while(timer > 0.0f) {
			
			timer -= Time.deltaTime;
			
			// Another state set during the pause ends it without returning to Seek.
			if(Enemy.State != States.Recovery) {
				yield break;
			}

			yield return null;
		}
		
		Enemy.State = States.Seek;
	}

	protected virtual IEnumerator CooldownStep(float duration) {
		
		// Only waits; while this coroutine is held in _CooldownLoop, ExecuteAttack does nothing.
		float		timer = duration;
		
		while(timer > 0.0f) {
			timer -= Time.deltaTime;

			yield return null;
		}
	}

	protected virtual IEnumerator AutoTargetStep(float interval) {
		
		float			timer = interval;
		
		while(timer > 0.0f) {
			
			// Any state other than Seek or Recovery abandons the wait without attacking.
			if(States.Seek != Enemy.State && States.Recovery != Enemy.State) {
				yield break;
			}
			
			timer -= Time.deltaTime;
			
			yield return null;
		}
		
		ExecuteAttack();
	}

	public static EnemyViewBase GetNearest(Vector3 position) {
		
		EnemyViewBase			targetEnemy = null;
		float?					distance = null;

		// find closest
		foreach(EnemyViewBase enemy  in SpawnManager.AllEnemies) {
			
			if(enemy.Enemy.State == States.Dead) {
				continue;
			}

			// Squared distances give the same order as true distances at lower cost.
			float					enemyDist = (enemy.transform.position - position).sqrMagnitude;

			// is first
			if(!distance.HasValue) {
				distance = enemyDist;
				targetEnemy = enemy;

			// is closer
			} else if(distance.HasValue && enemyDist < distance.Value) {
				distance = enemyDist;
				targetEnemy = enemy;
			}
		}
		
		return targetEnemy;
	}
}
