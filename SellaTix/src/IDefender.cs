/*
 * Exposes one EventHandler event, EventHit, that listeners subscribe to.
 */
using System;

public interface IDefender
{
    event EventHandler EventHit;
}
