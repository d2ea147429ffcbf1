using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Calculates the movement of bullets independent of the Unity physics simulation. This projectile
/// supports three types of flight: Straight, Fixed and Tossed. A straight flight departs in a direction and
/// sets the rotation of the attached object according to its velocity. A fixed flight does not adjust
/// its rotation. The tossed flight combines both fixed flight and an arched start and end.
/// </summary>
public class Projectile : MonoBehaviour , IMortal {
	/// <summary>
	/// If this projectile will follow an initial arched flight path upon departing.
	/// </summary>
	public float		TossHeight;
	/// <summary>
	/// If set to <c>true</c> then the projectile does not adjust its projected rotation
	/// to match its heading. There is no derred choice made based on <see cref="TossHeight"/>.
	/// <para>By default, the rotation is adjusted to be straight.</para>
	/// </summary>
	public bool			FixedAngle;
	/// <summary>
	/// If set to <see langword="true"/>, then the projectile will not destroy itself on first
	/// contact with another collider.
	/// </summary>
	/// <remarks>By default this value is set to <see langword="false"/>.</remarks>
	public bool			Persistent;
	/// <summary>
	///  Speed in Euclidean units per second. Higher speeds will not be precisely calculated.
	/// </summary>
	public float		Speed = 8;
	/// <summary>
	/// Amount of time in seconds.
	/// </summary>
	public float 		Lifetime = 1.0f;

	protected Vector3		_Velocity = Vector3.right;

	protected float 		_TossFactor;

	protected Vector3		_LastPos = Vector3.zero;
	protected Vector3		_LastLinear = Vector3.zero;
	protected Transform		_Self;
	protected IEnumerator	_AgeLoop;

	protected event EventHandler	_EventBirth;
	public event EventHandler 	EventBirth
	{
		// Removing before adding keeps each handler subscribed at most once, however often it is
		// added.
		add { _EventBirth -= value; _EventBirth += value; }
		remove { _EventBirth -= value; }
	}
	protected event EventHandler	_EventDeath;
	public event EventHandler 	EventDeath
	{
		add { _EventDeath -= value; _EventDeath += value; }
		remove { _EventDeath -= value; }
	}

	/// <summary>
	/// Redirects the projectile towards a destination point in space. A ballistic arch will
	/// be followed if <see cref="TossHeight"/> is greater than zero.
	/// </summary>
	/// <param name="destination">The coordinates in the world space.</param>
	public void Redirect(Vector3 destination)
    {
    	_LastPos = _Self.position;
    	_LastLinear = _LastPos;
    	Vector3 force = destination - _Self.position;
    	if (TossHeight > 0)
    	{
            // Calcule initial velocity vector altered by speed
    		_Velocity = force * (2.0f / TossHeight) * (Speed / 8.0f);
    		// At Speed 8 and TossHeight 2 the flight lasts 1 s; doubling Speed halves it.
    		Lifetime = TossHeight * 0.5f * (8 / Speed);
    	}
    	else
    	{
    		_Velocity = force.normalized * Speed;
    		// Lifetime is the time to cover the distance, so the projectile dies as it reaches the
    		// destination.
    		Lifetime = force.magnitude / Speed;
    	}
    	// Restarts ageing with the new lifetime, replacing the one started in Start.
    	_AgeLoop = AgeStep(Lifetime);
    }
	/// <summary>
	/// Causes the projectile to die and return to its pool of objects.
	/// </summary>
	public void Die()
	{
		if (null != _EventDeath)
		{
			_EventDeath(this, EventArgs.Empty);
		}
		SpawnManager.DespawnMisc(_Self);
	}
	protected void Thrust()
    {
    	Vector3 force = _Velocity * Time.deltaTime;
		// The toss is a vertical offset over a straight baseline; the straight path stays in
		// _LastLinear, so the arc never builds up.
		Vector3 toss = TossHeight < 0.0f ? Vector3.zero : new Vector3(0.0f, TossHeight * _TossFactor, 0.0f);
		
    	_Self.position = _LastLinear + force + toss;
    	_LastLinear += force;
		if (!FixedAngle)
		{
			// Heading comes from the last drawn position, so the arc's vertical motion tilts the
			// sprite.
			Vector3 dir = _Self.position - _LastPos;
			dir.z = 0;
			_Self.rotation = Quaternion.FromToRotation(Vector3.right, dir);
		}
		_LastPos = _Self.position;
    }
	protected IEnumerator AgeStep(float life)
    {
    	float timer = life;
    	while (timer > 0)
    	{
    		timer -= Time.deltaTime;
    		if (TossHeight > 0)
    		{
                // Runs 0 to 1 to 0 as a half sine over the lifetime, peaking halfway through the
                // flight.
                _TossFactor = Mathf.Sin(Mathf.InverseLerp(life, 0, timer) * Mathf.PI);
            }
    		yield return null;
    	}
    	Die();
    }
	public void OnSpawned()
    {
    	// Pooled objects respawn elsewhere, so the baseline must reset or the first Thrust would
    	// jump from the old position.
    	_LastPos = _Self.position;
    	_LastLinear = _LastPos;
    	if (null != _EventBirth)
    	{
    		_EventBirth(this, EventArgs.Empty);
    	}
    }
	void Awake()
    {
        _Self = transform;
		// This starting velocity points along z, so it has no visible effect in 2D until Redirect
		// replaces it.
		_Velocity = Vector3.forward * Speed;
    }
	void Start()
    {
    	_AgeLoop = AgeStep(Lifetime);
    }
    void Update()
    {
    	// Moves before ageing, so the frame that ends life still moves once.
    	Thrust();
		HBUtils.AdvanceCoroutine(ref _AgeLoop);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Any trigger collider ends the projectile, whatever it belongs to.
        if (!Persistent) Die();
    }
}
