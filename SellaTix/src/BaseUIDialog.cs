/*
 * Dialogs show by activating their GameObject; dismissing deactivates it first, then raises
 * EventDismiss for any subscribers.
 */
using UnityEngine;
using System;
using SellaTix;

public class BaseUIDialog : MonoBehaviour, IDismissable
{

    public event System.Action EventDismiss;

    public virtual void Dismiss()
    {
        this.gameObject.SetActive(false);
        // Skips raising when no handler is subscribed.
        if (this.EventDismiss != null)
        {
            this.EventDismiss();
        }
    }

    public virtual void Show ()
    {
        this.gameObject.SetActive(true);
    }
}
