/*
 * Subclasses override the four virtual methods and call the base version to notify subscribers,
 * while outside code subscribes through the public events, which wrap protected backing events.
 * The two static coroutines let a caller yield until a task finishes or steps forward, then run an
 * optional callback.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base for tutorial steps: raises begin, finish, next and previous events for listeners.
/// </summary>
public class GameTask : MonoBehaviour
{
    protected event EventHandler _EventBegin;
    protected event EventHandler _EventFinish;
    protected event EventHandler _EventNext;
    protected event EventHandler _EventPrevious;

    public event EventHandler EventBegin
    {
        add
        {
            // Removing before adding makes each handler subscribe at most once, so repeated
            // subscription never fires it twice.
            _EventBegin -= value;
            _EventBegin += value;
        }

        remove
        {
            _EventBegin -= value;
        }
    }
    public event EventHandler EventFinish
    {
        add
        {
            _EventFinish -= value;
            _EventFinish += value;
        }

        remove
        {
            _EventFinish -= value;
        }
    }
    public event EventHandler EventNext
    {
        add
        {
            _EventNext -= value;
            _EventNext += value;
        }

        remove
        {
            _EventNext -= value;
        }
    }
    public event EventHandler EventPrevious
    {
        add
        {
            _EventPrevious -= value;
            _EventPrevious += value;
        }

        remove
        {
            _EventPrevious -= value;
        }
    }

    public virtual void Begin()
    {
        // An event with no subscribers is null, so invoking it without this check would throw.
        if (null != _EventBegin)
        {
            _EventBegin.Invoke(this, EventArgs.Empty);
        }
    }

    public virtual void Finish()
    {
        if (null != _EventFinish)
        {
            _EventFinish.Invoke(this, EventArgs.Empty);
        }
    }

    public virtual void Next()
    {
        if (null != _EventNext)
        {
            _EventNext.Invoke(this, EventArgs.Empty);
        }
    }

    public virtual void Previous()
    {
        if (null != _EventPrevious)
        {
            _EventPrevious.Invoke(this, EventArgs.Empty);
        }
    }

    // Static Functions
    public static IEnumerator WaitFinish(GameTask task, Action post = null)
    {
        // The lambda captures this local, so raising EventFinish from anywhere flips it and ends
        // the loop below.
        var done = false;
        EventHandler handler = (o, e) =>
        {
            done = true;
        };
        task.EventFinish += handler;

        // Polls once per frame; if the task never finishes, the coroutine never completes.
        while (!done)
        {
            yield return null;
        }
        // The handler is removed before post runs, so a callback that finishes the task again does
        // not touch this wait.
        task.EventFinish -= handler;

        if (null != post)
        {
            post.Invoke();
        }
    }

    /// <summary>
    /// Same pattern as WaitFinish but keyed to EventNext, e.g. completing when a TextSequence
    /// advances one string.
    /// </summary>
    public static IEnumerator WaitNext(GameTask task, Action post = null)
    {
        var done = false;
        EventHandler handler = (o, e) =>
        {
            done = true;
        };
        task.EventNext += handler;

        while (!done)
        {
            yield return null;
        }
        task.EventNext -= handler;

        if (null != post)
        {
            post.Invoke();
        }
    }
}
