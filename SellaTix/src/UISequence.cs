/*
 * Runs a list of events one after another, each after its matching delay, then waits PostDelay
 * seconds, resets and finishes. Update advances the sequence once per frame unless paused, so
 * Pause freezes both the delays and the event stepping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISequence : GameTask 
{
	// True will immediately play, false will only play when called
	public bool AutoPlay;

	[HideInInspector]
	public List<float> Delays = new List<float>();

	[HideInInspector]
	public List<EventDelegate> Sequence = new List<EventDelegate>();

	protected int _Current = 0;

	// Number of seconds to wait after the sequence is complete before finishing
	public float PostDelay = 0;

	protected bool _Paused = false;
	protected IEnumerator _TimerLoop, _SequenceLoop;

	private void Start ()
	{
		if (AutoPlay)
			Play ();
	}
	private void Update ()
	{
		if (!_Paused)
			HBUtils.AdvanceCoroutine (ref _SequenceLoop);
	}
	protected IEnumerator TimerStep (float duration)
	{
		float timer = duration;
		// Counts down scaled frame time; for example, a 0.5 second delay at 60 frames per second
		// ends after about 30 frames.
		while (timer > 0) {
			timer -= Time.deltaTime;
			yield return null;
		}
	}
	
	protected IEnumerator SequenceStep ()
	{
		int delayCt = Delays.Count;
		int eventCt = Sequence.Count;

		while (_Current < eventCt) {
			// An event whose index is past the end of Delays gets no new timer.
			if (_Current < delayCt) {
				_TimerLoop = TimerStep (Delays [_Current]);
			}
			while (_TimerLoop != null) {
				yield return HBUtils.AdvanceCoroutine (ref _TimerLoop);
			}
			Sequence [_Current].Execute ();
			_Current++;
		}
		_TimerLoop = TimerStep (PostDelay);
		while (_TimerLoop != null) {
			yield return HBUtils.AdvanceCoroutine (ref _TimerLoop);
		}
		// Resetting before Finish lets a later Play start again from the first event.
		Reset ();
		Finish ();
	}

	public void Play ()
	{
		_Paused = false;
		if (_SequenceLoop == null)
			_SequenceLoop = SequenceStep ();
	}
	public void Pause ()
	{
		_Paused = true;
	}
	public void Reset ()
	{
		_SequenceLoop = null;
		_TimerLoop = null;
		_Current = 0;
	}
}
