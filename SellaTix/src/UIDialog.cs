/*
 * A message dialog whose Message reads and writes its label, and a confirm dialog that raises
 * EventConfirm and then dismisses itself.
 */
using System;
using SellaTix;
using UnityEngine;

public class UIConfirmDialog : UIMessageDialog, IConfirmable
{
	public event Action EventConfirm;

	public virtual void Confirm ()
	{
		if (EventConfirm != null)
			EventConfirm ();
	
		Dismiss ();
	}
}

public class UIMessageDialog : BaseUIDialog, IMessage
{
    [SerializeField]
    protected UILabel _MessageDisplay = null;
    public string Message
    {
        get { return _MessageDisplay.text; }
        set { _MessageDisplay.text = value; }
    }
}
