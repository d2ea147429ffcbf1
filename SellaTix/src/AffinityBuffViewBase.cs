/*
 * Buff view for AffinityBuffViewModel that adds three float resistances: physical, fire and ice.
 * Each resistance has an inspector toggle and a seed value. InitializeViewModel runs
 * BuffViewBase's initialization and then copies the three seeds onto the new model. Bind runs the
 * inherited bindings first and then subscribes the matching ResistXChanged hook for each toggle
 * that is on. The hooks are empty, so subclasses override them to react to changes.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class AffinityBuffViewBase : BuffViewBase
    {
         /// <summary>
         /// When true, Bind routes changes of the physical resistance to ResistPhysicalChanged, the
         /// method the attribute names as required.
         /// </summary>
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"ResistPhysical")]
         [UFRequireInstanceMethod("ResistPhysicalChanged")]
         public bool _BindResistPhysical;
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"ResistFire")]
         [UFRequireInstanceMethod("ResistFireChanged")]
         public bool _BindResistFire;
         [UFToggleGroup(@"ResistIce")]
         [UnityEngine.HideInInspector]
         [UFRequireInstanceMethod("ResistIceChanged")]
         public bool _BindResistIce;

         /// <summary>
         /// Seed that InitializeViewModel copies into the model's ResistPhysical; the attributes
         /// hide it and group it under the view model properties.
         /// </summary>
         [UnityEngine.HideInInspector]
         [UFGroup(@"View Model Properties")]
         public float _ResistPhysical;
         [UnityEngine.HideInInspector]
         [UFGroup(@"View Model Properties")]
         public float _ResistFire;
         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public float _ResistIce;




		public override Type ViewModelType
        {
			get { return typeof(AffinityBuffViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public AffinityBuffViewModel AffinityBuff
        {
            get { return (AffinityBuffViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty by default; receives each new value once _BindResistPhysical is on.
        /// </summary>
        public virtual void ResistPhysicalChanged(float value)
        { }
        public virtual void ResistFireChanged(float value)
        { }
        public virtual void ResistIceChanged(float value)
        { }
      
		public override void Bind()
        {
			// Inherited buff bindings are set up before this type's own three.
			base.Bind();
			if(_BindResistPhysical)
			{
				ViewBindings.BindProperty<float>(this, () => AffinityBuff._ResistPhysicalProperty, ResistPhysicalChanged);
			}
			// The toggles are independent: with only _BindResistFire true, only the fire property
			// is subscribed, and changes to the other two reach no hook.
			if(_BindResistFire)
			{
				ViewBindings.BindProperty<float>(this, () => AffinityBuff._ResistFireProperty, ResistFireChanged);
			}
			if(_BindResistIce)
			{
				ViewBindings.BindProperty<float>(this, () => AffinityBuff._ResistIceProperty, ResistIceChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<AffinityBuffController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            // The base call comes first so BuffViewBase seeds its own fields. The cast then throws
            // InvalidCastException for any model that is not an AffinityBuffViewModel.
            base.InitializeViewModel(viewModel);
            var model = (AffinityBuffViewModel)viewModel;
			model.ResistPhysical = _ResistPhysical;
			model.ResistFire = _ResistFire;
			model.ResistIce = _ResistIce;

        }
    }
