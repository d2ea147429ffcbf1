using System;
using UnityEngine;

/// <summary>
/// A base for a trigger that fires upon an event occurrance. This
/// is an alternative to methods such as <see cref="MonoBehaviour.Update()"/>, as
/// it is more information specialized. The subscriber to the
/// event is also responsible for detatching triggers. Upon game object destruction the
/// event subscription is detatched omplicitly. Extended trigger-based effects are not responsible
/// for their own detatchment because the owning entity handles the lifetime of its components.
/// </summary>
public abstract class TriggerOnEvent : MonoBehaviour
{
    /// <summary>
    /// An array of triggers of which each must implement an interface <see cref="ITrigger"/>
    /// in whichever concrete type is specified to the engine.
    /// </summary>
    public MonoBehaviour[]		Triggers;

	/// <summary>
	/// An event callback that will call the <see cref="ITrigger.Trigger()"/>
	/// Method on every element of <see cref="Triggers"/>.
	/// </summary>
	/// <param name="sender">Sender's reference.</param>
	/// <param name="e">Event arguments specified by the event.</param>
    protected virtual void OnEvent(object sender, EventArgs e)
    {
        // Disabling the component mutes its triggers without unsubscribing it.
        if (!enabled || null == Triggers) return;

        foreach (MonoBehaviour mono in Triggers)
		{
			// Entries that do not implement ITrigger, or are null, are skipped without error.
			ITrigger trigger = mono as ITrigger;
			if (null != trigger) trigger.Trigger();
		}
    }
}
