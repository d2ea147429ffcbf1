using UnityEngine;
using System;
using UnityEngine.UI;
using Invert.Core;


/// <summary>
/// Base view for a room; it binds only the room's name and theme.
/// </summary>
[DiagramInfo("DungeonCrawler")]
public abstract class EnvironmentViewBase : ViewBase
{
  [UFRequireInstanceMethod("NameChanged")]
  [UFToggleGroup("Name")]
  [HideInInspector]
  public bool _BindName ; 

  [UFRequireInstanceMethod("ThemeChanged")]
  [UFToggleGroup("Theme")]
  [HideInInspector]
  public bool _BindTheme ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public string _Name ; 

  [UFGroup("View Model Properties")]
  [HideInInspector]
  public string _Theme ; 
  /// <summary>
  /// The type of the view model used by this view.
  /// </summary>
  public override Type ViewModelType
  {
    get
    {
      return typeof(EnvironmentViewModel);
    }
  }
  /// <summary>
  /// True: each room view gets its own view model, so many rooms can exist at once.
  /// </summary>
  public override bool IsMultiInstance
  {
    get
    {
      return true;
    }
  }
	/// <summary>
	/// Strongly typed access to ViewModelObject.
	/// </summary>
	public EnvironmentViewModel Environment
  {
    get
    {
      // Throws InvalidCastException if the bound view model is not an EnvironmentViewModel.
      return (EnvironmentViewModel)this.ViewModelObject;
    }
    set
    {
      ViewModelObject = value;
    }
  }
  //required methods that can be overridden by deriving class
  public virtual void NameChanged (string value) {}
  public virtual void ThemeChanged (string value) {}

  /// <summary>
  /// Generated method for binding the view to the view model.  This method shouldn't be overrided.  Instead
  /// override the viewmodel method it is bound to.  If this class is abstract then the overrided class will
  /// need to call this method.
  /// </summary>
  public override void Bind ()
  {
    
    // Bindings are optional; with both flags off, Bind subscribes nothing.
    if (this._BindName)
    {
      this.ViewBindings.BindProperty(this, () => Environment._NameProperty, this.NameChanged);
    }
    if (this._BindTheme)
    {
      this.ViewBindings.BindProperty(this, () => Environment._ThemeProperty, this.ThemeChanged);
    }
  }

  /// <summary>
  /// Abstract method that is overrided in order to request the view model that this view will use.
	/// </summary>
	public override ViewModel CreateModel()
  {
		// Resolves EnvironmentController from the container to request this room's view model.
		return RequestViewModel(GameManager.Container.Resolve<EnvironmentController>());
  }

  /// <summary>
  /// Generated method that persists the properties supplied by the user into the view model.
	/// </summary>
	protected override void InitializeViewModel(ViewModel viewModel)
  {
    EnvironmentViewModel viewModelObject = (EnvironmentViewModel)viewModel;
    // Null or empty inspector strings are copied through unchanged.
    viewModelObject.Name = this._Name;
    viewModelObject.Theme = this._Theme;
  }

}
