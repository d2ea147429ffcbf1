/*
 * Exposes one EventHandler event, EventAttack, that listeners subscribe to.
 */
using System;

public interface IAttacker
{
    event EventHandler EventAttack;
}
