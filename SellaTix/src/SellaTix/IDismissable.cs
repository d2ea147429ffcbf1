/*
 * Pairs a Dismiss call with an EventDismiss event that takes no arguments.
 */
using System;

namespace SellaTix
{
    public interface IDismissable
    {
        event Action EventDismiss;
        void Dismiss();
    }
}
