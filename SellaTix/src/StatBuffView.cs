/*
 * Gives the buff's view model the effect transform set in the Unity inspector, once the base
 * initialization has run.
 */
using UnityEngine;

public class StatBuffView : StatBuffViewBase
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
