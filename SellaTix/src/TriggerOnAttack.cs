/// <summary>
/// An effect trigger specialized such that the Unity engine may automatically detect
/// that the <see cref="TriggerOnEvent"/> should be subscribed to the a <see cref="IAttacker.EventAttack"/> These
/// implementations come to use when specialized attack and defense cases are needed. 
/// </summary>
public class TriggerOnAttack : TriggerOnEvent {
    void Awake()
    {
        // Looks up the interface on this object only; with no IAttacker present the trigger never
        // fires.
        IAttacker attacker = GetComponent(typeof(IAttacker)) as IAttacker;
        if (null != attacker)
        {
            attacker.EventAttack += OnEvent;
        }
    }
}
