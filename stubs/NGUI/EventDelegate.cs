// Stand-in for NGUI: EventDelegate, a call that a button, toggle or sequence keeps: either a C#
// callback, or a target behaviour and the name of one of its parameterless methods (as wired in scenes).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		bool takesArg;
		MethodInfo m = EngineLoop.FindMethod(target.GetType(), methodName, 0, out takesArg);
		if (m != null && !takesArg) { m.Invoke(target, null); return true; }
		Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		return false;
	}

	// Runs each delegate of the list in order; the list may change while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}
}
