/*
 * Copies a pickup item's serialized settings into its item view model, and picks the item up when
 * a player's collider enters its trigger: OnTriggerEnter2D hands the PlayerView's model to
 * ExecutePickUp, which runs the base pickup first and then despawns the item.
 */
using UnityEngine;

public class CastableView : CastableViewBase
{
	public Transform[] _SpawnOnPickup;
	public string _SFXOnPickup;
	public Transform[] _SpawnOnActivate;
	public string _SFXOnActivate;

#region Bind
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
