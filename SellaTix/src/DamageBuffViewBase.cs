/*
 * Buff view for DamageBuffViewModel with no properties of its own. Bind and InitializeViewModel
 * only defer to BuffViewBase, and the other overrides fix the model type, mark the view
 * multi-instance and resolve DamageBuffController from the GameManager container to create the
 * model.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class DamageBuffViewBase : BuffViewBase
    {


		public override Type ViewModelType
        {
			get { return typeof(DamageBuffViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		/// <summary>
		/// Typed access to ViewModelObject; reading it throws if a different model type was
		/// assigned.
		/// </summary>
		public DamageBuffViewModel DamageBuff
        {
            get { return (DamageBuffViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
      
		public override void Bind()
        {
			base.Bind();
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<DamageBuffController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);

        }
    }
