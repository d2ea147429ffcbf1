/*
 * Hands the effect transform assigned in the Unity inspector to the buff's view model, after the
 * base initialization has run.
 */
using UnityEngine;

public class HealBuffView : HealBuffViewBase
{
	[SerializeField]
	protected Transform VFX;

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
		
		var vm = viewModel as BuffViewModel;
		vm.VFX = VFX;
	}
}
