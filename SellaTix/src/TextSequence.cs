/*
 * A GameTask that shows the Sequence strings one at a time in a UILabel, with _Current as the
 * index. Begin shows the first string. Next and Previous step through the strings, and stepping
 * past the last one calls Finish. AutoNext adds a timed advance that also hands InputManager's
 * active text to this sequence after a minimum delay.
 */
using UnityEngine;
using System.Collections;

public class TextSequence : GameTask
{
    public bool Localized = false;
    public bool AutoStart = false;
    public bool AutoDisable = false;
    public string[] Sequence;

    protected UILabel _Label;
    protected int _Current;
    protected IEnumerator _AutoNextLoop;

    // Use this for initialization
    void Awake()
    {
        _Label = GetComponent<UILabel>();
        // -1 marks a sequence that has not begun. Begin resets the index to 0.
        _Current = -1;

        if (Localized)
        {
            int count = Sequence.Length;
            for (int i = 0; i < count; i++)
            {
                // When Localized is set, each entry is treated as a localization key and replaced
                // in place, so after Awake the array holds display text.
                Sequence[i] = HBLocalization.GetLocalText(Sequence[i]);
            }
        }
    }

    void Start()
    {
        if (AutoStart)
        {
            Begin();
        }
    }

    public override void Begin()
    {
        _Current = 0;
        Display();

        base.Begin();
    }

    public override void Finish()
    {
        if (AutoDisable)
        {
            gameObject.SetActive(false);
        }

        base.Finish();
    }

    public override void Next()
    {
        _Current++;

        if (null != _AutoNextLoop)
        {
            StopCoroutine(_AutoNextLoop);
        }

        // The Next event runs before displaying, and past the end Display calls Finish after it, so
        // listeners see Next before Finish.
        base.Next();
        Display();
    }

    public override void Previous()
    {
        _Current--;
        Display();

        base.Previous();
    }

    public void Display()
    {
        if (null == Sequence)
        {
            return;
        }

        int count = Sequence.Length;
        // Past the end, Finish runs and _Current is left past the end. A later Previous steps back
        // from there into range.
        if (_Current >= count)
        {
            Finish();
            return;
        }
        
        if (count > 0)
        {
            // Clamping covers Previous at the start. For example, _Current 0 becomes -1 and is
            // clamped back to 0, so the first line stays shown.
            _Current = Mathf.Clamp(_Current, 0, count - 1);
            _Label.text = Sequence[_Current];
        }
    }

    /// <summary>
    /// Stops any pending auto-advance and clears the active text, so input cannot advance this
    /// sequence during the minimum wait.
    /// </summary>
    public void AutoNext(float min, float max)
    {
        if (null != _AutoNextLoop)
        {
            StopCoroutine(_AutoNextLoop);
        }
        
        MonoSingleton<InputManager>.Singleton._ActiveText = null;
        _AutoNextLoop = AutoNextStep(min, max);

        StartCoroutine(_AutoNextLoop);
    }

    /// <summary>
    /// For example, with min 1 and max 3, input is blocked for 1 second, enabled, and then Next
    /// fires after 2 more seconds. When max is not greater than min, no automatic Next happens.
    /// </summary>
    protected IEnumerator AutoNextStep(float min, float max)
    {
        var timer = min;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        MonoSingleton<InputManager>.Singleton._ActiveText = this;

        timer = max - min;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        if (max > min)
        {
            Next();
        }
    }
}
