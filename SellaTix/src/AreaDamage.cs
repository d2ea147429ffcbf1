using UnityEngine;
using System.Collections;

/// <summary>
/// Any entity that interacts with an <see cref="AreaDamage"/> effect will take
/// damage. Creature-like entities may also take a knockback effect if the
/// <see cref="AreaDamage"/> effect is <see cref="Concussive"/>.
/// </summary>
public class AreaDamage : Effect
{
    /// <summary>
    /// A numeric value (0-4) indicating the type of damage inflicted.
    /// </summary>
    /// <remarks>
    /// 	 0 - Explosive Force.<br/>
    /// 	 1 - Incendiary Heat.<br/>
    /// 	 2 - Acidic Chemical.<br/>
    /// 	 3 - Electrical Charge.<br/>
    /// 	 4 - Corrosive Cold.
    /// </remarks>
    public Affinity		DamageType;
    /// <summary>
    /// The instantaneous damage dealt to an entity the frame it collides with this effect.
    /// </summary>
    public int			InstantDamage;
    /// <summary>
    /// The damage over time per second dealt to an entity the frame a collision occurs and on subsequent frames.
    /// </summary>
    public float 		DamagePerSecond;
    /// <summary>
    /// Determines how long this effect will last before it despawns itself.
    /// </summary>
    public float		Duration;
    /// <summary>
    /// If the area damage is a melee effect. This flag is passed to enemies.
    /// </summary>
    /// <remarks>
    /// If set to <see langword="false"/> the area damage is a ranged effect.
    /// </remarks>
    public bool			Melee;
    /// <summary>
    /// Apply a blunt force stun duration effect on entities.
    /// </summary>
    public bool			Concussive;

    protected float					_PendingDamage;
    protected Collider2D			_Collider;
    protected IEnumerator			_DurationLoop;
    
    void Awake()
    {
        _Collider = GetComponent<Collider2D>();
    }
    void FixedUpdate()
    {
        // The loop advances only while a coroutine is set; Trigger starts it and it clears itself
        // once it finishes.
        HBUtils.AdvanceCoroutine(ref _DurationLoop);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        EntityViewBase entity = other.GetComponent<EntityViewBase>();
        if (null == entity) return;

        EnemyView creature = entity as EnemyView;
        PlayerView player = entity as PlayerView;

        if (null != creature)
        {
            creature.ReceiveHit(InstantDamage, DamageType, !Melee);
        }
        // Creatures and players take the hit through ReceiveHit; every other entity gets
        // ExecuteTakeDamage here.
        else if (null != player)
        {
            player.ReceiveHit(InstantDamage, DamageType, !Melee);
        }
        else
        {
            entity.ExecuteTakeDamage(InstantDamage);
        }

        if (Concussive && null != creature)
        {
            // Knockback direction runs from the effect's centre to the hit collider, so magnitude
            // grows with distance.
            Vector3 dist = other.transform.position - transform.position;
            creature.Knockback((Vector2)dist);
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        EntityViewBase entity = other.GetComponent<EntityViewBase>();
        if (null == entity)
        {
            return;
        }
        // Damage over time only lands in whole points; fractions stay pending until they reach at
        // least one.
        if (_PendingDamage >= 1.0f)
        {
            entity.ExecuteTakeDamage((int)_PendingDamage);
        }
    }
    protected IEnumerator DurationStep(float duration)
    {
        if (null != _Collider)
        {
            _Collider.enabled = true;
        }
        // Waits one frame after enabling the collider so the enter callbacks can run before damage
        // over time starts.
        yield return null;

        float timer = duration;
        // A negative duration never ends the loop, so the effect lasts until despawned some other
        // way.
        while (timer > 0 || duration < 0)
        {
            timer -= Time.deltaTime;
            // Keeps only the fractional remainder, so damage below one whole point carries into
            // the next frame instead of being lost.
            _PendingDamage %= 1.0f;
            // At 3 damage per second and 0.02 s frames, pending grows by 0.06 a frame and crosses
            // 1.0 after about 17 frames.
            _PendingDamage += DamagePerSecond * Time.deltaTime;
            yield return null;
        }
        SpawnManager.DespawnMisc(transform);
    }

    public override void Trigger()
    {
        // Triggering again replaces any running loop, which restarts the duration from the full
        // value.
        _DurationLoop = DurationStep(Duration);
    }

    void OnDespawned()
    {
        if (null != _Collider)
        {
            _Collider.enabled = false;
        }
    }
}
