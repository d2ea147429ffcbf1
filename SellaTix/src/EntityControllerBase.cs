using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;
using UnityEngine;

/// <summary>
/// Base controller for entities. Each command is bound to its model, so the handlers receive
/// the entity first and the command argument second.
/// </summary>
public abstract class EntityControllerBase : Controller
{
    public override void WireCommands(ViewModel viewModel)
    {
        var entity = viewModel as EntityViewModel;
        entity.Die = new CommandWithSender<EntityViewModel>(entity, Die);
        entity.Attack = new CommandWithSender<EntityViewModel>(entity, Attack);
        entity.Move = new CommandWithSenderAndArgument<EntityViewModel, Vector3>(entity, Move);
        entity.TakeDamage = new CommandWithSenderAndArgument<EntityViewModel, int>(entity, TakeDamage);
        entity.ObtainItem = new CommandWithSenderAndArgument<EntityViewModel, ItemViewModel>(entity, ObtainItem);
        entity.UseItem = new CommandWithSenderAndArgument<EntityViewModel, ItemViewModel>(entity, UseItem);
        entity.DropItem = new CommandWithSenderAndArgument<EntityViewModel, ItemViewModel>(entity, DropItem);
    }
    public override ViewModel CreateEmpty()
    {
        return new EntityViewModel();
    }
    /// <summary>
    /// CreateEntity 
    /// </summary>
    public virtual EntityViewModel CreateEntity()
    {
        return (EntityViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        InitializeEntity((EntityViewModel)viewModel);
    }
    /// <summary>
    /// InitializeEntity 
    /// </summary>
    public abstract void InitializeEntity(EntityViewModel entity);

    /// <summary>
    /// Die 
    /// </summary>
    public virtual void Die(EntityViewModel entity)
    {
    }
    /// <summary>
    /// Attack 
    /// </summary>
    public virtual void Attack(EntityViewModel entity)
    {
    }
    /// <summary>
    /// Move 
    /// </summary>
    public virtual void Move(EntityViewModel entity, Vector3 arg)
    {
    }
    /// <summary>
    /// TakeDamage 
    /// </summary>
    public virtual void TakeDamage(EntityViewModel entity, int arg)
    {
    }
    /// <summary>
    /// ObtainItem 
    /// </summary>
    public virtual void ObtainItem(EntityViewModel entity, ItemViewModel arg)
    {
    }
    /// <summary>
    /// UseItem 
    /// </summary>
    public virtual void UseItem(EntityViewModel entity, ItemViewModel arg)
    {
    }
    /// <summary>
    /// DropItem 
    /// </summary>
    public virtual void DropItem(EntityViewModel entity, ItemViewModel arg)
    {
    }
}
