using System;
using UnityEngine;

/// <summary>
/// A detector is a tool to trigger in-game events based on what any arbitrary game object's collider
/// with respect to the detector's trigger collider may be.
/// </summary>
public class Detector : MonoBehaviour {
    protected event EventHandler    _EventEnter;
	/// <summary>
	/// An event that is triggered when this detector is traversed by any <see cref="Collider2D"/>.
	/// </summary>
	public event EventHandler EventEnter
    {
        // Remove-then-add stops a listener subscribing twice and firing twice per entry.
        add { _EventEnter -= value; _EventEnter += value; }
        remove { _EventEnter -= value; }
    }

	void OnTriggerEnter2D(Collider2D other)
    {
        if (null != _EventEnter)
        {
            // The sender is the entering collider, not the detector itself.
            _EventEnter(other, EventArgs.Empty);
        }
    }
}
