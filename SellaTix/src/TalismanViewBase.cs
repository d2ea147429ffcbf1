/*
 * Equipment view for TalismanViewModel that adds one integer property, KillsRequired, to
 * everything EquipmentViewBase does. Calling base.Bind first keeps the inherited Buffs collection
 * binding. The KillsRequiredChanged subscription is added only when _BindKillsRequired is set.
 * InitializeViewModel copies the _KillsRequired seed after the equipment-level initialization, and
 * CreateModel resolves TalismanController from the GameManager container.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class TalismanViewBase : EquipmentViewBase
    {
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"KillsRequired")]
         [UFRequireInstanceMethod("KillsRequiredChanged")]
         public bool _BindKillsRequired;
         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public int _KillsRequired;




		public override Type ViewModelType
        {
			get { return typeof(TalismanViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public TalismanViewModel Talisman
        {
            get { return (TalismanViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty hook for subclasses; it receives the new KillsRequired count each time it changes.
        /// </summary>
        public virtual void KillsRequiredChanged(int value)
        { }
      
		public override void Bind()
        {
			// Skipping this call would also drop the Buffs collection binding that
			// EquipmentViewBase sets up.
			base.Bind();
			if(_BindKillsRequired)
			{
				ViewBindings.BindProperty<int>(this, () => Talisman._KillsRequiredProperty, KillsRequiredChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<TalismanController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);
            var model = (TalismanViewModel)viewModel;
			// The count is copied as is; a zero or negative _KillsRequired is not rejected here.
			model.KillsRequired = _KillsRequired;

        }
    }
