/*
 * A drawer menu for the player. The drawer's open state lives in the _DrawerHandle toggle, and
 * ToggleDrawer plays or reverses the drawer and ad tweens and raises EventExpand or EventCollapse.
 * The tabs are UIToggles: the first is the inventory and the second is the upgrade tab. The drawer
 * collapses when the player dies.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PlayerMenuHUD : PlayerViewBase
{
	[SerializeField]
	protected UIToggle _DrawerHandle;
	[SerializeField]
	protected UITweener _DrawerTween;
	[SerializeField]
	protected UIToggle[] _Tabs;
	[SerializeField]
	protected UITweener _AdTween;
	[SerializeField]
	protected UITexture _InPlayTexture;
	[SerializeField]
	protected UILabel _InPlayLabel;
	[SerializeField]
	protected UITexture _MoreGamesTexture;
	[SerializeField]
	protected UITexture _MoreGamesEdgeCover;
	
	protected string _MoreGamesAdURL;
	
	public event EventHandler EventExpand;
	public event EventHandler EventCollapse;
	public event EventHandler EventTab;

	public override void Bind ()
	{
		base.Bind ();
	}
	IEnumerator ChangeBanner(){
		yield return new WaitForSeconds(30);
		// Restarts itself by name every 30 seconds, so the loop keeps running until it is stopped.
		StartCoroutine("ChangeBanner");
	}
	
	public void OnMoreGamesAdClicked(){

    }
	
	public bool Expanded
	{
		get{ return _DrawerHandle.value; }
		// Writes only on change, so setting the current value again does not disturb the toggle.
		set{ if(_DrawerHandle.value != value) _DrawerHandle.value = value; }
	}
	
	public Transform HandleObject{ get{ return _DrawerHandle.transform; } }
	public Transform UpgradeTabObject{ get{ return _Tabs[1].transform; } }
	
	public int ActiveTabIndex
	{
		get
		{
			// Returns the index of the first active tab, or -1 when no tab is on.
			for(int i = 0, len = _Tabs.Length; i < len; i++)
			{ if(_Tabs[i].value) return i; }
			return -1;
		}
	}
	
	public Dictionary<UIToggle, Transform> GetTabDict ()
	{
		var r = new Dictionary<UIToggle, Transform>();
		foreach(var tab in _Tabs)
		{ r[tab] = tab.GetComponent<UIToggledObjects>().activate[0].transform; }
		return r;
	}
	
	public override void StateChanged (States value)
	{
		switch(value)
		{
		case States.Dead: Collapse(); break;
		}
		
		base.StateChanged (value);
	}
	
	public void Expand ()
	{
		Expanded = true;
	}
	
	public void Collapse ()
	{
		Expanded = false;
	}
	
	public void ToggleDrawer ()
	{
		if(_DrawerHandle.value)
		{
			_DrawerTween.PlayForward();
			_AdTween.PlayForward();
			_MoreGamesEdgeCover.gameObject.SetActive(false);
			if(null != EventExpand) EventExpand(this, EventArgs.Empty);
		}
		else
		{
			// UIToggle.current is cleared while the inventory tab is switched on and then
			// restored, so that change runs with no current toggle and the caller keeps its own
			// value.
			var tabKey = UIToggle.current;
			UIToggle.current = null;
			ShowInventory();
			UIToggle.current = tabKey;
			// Collapsing is deferred instead of reversing the tweens immediately.
			StartCoroutine(DelayedCollapse());
			_MoreGamesEdgeCover.gameObject.SetActive(true);
			if(null != EventCollapse) EventCollapse(this, EventArgs.Empty);
		}
	}
	
	protected IEnumerator DelayedCollapse ()
	{
		while(null != UIToggle.current) yield return null;
		yield return null;
		_DrawerTween.PlayReverse();
		_AdTween.PlayReverse();
	}
	
	public void ShowInventory ()
	{ _Tabs[0].value = true; }
	
	public void NotifyTab ()
	{ if(null != EventTab) EventTab(this, EventArgs.Empty); }
}
