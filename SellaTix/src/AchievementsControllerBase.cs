using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the achievements model, a single instance like the game model: its
/// commands take no arguments and the model is resolved from the container.
/// </summary>
public abstract class AchievementsControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        var achievements = viewModel as AchievementsViewModel;
        achievements.LoadData = new Command(LoadData);
        achievements.SaveData = new Command(SaveData);
    }
    public override ViewModel CreateEmpty()
    {
        return new AchievementsViewModel();
    }
    /// <summary>
    /// CreateAchievements 
    /// </summary>
    public virtual AchievementsViewModel CreateAchievements()
    {
        return (AchievementsViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        InitializeAchievements((AchievementsViewModel)viewModel);
    }
    /// <summary>
    /// InitializeAchievements 
    /// </summary>
    public abstract void InitializeAchievements(AchievementsViewModel achievements);

    /// <summary>
    /// Each read resolves the model from the container rather than keeping a reference.
    /// </summary>
    public virtual AchievementsViewModel Achievements
    {
        get
        {
            return Container.Resolve<AchievementsViewModel>();
        }
    }

    /// <summary>
    /// LoadData 
    /// </summary>
    public virtual void LoadData()
    {
    }
    /// <summary>
    /// SaveData 
    /// </summary>
    public virtual void SaveData()
    {
    }
}
