/*
 * Links a talisman's scene object to its equipment view model and makes it hop to a nearby spot
 * when spawned. InitializeViewModel copies the transform and effects into the model and rebuilds
 * its buff list from the BuffViewBase components on this object. OnSpawned picks a landing point
 * and creates the BounceStep enumerator, which Update steps every frame. A player touching the
 * trigger collects the talisman, and it then despawns at once.
 */
using UnityEngine;
using System.Collections;

public class TalismanView : TalismanViewBase
{
	protected Vector3 _SpawnPos;
	protected Vector3 _Bounce;
	public Transform[] _SpawnOnPickup;
	public string _SFXOnPickup;
	public Transform[] _SpawnOnActivate;
	public string _SFXOnActivate;
	protected Transform _Self;
	protected Collider2D _Collider;
	protected IEnumerator _BounceLoop;

#region Bind
	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel(viewModel);
		
		EquipmentViewModel m = viewModel as EquipmentViewModel;
		m.XForm = transform;
		m.SpawnOnPickup = _SpawnOnPickup;
		m.SFXOnPickup = _SFXOnPickup;
		m.SpawnOnActivate = _SpawnOnActivate;
		m.SFXOnActivate = _SFXOnActivate;

		// The list is cleared first so that initializing again does not add the same buffs twice.
		m.Buffs.Clear();
		BuffViewBase[] buffs = GetComponents<BuffViewBase>();
		foreach (BuffViewBase buff in buffs)
		{
			m.Buffs.Add(buff.Buff);
		}
	}
#endregion

#region Mono
	public override void Awake()
	{
		_Self = transform;
		_Collider = GetComponent<Collider2D>();

		base.Awake();
	}

	void Update()
	{
		HBUtils.AdvanceCoroutine(ref _BounceLoop);
	}
#endregion

#region Collision
	void OnTriggerEnter2D(Collider2D other)
	{
		PlayerView player = other.GetComponent<PlayerView>();

		if (null == player)
			return;

		ExecutePickUp(player.Player);
	}
#endregion

	public void OnSpawned()
	{
		_SpawnPos = _Self.position;
		_Bounce = _SpawnPos;
		// Each axis moves 0.2 to 0.5 units in a random direction; the result is then clamped to x
		// in [-4, 4] and y in [-2, 2].
		_Bounce.x += Random.Range(0.2f, 0.5f) * (Random.value < 0.5f ? 1.0f : -1.0f);
		_Bounce.y += Random.Range(0.2f, 0.5f) * (Random.value < 0.5f ? 1.0f : -1.0f);
		_Bounce.x = Mathf.Clamp(_Bounce.x, -4.0f, 4.0f);
		_Bounce.y = Mathf.Clamp(_Bounce.y, -2.0f, 2.0f);

		_BounceLoop = BounceStep(0.5f);
	}

	public override void ExecutePickUp(EntityViewModel entity)
	{
		base.ExecutePickUp(entity);
		SpawnManager.DespawnItem(this, 0.0f);
	}

	protected IEnumerator BounceStep(float duration)
	{
		// The collider stays off during the hop, so the talisman cannot be collected before it
		// lands.
		if (null != _Collider)
			_Collider.enabled = false;
		
		float timer = duration;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			
			// Jump to destination y, and sine it up
			float progress = Mathf.InverseLerp(duration, 0.0f, timer);
			float height = Mathf.Sin(progress * Mathf.PI);
			
			// Tween X
			Vector3 dest = Vector3.Lerp(_SpawnPos, _Bounce, progress);
			dest.y += height;

			_Self.position = dest;
			
			yield return null;
		}
		
		if (null != _Collider)
			_Collider.enabled = true;
	}
}
