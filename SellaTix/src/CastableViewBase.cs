/*
 * Item view for CastableViewModel that adds one string property, Effect. InitializeViewModel
 * copies the inspector field _Effect onto the model after ItemViewBase's own initialization. Bind
 * subscribes EffectChanged only when _BindEffect is set, and only after the inherited item
 * bindings. CreateModel gets its model through CastableController, resolved from the GameManager
 * container.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class CastableViewBase : ItemViewBase
    {
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"Effect")]
         [UFRequireInstanceMethod("EffectChanged")]
         public bool _BindEffect;
         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public string _Effect;




		public override Type ViewModelType
        {
			get { return typeof(CastableViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public CastableViewModel Castable
        {
            get { return (CastableViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty hook for subclasses; it receives the new Effect string each time the bound
        /// property changes.
        /// </summary>
        public virtual void EffectChanged(string value)
        { }
      
		public override void Bind()
        {
			base.Bind();
			if(_BindEffect)
			{
				ViewBindings.BindProperty<string>(this, () => Castable._EffectProperty, EffectChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<CastableController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);
            var model = (CastableViewModel)viewModel;
			// A null or empty _Effect is copied unchanged, because there is no check here.
			model.Effect = _Effect;

        }
    }
