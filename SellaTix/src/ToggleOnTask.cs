/*
 * Mirrors a GameTask's step index onto a set of GameObjects: Begin shows the first one, Next and
 * Previous move which one is active, and Finish hides them all. It listens to _Task, or to a
 * GameTask on the same object when _Task is unset. With _Once, it unsubscribes after the first
 * Finish.
 */
using UnityEngine;
using System;

public class ToggleOnTask : MonoBehaviour
{
    [SerializeField]
    protected GameTask _Task;
    [SerializeField]
    protected GameObject[] _Toggles;
    [SerializeField]
    protected bool _Once;

    protected int _Current;

    void Awake()
    {
        var task = null != _Task ? _Task : GetComponent<GameTask>();

        if (null == task)
        {
            return;
        }

        task.EventBegin += new EventHandler(OnTaskBegin);
        task.EventFinish += new EventHandler(OnTaskFinish);
        task.EventNext += new EventHandler(OnTaskNext);
        task.EventPrevious += new EventHandler(OnTaskPrev);
    }

    /// <summary>
    /// Only the object at _Current is active. An index of -1 or one past the end deactivates every
    /// entry.
    /// </summary>
    void Toggle()
    {
        int count = _Toggles.Length;
        for (int i = 0; i < count; i++)
        {
            if (null != _Toggles[i])
            {
                _Toggles[i].SetActive(i == _Current);
            }
        }
    }

    private void OnTaskBegin(object sender, EventArgs e)
    {
        _Current = 0;
        Toggle();
    }

    private void OnTaskFinish(object sender, EventArgs e)
    {
        _Current = 0;

        int count = _Toggles.Length;
        for (int i = 0; i < count; i++)
        {
            if (null != _Toggles[i])
            {
                _Toggles[i].SetActive(false);
            }
        }

        if (_Once)
        {
            var task = null != _Task ? _Task : GetComponent<GameTask>();

            if (null == task)
            {
                return;
            }

            // Removing with new delegate instances works because delegates with the same target
            // and method compare equal.
            task.EventBegin -= new EventHandler(OnTaskBegin);
            task.EventFinish -= new EventHandler(OnTaskFinish);
            task.EventNext -= new EventHandler(OnTaskNext);
            task.EventPrevious -= new EventHandler(OnTaskPrev);
        }
    }
    
    private void OnTaskNext(object sender, EventArgs e)
    {
        _Current++;
        Toggle();
    }

    private void OnTaskPrev(object sender, EventArgs e)
    {
        _Current--;
        Toggle();
    }
}
