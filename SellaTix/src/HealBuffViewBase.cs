/*
 * Buff view for HealBuffViewModel that adds one float property, Regen. InitializeViewModel lets
 * BuffViewBase initialize the model and then copies the inspector seed _Regen onto it. Bind sets
 * up the inherited buff bindings and then subscribes RegenChanged if _BindRegen is on. CreateModel
 * resolves HealBuffController from the GameManager container.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class HealBuffViewBase : BuffViewBase
    {
         /// <summary>
         /// When true, Bind routes Regen changes to RegenChanged, the method the attribute names as
         /// required.
         /// </summary>
         [UFToggleGroup(@"Regen")]
         [UFRequireInstanceMethod("RegenChanged")]
         [UnityEngine.HideInInspector]
         public bool _BindRegen;

         [UFGroup(@"View Model Properties")]
         [UnityEngine.HideInInspector]
         public float _Regen;




		public override Type ViewModelType
        {
			get { return typeof(HealBuffViewModel);}
        }
		public override bool IsMultiInstance
        {
			get { return true;}
        }
      
		public HealBuffViewModel HealBuff
        {
            get { return (HealBuffViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
        /// <summary>
        /// Empty by default; subclasses override it to react to each new Regen value.
        /// </summary>
        public virtual void RegenChanged(float value)
        { }
      
		public override void Bind()
        {
			base.Bind();
			if(_BindRegen)
			{
				ViewBindings.BindProperty<float>(this, () => HealBuff._RegenProperty, RegenChanged);
			}
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<HealBuffController>(null, false));


        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            base.InitializeViewModel(viewModel);
            var model = (HealBuffViewModel)viewModel;
			// No range is enforced, so any float in _Regen, including zero or a negative, is
			// copied to the model.
			model.Regen = _Regen;

        }
    }
