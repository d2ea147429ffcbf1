using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for enemies. The entity commands are wired by the entity controller, and
/// InitializeEntity runs before InitializeEnemy.
/// </summary>
public abstract class EnemyControllerBase : EntityController
{
    public override ViewModel CreateEmpty()
    {
        return new EnemyViewModel();
    }
    /// <summary>
    /// CreateEnemy 
    /// </summary>
    public virtual EnemyViewModel CreateEnemy()
    {
        return (EnemyViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeEnemy((EnemyViewModel)viewModel);
    }
    /// <summary>
    /// InitializeEnemy 
    /// </summary>
    public abstract void InitializeEnemy(EnemyViewModel enemy);
}
