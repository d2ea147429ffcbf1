/*
 * Runs a boss enemy on top of EnemyView: it picks melee or ranged attacks by foe distance, runs a
 * timed special attack, shows a HUD and instantly kills props it touches. Update steps the
 * special, its cooldown and an optional auto-trigger timer by hand through
 * HBUtils.AdvanceCoroutine. The warning flash is stepped only from inside SpecialStep. A special
 * runs as warning flash, BeginSpecial, a wait of _SpecialDuration, EndSpecial, then a cooldown of
 * _SpecialInterval. Subclasses replace the Begin, End and AnimSpecial hooks.
 */
using UnityEngine;
using System.Collections;
using System;

public class BossView : EnemyView
{
	public Sprite Portrait;

	[SerializeField]
	protected Transform _SpecialAttack;
	[SerializeField]
	protected Collider2D[] _MeleeStrikers;
	[SerializeField]
	protected Detector _PropDetector;
	
	[SerializeField]
	protected float _SpecialInterval;
	[SerializeField]
	protected float _SpecialDuration;
	[SerializeField]
	protected float _SpecialWarningDuration;
	[SerializeField]
	protected bool _SpecialAuto;

	protected EnemyHUD _HUD;
	protected SpriteRenderer[] _Sprites;
	protected Rect _PhysBounds;
	protected IEnumerator _AutoSpecialLoop;
	protected IEnumerator _SpecialLoop;
	protected IEnumerator _SpecialCooldownLoop;
	protected IEnumerator _SpecialWarningLoop;

	/// <summary>
	/// Raised by _PropDetector. A sender carrying ObjectEnemyView restarts the melee swing,
	/// replacing any swing in progress, and schedules Kill halfway through it, e.g. 0.4 s into a
	/// 0.8 s swing.
	/// </summary>
	protected virtual void OnPropTouched(object sender, EventArgs e)
	{
		Component comp = sender as Component;
		if (null != comp) {
			ObjectEnemyView obj = comp.GetComponent<ObjectEnemyView>();
			if (null != obj) {
				_MeleeLoop = MeleeStep(_AttackDuration);
				StartCoroutine(Kill(obj, _AttackDuration * 0.5f));
			}
		}
	}
	
	public override void LevelChanged(int value)
	{
		Enemy.MaxHeal();	
	}

	public override void Awake()
	{
		base.Awake();
		_Sprites = GetComponentsInChildren<SpriteRenderer>(true);
		
		if (null != _PropDetector)
			_PropDetector.EventEnter += OnPropTouched;
	}
	
	protected override void Update()
	{
		base.Update();
		HBUtils.AdvanceCoroutine(ref _SpecialLoop);
		HBUtils.AdvanceCoroutine(ref _SpecialCooldownLoop);
		
		if (_SpecialAuto && null == _AutoSpecialLoop) {
			// The wait covers warning, special and a _SpecialInterval cooldown plus 0.1 s, e.g. 1
			// + 2 + 5 + 0.1 = 8.1 s, so each trigger comes after the previous cycle's cooldown has
			// had that span to run.
			_AutoSpecialLoop = AutoSpecialStep(_SpecialInterval + _SpecialDuration + _SpecialWarningDuration + 0.1f);
		}
		
		HBUtils.AdvanceCoroutine(ref _AutoSpecialLoop);
	}
	
	public override void OnSpawned() {
		base.OnSpawned();
		_HUD = NGUITools.AddChild(PlayerHUD.Singleton.gameObject, Resources.Load<GameObject>("NGUI/BossHUD")).GetComponent<EnemyHUD>();
		_HUD.transform.position = new Vector3(0.0f, 0.75f, 0.0f);
		_HUD.Enemy = Enemy;
	}
	
	public override void OnDespawned() {
		_SpecialLoop = null;
		_SpecialWarningLoop = null;
		_SpecialCooldownLoop = null;
		_AutoSpecialLoop = null;
		Destroy(_HUD.gameObject);
		base.OnDespawned();
	}

	public override void ExecuteAttack()
	{
		// No new attack starts while a cooldown or a special is running.
		if (null == _Self || null == _Foe || null != _CooldownLoop || null != _SpecialLoop)
			return;

		// A foe in melee range gets a melee swing; a foe beyond it gets the ranged attack.
		if (null == _MeleeLoop) {
			Vector3 toFoe = _Foe.position + _FoeCenter - (_Self.position + _SelfCenter);
			// Squared lengths avoid a square root: with _HitRange 1.5 the foe is in melee range
			// when the squared distance is under 2.25.
			if (toFoe.sqrMagnitude < _HitRange * _HitRange) {
				_MeleeLoop = MeleeStep(_AttackDuration);
				if (null != _SpriteNode)
					_LungeLoop = LungeStep(_AttackDuration, toFoe.normalized * SingleResource<GameGlobals>.Singleton.EnemyLungeDistance);
			}
			else if (null != _RangedAttack && null == _RangedLoop) {
				_RangedLoop = RangedStep(_AttackDuration);
			}
		}
		
		base.ExecuteAttack();
	}
	
	protected override void Init()
	{
		base.Init();
		// Shrinks a 9.8 by 5.8 area centred on the origin by _Radius and shifts it by _SelfCenter,
		// e.g. radius 0.5 with zero offset gives x and y in -4.4..4.4 and -2.4..2.4. x and y are
		// set before xMax and yMax because Rect's x and y setters keep the width and height.
		_PhysBounds = new Rect() {
			x = -4.9f + _Radius - _SelfCenter.x,
			y = -2.9f + _Radius - _SelfCenter.y,
			xMax = 4.9f - _Radius - _SelfCenter.x,
			yMax = 2.9f - _Radius - _SelfCenter.y
		};
		
		foreach (Collider2D strike in _MeleeStrikers) {
			AreaDamage atk = strike.GetComponent<AreaDamage>();
			if (null != atk) {
				atk.InstantDamage = Enemy.Strength;
				atk.Melee = true;
			}
		}
	}
	
	public override void Knockback(Vector2 direction)
	{
		if (!_Body.isKinematic)
			base.Knockback(direction);
	}
	
	public override void Knockside(Vector2 origin, Vector2 direction)
	{
		if (!_Body.isKinematic)
			base.Knockside(origin, direction);
	}
	
	/// <summary>
	/// Counts down by frame time, then deals damage equal to the prey's current Health. The null
	/// check skips prey destroyed meanwhile.
	/// </summary>
	protected IEnumerator Kill(EntityViewBase prey, float delay)
	{
		float timer = delay;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			yield return null;
		}
		
		if (null != prey)
			prey.ExecuteTakeDamage(prey.Entity.Health);
	}
	
	protected void TriggerSpecial()
	{
		// Calls during a running special or its cooldown do nothing, so triggers cannot stack.
		if (null == _SpecialCooldownLoop && null == _SpecialLoop) {
			_SpecialLoop = SpecialStep(_SpecialDuration);
		}
	}
	
	public virtual void BeginSpecial()
	{
		if (null == _SpecialAttack) return;

		Enemy.State = States.Attack;

		// special rulz over all
		_Body.velocity = Vector2.zero;

		Transform strike = SpawnManager.SpawnMisc(_SpecialAttack, _Self.position + _SelfCenter);
		HBUtils.SetLayerRecursive(strike.gameObject, LayerMask.NameToLayer("Hazard"));
		AnimSpecial(true);
	}
	
	public virtual void EndSpecial()
	{
		Enemy.State = States.Seek;
		AnimSpecial(false);
	}

	protected virtual void AnimSpecial(bool active) { }

	/// <summary>
	/// If the state leaves Attack before duration ends, e.g. because a special began, the strikers
	/// are switched off and the step ends without a cooldown or a return to Seek.
	/// </summary>
	protected override IEnumerator MeleeStep(float duration)
	{
		Enemy.State = States.Attack;
		
		foreach (Collider2D col in _MeleeStrikers) {
			col.enabled = true;
		}
		
		float timer = duration;
		while (timer > 0.0f) {
			if (Enemy.State != States.Attack) {
				foreach (Collider2D col in _MeleeStrikers) {
					col.enabled = false;
				}
				yield break;
			}
			timer -= Time.deltaTime;
			yield return null;
		}
		
		foreach (Collider2D col in _MeleeStrikers) {
			col.enabled = false;
		}

		_CooldownLoop = CooldownStep(_AttackInterval);
		Enemy.State = States.Seek;
	}
	
	protected virtual IEnumerator AutoSpecialStep(float duration)
	{
		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			yield return null;
		}
		
		TriggerSpecial();
	}
	
	protected virtual IEnumerator SpecialStep(float duration)
	{
		_SpecialWarningLoop = SpecialWarningStep(_SpecialWarningDuration);
		// Steps the warning flash each frame until its field is cleared, so the special only
		// begins after the full warning.
		while (null != _SpecialWarningLoop) {
			yield return HBUtils.AdvanceCoroutine(ref _SpecialWarningLoop);
		}
		
		BeginSpecial();
		
		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			yield return null;
		}
		
		EndSpecial();
		_SpecialCooldownLoop = CooldownStep(_SpecialInterval);
	}
	
	protected virtual IEnumerator SpecialWarningStep(float duration)
	{
		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			float progress = Mathf.InverseLerp(duration, 0.0f, timer);
			// Green and blue follow one cosine cycle over the warning and peak at 0.5 halfway
			// through, so the sprites pulse toward red before being reset to white.
			float flash = 1.0f - (Mathf.Cos(progress * 2.0f * Mathf.PI) * 0.5f + 1.0f);

			foreach (SpriteRenderer sr in _Sprites) {
				sr.color = new Color(1.0f, flash, flash);
			}
			yield return null;
		}
		
		foreach (SpriteRenderer sr in _Sprites) {
			sr.color = Color.white;
		}
	}
}
