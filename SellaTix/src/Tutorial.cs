/*
 * Abstract base for scripted tutorials. Awake prefixes the keys of localized messages with an
 * input-device tag. Begin starts the Sequence coroutine. Subclasses override Sequence and use
 * ShowMessage, WaitForEvent and WaitForCommand to wait on game events between messages.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class Tutorial : GameTask
{
    [SerializeField]
    protected TextSequence[] _Messages;

    protected virtual void Awake()
    {
        // deviceMode is fixed to Touchscreen here, so the prefix is always "tut1_".
        InputDevice deviceMode = InputDevice.Touchscreen;
        string key = string.Empty;

        switch (deviceMode)
        {
            case InputDevice.Touchscreen:
                key = "tut1_";
                break;
            case InputDevice.Gamepad:
                key = "tut2_";
                break;
        }

        foreach (TextSequence x in _Messages)
        {
            if (!x.Localized)
            {
                continue;
            }

            int count = x.Sequence.Length;
            for (int i = 0; i < count; i++)
            {
                // For example, the key "intro" becomes "tut1_intro".
                x.Sequence[i] = string.Format("{0}{1}", key, x.Sequence[i]);
            }
        }
    }

    public override void Begin()
    {
        StartCoroutine(Sequence());

        base.Begin();
    }

    /// <summary>
    /// Returns null when the index is past the end, while a negative index throws. When click is
    /// true, the message becomes InputManager's active text.
    /// </summary>
    protected TextSequence ShowMessage(int index, bool click = true)
    {
        if (index >= _Messages.Length)
        {
            return null;
        }

        if (click)
        {
            MonoSingleton<InputManager>.Singleton._ActiveText = _Messages[index];
        }

        _Messages[index].gameObject.SetActive(true);
        return _Messages[index];
    }

    /// <summary>
    /// The caller subscribes the supplied handler to an event. The coroutine then yields one frame
    /// at a time until that event fires. The handler is never unsubscribed here.
    /// </summary>
    protected IEnumerator WaitForEvent(Action<EventHandler> sub)
    {
        var done = false;
        sub.Invoke((object o, EventArgs e) =>
        {
            done = true;
        });

        while (!done)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Same pattern as WaitForEvent, but for a CommandEvent that takes no arguments.
    /// </summary>
    protected IEnumerator WaitForCommand(Action<CommandEvent> sub)
    {
        var done = false;
        sub.Invoke(() =>
        {
            done = true;
        });

        while (!done)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The default sequence finishes at once and destroys the tutorial's GameObject.
    /// </summary>
    protected virtual IEnumerator Sequence()
    {
        Finish();
        Destroy(gameObject);
        yield break;
    }
}
