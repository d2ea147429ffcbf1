/*
 * Shows an icon entry for a talisman that lights a highlight and raises EventSelected when
 * selected; Deselect only hides the highlight and raises nothing.
 */
using UnityEngine;
using System;
using HeavyDutyInspector;

public class TalismanGUI : TalismanViewBase
{
	public UI2DSprite IconSprite;

	[SerializeField]
	protected UISprite _Highlight;

#region EventSelected
	protected event EventHandler _EventSelected;
	public event EventHandler EventSelected
	{
		add
		{
			// Removing the handler before adding it means a handler subscribed twice is still
			// called only once per Select.
			_EventSelected -= value;
			_EventSelected += value;
		}

		remove
		{
			_EventSelected -= value;
		}
	}
#endregion

#region Bind
	public override void Bind()
	{
		base.Bind();
	}
#endregion

	public void Select()
	{
		if (null != _Highlight)
			_Highlight.gameObject.SetActive(true);
		
		if (null != _EventSelected)
			_EventSelected(this, EventArgs.Empty);
	}

	public void Deselect()
	{
		if (null != _Highlight)
			_Highlight.gameObject.SetActive(false);
	}
}
