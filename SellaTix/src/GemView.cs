/*
 * Links a collectable gem's scene object to its item view model and collects the gem when a player
 * touches it. InitializeViewModel copies the transform and the spawn and sound settings into the
 * model. A trigger hit from a PlayerView calls ExecutePickUp, which runs the base pickup and then
 * despawns the gem with no delay.
 */
using UnityEngine;

public class GemView : GemViewBase
{
	public Transform[] _SpawnOnPickup;
	public string _SFXOnPickup;
	public Transform[] _SpawnOnActivate;
	public string _SFXOnActivate;
	protected Transform _Self;
	protected Collider2D _Collider;

#region Bind
	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel(viewModel);

		ItemViewModel m = viewModel as ItemViewModel;
		m.XForm = transform;
		m.SpawnOnPickup = _SpawnOnPickup;
		m.SFXOnPickup = _SFXOnPickup;
		m.SpawnOnActivate = _SpawnOnActivate;
		m.SFXOnActivate = _SFXOnActivate;
	}
#endregion

#region Mono
	public override void Awake()
	{
		_Self = transform;
		_Collider = GetComponent<Collider2D>();

		base.Awake();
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

	public override void ExecutePickUp(EntityViewModel entity)
	{
		base.ExecutePickUp(entity);
		SpawnManager.DespawnItem(this, 0.0f);
	}
}
