/*
 * Item view for OrbViewModel that adds one integer property, XP. The inspector seed _XP is copied
 * onto the model in InitializeViewModel after ItemViewBase's initialization. Bind subscribes
 * XPChanged when _BindXP is set, after the inherited item bindings. The model is obtained through
 * OrbController from the GameManager container.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class OrbViewBase : ItemViewBase
    {
         [UnityEngine.HideInInspector]
         [UFToggleGroup(@"XP")]
         [UFRequireInstanceMethod("XPChanged")]
         public bool _BindXP;
         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public int _XP;




		public override Type ViewModelType
        {
			get { return typeof(OrbViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public OrbViewModel Orb
        {
            get { return (OrbViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty hook; it receives each new XP value once _BindXP is on.
        /// </summary>
        public virtual void XPChanged(int value)
        { }
      
		public override void Bind()
        {
			base.Bind();
			if(_BindXP)
			{
				ViewBindings.BindProperty<int>(this, () => Orb._XPProperty, XPChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<OrbController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);
            var model = (OrbViewModel)viewModel;
			// The seed is copied without checks, so the model starts with whatever integer the
			// inspector holds.
			model.XP = _XP;

        }
    }
