using Invert.Common;
using Invert.Core;
using Invert.Data;
using Invert.IOC;

/// <summary>
/// Base controller for the key item. The item commands are wired by the item controller, and
/// InitializeItem runs before InitializeKey.
/// </summary>
public abstract class KeyControllerBase : ItemController
{
    public override ViewModel CreateEmpty()
    {
        return new KeyViewModel();
    }
    /// <summary>
    /// CreateKey 
    /// </summary>
    public virtual KeyViewModel CreateKey()
    {
        return (KeyViewModel)Create();
    }
    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeKey((KeyViewModel)viewModel);
    }
    /// <summary>
    /// InitializeKey 
    /// </summary>
    public abstract void InitializeKey(KeyViewModel key);
}
