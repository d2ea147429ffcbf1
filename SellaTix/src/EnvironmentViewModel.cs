/*
 * Holds a room's name and theme as observable properties, each exposed through a virtual accessor
 * over the property's Value.
 */
using System.Timers;


[DiagramInfo("DungeonCrawler")]
public class EnvironmentViewModel : ViewModel
{
    public readonly P<string> _NameProperty = new P<string>();
    public readonly P<string> _ThemeProperty = new P<string>();

    public virtual string Name
    {
        get { return _NameProperty.Value; }
        set { _NameProperty.Value = value; }
    }
    public virtual string Theme
    {
        get { return _ThemeProperty.Value; }
        set { _ThemeProperty.Value = value; }
    }
}
