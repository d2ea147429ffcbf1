/*
 * A weapon pickup that copies its inspector settings (sprite, effects, sound names, buffs from
 * BuffViewBase components on this object, and damage per affinity) into its WeaponViewModel, and
 * despawns when a player touches it.
 */
using UnityEngine;

public class WeaponView : WeaponViewBase {

	
	public int					FireDamage;
	public int					IceDamage;
	
	public Sprite				VSprite;

	public Transform[]			_SpawnOnPickup;
	public string				_SFXOnPickup;

	public Transform[]			_SpawnOnActivate;
	public string				_SFXOnActivate;

	protected Collider2D		_Collider;

	public override void Bind()
	{
		base.Bind();
	}
	
	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);

		WeaponViewModel		entity = viewModel as WeaponViewModel;

		entity.VSprite = this.VSprite;
		entity.XForm = transform;
		entity.SpawnOnPickup = this._SpawnOnPickup;
		entity.SFXOnPickup = this._SFXOnPickup;
		entity.SpawnOnActivate = this._SpawnOnActivate;
		entity.SFXOnActivate = this._SFXOnActivate;

		// Cleared first so initializing again doesn't duplicate the buffs.
		entity.Buffs.Clear();
		BuffViewBase[]		buffs = GetComponents<BuffViewBase>();

		foreach(BuffViewBase buff in buffs) {
			entity.Buffs.Add(buff.Buff);
		}

		entity.ResetAffinities();

		// Physical damage comes from the base strength, while fire and ice come from the inspector
		// fields.
		entity.DamageTypes[Affinity.Physical] = this._Strength;
		entity.DamageTypes[Affinity.Fire] = this.FireDamage;
		entity.DamageTypes[Affinity.Ice] = this.IceDamage;
	}

	public override void Awake()
	{
		this._Collider = GetComponent<Collider2D>();

		base.Awake ();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		PlayerView		pharon = other.GetComponent<PlayerView>();

		if(null == pharon) {
			return;
		}

		// Switched off before pickup so a second contact can't collect the weapon again; OnSpawned
		// turns it back on for reuse.
		this._Collider.enabled = false;
		
		ExecutePickUp(pharon.Player);
	}

	public void OnSpawned() {
		if(null != this._Collider) {
			this._Collider.enabled = true;
		}
	}

	public override void ExecutePickUp (EntityViewModel entity)
	{
		base.ExecutePickUp (entity);

		SpawnManager.DespawnItem(this, 0.0f);
	}
}
