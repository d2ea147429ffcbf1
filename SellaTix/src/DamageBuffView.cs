/*
 * Pushes the damage buff settings set in the Inspector onto the bound DamageBuffViewModel after
 * the base class has initialized it. These are the affinity and enemy multipliers and bonuses, the
 * enemy type string and the VFX transform.
 */
using UnityEngine;

public class DamageBuffView : DamageBuffViewBase
{
	public bool AllAffinities;
	public Affinity AffinityType;
	public float AffinityMultiplier;
	public int AffinityBonus;
	public string EnemyTypes;
	public float EnemyMultiplier;
	public int EnemyBonus;
	[SerializeField]
	protected Transform VFX;

	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
		
		var vm = viewModel as DamageBuffViewModel;
		vm.VFX = VFX;
		vm.AllAffinities = AllAffinities;
		vm.AffinityType = AffinityType;
		vm.AffinityMultiplier = AffinityMultiplier;
		vm.AffinityBonus = AffinityBonus;
		vm.EnemyTypes = EnemyTypes;
		vm.EnemyMultiplier = EnemyMultiplier;
		vm.EnemyBonus = EnemyBonus;
	}
}
