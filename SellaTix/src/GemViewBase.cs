/*
 * Item view for GemViewModel that adds one integer property, Value. InitializeViewModel copies the
 * inspector seed _Value onto the model after ItemViewBase has initialized it. Bind runs the
 * inherited bindings and then subscribes ValueChanged when _BindValue is set. The model comes from
 * GemController, resolved from the GameManager container.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class GemViewBase : ItemViewBase
    {
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"Value")]
         [UFRequireInstanceMethod("ValueChanged")]
         public bool _BindValue;
         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public int _Value;




		public override Type ViewModelType
        {
			get { return typeof(GemViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public GemViewModel Gem
        {
            get { return (GemViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty hook; for example, if the bound Value changes from 5 to 10, an override receives
        /// 10.
        /// </summary>
        public virtual void ValueChanged(int value)
        { }
      
		public override void Bind()
        {
			base.Bind();
			if(_BindValue)
			{
				ViewBindings.BindProperty<int>(this, () => Gem._ValueProperty, ValueChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<GemController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);
            var model = (GemViewModel)viewModel;
			// The seed is copied as is, so a zero or negative _Value reaches the model unchanged.
			model.Value = _Value;

        }
    }
