/*
 * Abstract view base for the single-instance AchievementsViewModel. CreateModel resolves
 * AchievementsController from the GameManager container and hands it to RequestViewModel. The two
 * Execute methods forward the model's LoadData and SaveData commands through ExecuteCommand. Bind
 * and InitializeViewModel are empty, so nothing is bound and no inspector values are copied.
 */
using System;



    [DiagramInfo("DungeonCrawler")]
    public abstract class AchievementsViewBase : ViewBase
    {


		public override Type ViewModelType
        {
			get { return typeof(AchievementsViewModel);}
        }
		public override bool IsMultiInstance
        {
			// False makes this view single-instance, unlike every item and buff view base in this
			// document, which return true.
			get { return false;}
        }
      
		public AchievementsViewModel Achievements
        {
            // The cast on each read throws InvalidCastException if ViewModelObject holds another
            // model type.
            get { return (AchievementsViewModel)ViewModelObject; }
            set { ViewModelObject = value; }
        }
      
		public override void Bind()
        {
			
        }
		public override ViewModel CreateModel()
        {
			return RequestViewModel(GameManager.Container.Resolve<AchievementsController>(null, false));


        }
		public virtual void ExecuteLoadData()
        {
             this.ExecuteCommand(Achievements.LoadData);
        }

		public virtual void ExecuteSaveData()
        {
             this.ExecuteCommand(Achievements.SaveData);
        }
         protected override void InitializeViewModel(ViewModel viewModel)
        {
            
        }
    }
