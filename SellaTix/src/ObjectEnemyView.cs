/*
 * A view for a breakable enemy object. It maps the model's state and health onto its animator and
 * collider and raises birth, hit and death events. Each event accessor removes a handler before
 * adding it, so subscribing the same handler twice leaves one subscription. OnSpawned and
 * OnDespawned let a pooled instance be reused: each spawn after the first builds a fresh model,
 * and every spawn re-enables the component and collider.
 */
using UnityEngine;
using System;

public class ObjectEnemyView : EnemyViewBase, IMortal, IDefender
{
	protected bool _SpawnedOnce = false;
	
	protected event EventHandler _EventBirth;
	public event EventHandler EventBirth
	{
		// Removing first makes adding the same handler idempotent.
		add{ _EventBirth -= value; _EventBirth += value; }
		remove{ _EventBirth -= value; }
	}
	protected event EventHandler _EventDeath;
	public event EventHandler EventDeath
	{
		add{ _EventDeath -= value; _EventDeath += value; }
		remove{ _EventDeath -= value; }
	}
	protected event EventHandler _EventHit;
	public event EventHandler EventHit
	{
		add{ _EventHit -= value; _EventHit += value; }
		remove{ _EventHit -= value; }
	}
	
	#region -- [[ View ]] --
	
	protected Transform _Self;
	protected Rigidbody2D _Body;
	protected Collider2D _Collider;
	
	#endregion
	
	#region -- [[ UI Elements ]] --
	
	protected Animator _Anim;
	
	#endregion

	public override void Bind ()
	{
		base.Bind ();
	}

	public override void StateChanged (States value)
	{
		switch(value)
		{
		// Dead sets the animator's "Open" bool; any other state clears it and stops the body.
		case States.Dead:AnimDeath(true); break;
		default:Interrupt(); break;
		}
	}
	public override void CurrentHealthChanged (int value)
	{
		// Health below 1 starts death; the Dead check stops further damage from running ExecuteDie
		// a second time.
		if(value < 1 && Enemy.State != States.Dead)
		{ ExecuteDie(); }
		base.CurrentHealthChanged (value);
	}
	
	//================================
	// MonoBehaviour
	//================================
	
	public override void Awake ()
	{
		_Self = transform;
		_Body = GetComponent<Rigidbody2D>();
		_Collider = GetComponent<Collider2D>();
		_Anim = GetComponentInChildren<Animator>();
	}
	
	//================================
	// Methods
	//================================
		
	public void Interrupt ()
	{
		if(null != _Body) _Body.velocity = Vector2.zero;
		AnimDeath(false);
	}
	protected void AnimDeath (bool active)
	{ _Anim.SetBool("Open", active); }
	
	//================================
	// Overrides
	//================================
	
	public override void ExecuteTakeDamage (int amount)
	{
		if(null != _EventHit) _EventHit(this, EventArgs.Empty);
		base.ExecuteTakeDamage (amount);
	}
	
	public override void ExecuteDie ()
	{
		// The collider is turned off before the death event so the object stops taking contacts;
		// OnSpawned turns it back on.
		_Collider.enabled = false;
		
		// Only the "wooden" type plays a break sound; other types die silently.
		switch(Enemy.Type)
		{
		case "wooden": MasterAudio.PlaySound("sfx_break-wood"); break;
		}
		
		if(null != _EventDeath) _EventDeath(this, EventArgs.Empty);
		base.ExecuteDie ();
	}
	
	public void OnSpawned ()
	{
		// The first spawn keeps the model it was bound with. Later spawns replace it so that state
		// from the previous life does not carry over.
		if(_SpawnedOnce)
		{ ViewModelObject = CreateModel(); }
		else
		{ _SpawnedOnce = true; }
		enabled = true;
		_Collider.enabled = true;
		if(null != _EventBirth) _EventBirth(this, EventArgs.Empty);
	}
	
	public void OnDespawned ()
	{
		Enemy.State = States.Idle;
		StopAllCoroutines();
		enabled = false;
	}
}
