/*
 * Exposes one EventHandler event, EventDeath, that listeners subscribe to.
 */
using System;

public interface IMortal
{
    event EventHandler EventDeath;
}
