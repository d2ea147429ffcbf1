using System.Collections;
using UnityEngine;

public class LocalizedLabel : MonoBehaviour 
{
	[SerializeField]
	protected string _ID;

	protected UILabel _Label;

	protected virtual void Awake ()
	{
		_Label = GetComponent<UILabel>();
		StartCoroutine(DelayedText());
	}

	// Added a delay so that custom inherited classes can have their own Awake/Start
	// methods.
	protected IEnumerator DelayedText ()
	{
		// Waiting until the end of the frame lets subclasses run their Awake and Start before the
		// text is set.
		yield return new WaitForEndOfFrame();
		if(null != _Label)
			_Label.text = HBLocalization.GetLocalText(_ID);
	}
}
