/*
 * Runs a boss that teleports whenever the targeted player attacks or fires. BeginSpecial hides the
 * boss, turns off its collider, picks a random point inside _PhysBounds and marks it with a warp
 * effect. EndSpecial moves the boss there and shows it again.
 */
using UnityEngine;
using System;

public class TeleportBossView : BossView
{
	[SerializeField]
	protected Transform _VanishEffect;
	[SerializeField]
	protected Transform _WarpEffect;
	
	protected Transform _ActiveWarp;
	
	protected Vector3 _Destination;

	protected virtual void OnFoeAttack(object sender, EventArgs e)
	{
		TriggerSpecial();
	}
	
	public override void OnDespawned()
	{
		SpawnManager.DespawnVFX(_ActiveWarp, 0.0f);
		// Re-shows the sprite in case the boss is despawned while hidden mid-teleport.
		_SpriteNode.gameObject.SetActive(true);
		
		_TargetPlayer.EventAttack -= OnFoeAttack;
		_TargetPlayer.EventRanged -= OnFoeAttack;
		
		base.OnDespawned();
	}
	
	protected override void Init()
	{
		base.Init();
		
		_TargetPlayer.EventAttack += OnFoeAttack;
		_TargetPlayer.EventRanged += OnFoeAttack;
	}

	public override void BeginSpecial()
	{
		Enemy.State = States.Idle;
		_Collider.enabled = false;
		_SpriteNode.gameObject.SetActive(false);
		
		_Destination = _Self.position;
		// Only x and y are randomised; z keeps the current value.
		_Destination.x = UnityEngine.Random.Range(_PhysBounds.xMin, _PhysBounds.xMax);
		_Destination.y = UnityEngine.Random.Range(_PhysBounds.yMin, _PhysBounds.yMax);
		_ActiveWarp = VFXSpawner.Spawn(_WarpEffect, _Destination + _SelfCenter);
		
		VFXSpawner.Spawn(_VanishEffect, _Self.position);
	}
	
	public override void EndSpecial()
	{
		SpawnManager.DespawnVFX(_ActiveWarp, 0.0f);
		_ActiveWarp = null;
		_Self.position = _Destination;
		_SpriteNode.gameObject.SetActive(true);
		_Collider.enabled = true;
		
		Enemy.State = States.Seek;
	}
}
