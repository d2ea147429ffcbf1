/// <summary>
/// An effect trigger specialized such that the Unity engine may automatically detect
/// that the <see cref="TriggerOnEvent"/> should be subscribed to the a <see cref="IDefender.EventHit"/> These
/// implementations come to use when specialized attack and defense cases are needed. 
/// </summary>
public class TriggerOnHit : TriggerOnEvent {
    void Awake()
    {
        // Only an IDefender on the same object is hooked; hits on children do not fire it.
        IDefender defender = GetComponent(typeof(IDefender)) as IDefender;
        if (null != defender)
        {
            defender.EventHit += OnEvent;
        }
    }
}
