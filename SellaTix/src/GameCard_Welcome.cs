/// <summary>
/// Welcome card: one-panel style that inherits the base's empty field tables.
/// </summary>
[System.Serializable]
public class GameCard_Welcome : GameCard_Base
{
    public override string name
    {
        get { return "Welcome"; }
    }

    public override CardStyle cardStyle
    {
        get { return CardStyle.OnePanel; }
    }
}
