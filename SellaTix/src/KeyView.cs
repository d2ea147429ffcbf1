/*
 * A key pickup that hops from where it spawns to a random nearby spot, then is collected when a
 * player touches it. InitializeViewModel copies the inspector effects and sound names onto its
 * ItemViewModel. OnSpawned sets up the hop, which Update steps by hand each frame. The trigger
 * passes the player's model to ExecutePickUp, which despawns the key at once.
 */
using System.Collections;
using UnityEngine;

public class KeyView : KeyViewBase {

	protected Transform			_Self;
	protected Collider2D		_Collider;

	protected Vector3			_SpawnPos;
	protected Vector3			_Bounce;
	protected IEnumerator		_BounceLoop;

	public Transform[]			_SpawnOnPickup;
	public string				_SFXOnPickup;

	public Transform[]			_SpawnOnActivate;
	public string				_SFXOnActivate;

	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);

		ItemViewModel		entity = viewModel as ItemViewModel;

		entity.XForm = transform;
		entity.SpawnOnPickup = this._SpawnOnPickup;
		entity.SFXOnPickup = this._SFXOnPickup;
		entity.SpawnOnActivate = this._SpawnOnActivate;
		entity.SFXOnActivate = this._SFXOnActivate;
	}
	
	public override void Awake()
	{
		this._Self = transform;
		this._Collider = GetComponent<Collider2D>();

		base.Awake ();
	}
	
	void Update() {
		HBUtils.AdvanceCoroutine(ref this._BounceLoop);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		PlayerView		pharon = other.GetComponent<PlayerView>();
		
		if(null == pharon) {
			return;
		}
		
		ExecutePickUp(pharon.Player);
	}
	
	public void OnSpawned() {
		this._SpawnPos = this._Self.position;
		this._Bounce = this._SpawnPos;
		// Each axis shifts 0.2–0.5 units with a random sign and is then clamped to x in [-4, 4]
		// and y in [-2, 2]; e.g. spawning at x = -3.9 with -0.3 lands at -4.0.
		this._Bounce.x += Random.Range(0.2f, 0.5f) * (Random.value < 0.5f ? 1.0f : -1.0f);
		this._Bounce.y += Random.Range(0.2f, 0.5f) * (Random.value < 0.5f ? 1.0f : -1.0f);
		this._Bounce.x = Mathf.Clamp(this._Bounce.x, -4.0f, 4.0f);
		this._Bounce.y = Mathf.Clamp(this._Bounce.y, -2.0f, 2.0f);
		
		this._BounceLoop = BounceStep(0.5f);
	}
	
	public override void ExecutePickUp (EntityViewModel entity)
	{
		base.ExecutePickUp (entity);
		
		SpawnManager.DespawnItem(this, 0.0f);
	}

	protected IEnumerator BounceStep(float duration) {
		
		if(null != this._Collider) {
			// The collider is off during the hop so the key can't be collected mid-air.
			this._Collider.enabled = false;
		}

		float		timer = duration;
		
		while(timer > 0.0f) {
			
			timer -= Time.deltaTime;
			
			// progress goes from 0 to 1 as timer falls to 0, so the sine arc lifts the key by up
			// to 1 unit at the midpoint (timer 0.25 of 0.5) and sets it down on the bounce point.
			float			progress = Mathf.InverseLerp(duration, 0.0f, timer);
			float			height = Mathf.Sin(progress * Mathf.PI);
			
			Vector3			dest = Vector3.Lerp(this._SpawnPos, this._Bounce, progress);
			
			dest.y += height;
			
			this._Self.position = dest;
			
			yield return null;
		}
		
		if(null != this._Collider) {
			this._Collider.enabled = true;
		}
	}
}
