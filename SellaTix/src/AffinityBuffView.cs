/*
 * Copies the VFX transform set in the Inspector onto the bound BuffViewModel when the view model
 * is initialized.
 */
using UnityEngine;

public class AffinityBuffView : AffinityBuffViewBase
{
	[SerializeField]
	protected Transform VFX;
	
	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
		
		var vm = viewModel as BuffViewModel;
		vm.VFX = VFX;
	}
}
