/*
 * Acts as a player weapon hitbox. On each trigger contact with an enemy it applies the weapon's
 * elemental damage and the player's physical attack, knocks the target sideways, then raises
 * EventAttack. Activate and Deactivate switch the collider that produces those contacts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Striker : ViewComponent, IAttacker
{
	protected event EventHandler _EventAttack;
	/// <summary>
	/// Removing before adding keeps a handler subscribed at most once, however often it is added.
	/// </summary>
	public event EventHandler EventAttack { add { _EventAttack -= value; _EventAttack += value; } remove { _EventAttack -= value; } }

	public Dictionary<Affinity, int> DamageTypes;
	public Vector2 Velocity = Vector2.zero;
	
	protected Transform _Self;
	protected Collider2D _Collider;
	protected float _Radius = 1.0f;
	protected Vector3 _SelfCenter = Vector3.zero;
	
	public virtual PlayerViewModel Player { get { return (PlayerViewModel)View.ViewModelObject; } }

	public virtual void ExecuteLoadData() { View.ExecuteCommand(Player.LoadData); }
	public virtual void ExecuteSaveData() { View.ExecuteCommand(Player.SaveData); }

	public override void Bind(ViewBase view)
	{
		base.Bind(view);
	}

	public override void Awake()
	{
		base.Awake();
		
		_Self = transform;
		_Collider = GetComponent<Collider2D>();
		
		_Radius = _Collider.bounds.extents.x;	
		_SelfCenter = _Collider.offset;
	}

	public void Activate() { _Collider.enabled = true; }
	public void Deactivate() { _Collider.enabled = false; }

	void OnTriggerEnter2D(Collider2D other)
	{
		EnemyViewBase targetBase = other.GetComponent<EnemyViewBase>();
		if (null == targetBase) return;
		
		// Only EnemyView targets get weapon affinities, damage modifiers and knockback. Any other
		// EnemyViewBase takes the raw AttackPower.
		EnemyView target = targetBase as EnemyView;
		if (null != target) {
			if (null != Player.Weapon) {
				foreach (var source in Player.Weapon.DamageTypes) {
					// Each non-physical damage type with a positive value lands as its own hit,
					// after the player's damage modifiers.
					if (source.Key != Affinity.Physical && source.Value > 0)
						target.ReceiveHit(Player.ApplyDamageMods(source.Value, source.Key), source.Key, true);
				}
			}
			target.ReceiveHit(Player.ApplyDamageMods(Player.AttackPower, Affinity.Physical), Affinity.Physical, false);
			if (!target.Enemy.IsInvulnerable)
				target.Knockside(transform.position, Velocity);
		}
		else
			targetBase.ExecuteTakeDamage(Player.AttackPower);

		if (null != _EventAttack)
			_EventAttack(this, EventArgs.Empty);
	}
}
