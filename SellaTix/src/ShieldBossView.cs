/*
 * Runs a shielded boss that patrols side to side, drifts up to the top of its bounds, and stays
 * invulnerable until its special, a dash straight down, ends. FixedUpdate steps the dash, the
 * vulnerable window and a direction timer. The direction timer flips the patrol direction when it
 * runs out, and triggers the special whenever the foe is below the boss and within _Radius of it
 * horizontally. After EndSpecial the shield drops for _ShieldInterval seconds.
 */
using UnityEngine;
using System.Collections;

public class ShieldBossView : BossView
{
	protected const float DASH_EASE = -4.0f;
	
	[SerializeField]
	protected Collider2D _DashStriker;
	
	[SerializeField]
	protected float _ShieldInterval = 2.0f;
	[SerializeField]
	protected float _DashSpeed = 4.0f;
	[SerializeField]
	protected Vector2 _AutoDirection = Vector2.zero;

	protected bool _MoveRight = false;
	protected IEnumerator _DashLoop;
	protected IEnumerator _VulnerableLoop;
	protected IEnumerator _DirectionLoop;


	public override void StateChanged(States value)
	{
		switch (value) {
		case States.Seek: AnimShield(true); break;	
		default: AnimShield(false); break;
		}
		
		base.StateChanged(value);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		HBUtils.AdvanceCoroutine(ref _DashLoop);
		HBUtils.AdvanceCoroutine(ref _VulnerableLoop);
		HBUtils.AdvanceCoroutine(ref _DirectionLoop);

		// create an automatic random direction change loop.
		if (null == _DirectionLoop && _AutoDirection.x > 0.0f && _AutoDirection.y > 0.0f) {
			_DirectionLoop = DirectionStep(UnityEngine.Random.Range(_AutoDirection.x, _AutoDirection.y));
		}
	}

	public override void OnSpawned() {
		base.OnSpawned();
		Enemy.IsInvulnerable = true;
		_MoveRight = UnityEngine.Random.value < 0.5f;
	}
	
	public override void OnDespawned() {
		_VulnerableLoop = null;
		_DashLoop = null;
		_DirectionLoop = null;
		base.OnDespawned();
	}

	public override void BeginSpecial()
	{
		// The base version is not called, so no special prefab is spawned and the velocity is not
		// zeroed. The dash goes straight down to the lower bound at the current x.
		Vector2 destination = new Vector2(_Body.position.x, _PhysBounds.yMin);
		Enemy.State = States.Attack;
		_DashLoop = DashStep(destination);
	}
	
	public override void EndSpecial()
	{
		base.EndSpecial();
		Enemy.State = States.Seek;
		_VulnerableLoop = VulnerableStep(_ShieldInterval);
	}

	protected override void AnimAttack(bool active)
	{
		_Anim.SetBool("Attack", active);
	}
	
	protected override void AnimSpecial(bool active)
	{
		_Anim.SetBool("Roll", active);
	}
	
	protected virtual void AnimShield(bool active)
	{
		_Anim.SetBool("Shielded", active);
	}
	
	/// <summary>
	/// Moves only while seeking. It bounces between xMin and xMax, and climbs at _MoveSpeed until y
	/// reaches yMax, then holds that height.
	/// </summary>
	protected override void DoMove()
	{
		if (Enemy.State != States.Seek)
			return;
		
		if (_Body.position.x > _PhysBounds.xMax)
			_MoveRight = false;
			
		if (_Body.position.x < _PhysBounds.xMin)
			_MoveRight = true;
			
		_Body.velocity = new Vector2(_MoveRight ? _MoveSpeed : -_MoveSpeed, _Body.position.y < _PhysBounds.yMax ? _MoveSpeed : 0.0f);
	}

	protected IEnumerator DashStep(Vector2 destination)
	{
		AnimSpecial(true);

		Vector2 moveStart = _Body.position;
		Vector2 travel = destination - _Body.position;
		if (Mathf.Approximately(0f, travel.sqrMagnitude))
			travel = Vector2.up; // at least have a defined direction since this matters to other logic

		_DashStriker.enabled = true;
		// Duration is distance over speed, e.g. 4 units at 4 per second takes 1 s. A zero-length
		// dash still lasts 1 / _DashSpeed.
		float duration = travel.magnitude / _DashSpeed;
		float timer = duration;

		while (timer > 0.0f) {
			// This runs from FixedUpdate, where Time.deltaTime returns the fixed step.
			timer -= Time.deltaTime;
			float progress = Mathf.InverseLerp(duration, 0.0f, timer);
			_Body.MovePosition(Vector2.Lerp(moveStart, destination, HBUtils.Sensitivity(progress, DASH_EASE, 1.0f)));
			yield return null;
		}
		
		_DashStriker.enabled = false;
		AnimSpecial(false);
	}
	
	/// <summary>
	/// Opens the only window in which the boss can be damaged, then restores the shield and
	/// invulnerability.
	/// </summary>
	protected IEnumerator VulnerableStep(float duration)
	{
		AnimShield(false);
		Enemy.IsInvulnerable = false;
		float timer = duration;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			yield return null;
		}

		AnimShield(true);
		Enemy.IsInvulnerable = true;
	}
	
	protected IEnumerator DirectionStep(float duration)
	{
		float timer = duration;
		while (timer > 0.0f) {
			if (Enemy.State == States.None || Enemy.State == States.Dead)
				yield break;
				
			timer -= Time.deltaTime;
			// This check runs every frame, but TriggerSpecial's guards stop repeat triggers while
			// a special or its cooldown runs.
			if (_Foe.position.x > _Self.position.x - _Radius && _Foe.position.x < _Self.position.x + _Radius && _Foe.position.y < _Self.position.y) {
				TriggerSpecial();
			}
			yield return null;
		}
		
		_MoveRight = !_MoveRight;
	}
}
