using UnityEngine;

/// <summary>
/// An effect trigger specialized such that the Unity engine may automatically detect
/// that the <see cref="TriggerOnEvent"/> should be subscribed to the a <see cref="IMortal.EventDeath"/> These
/// implementations come to use when specialized attack and defense cases are needed.
/// </summary>
public class TriggerOnDeath : TriggerOnEvent {
    void Awake()
    {
        // Subscribes to the first IMortal on this object; without one this component stays inert.
        IMortal mortal = GetComponent(typeof(IMortal)) as IMortal;
        if (null != mortal)
        {
            mortal.EventDeath += OnEvent;
        }
    }
}
