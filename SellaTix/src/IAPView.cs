/*
 * Sells gem packs through in-app purchases. A BuyGemPack button records the product index and the
 * gem count parsed from its app ID, then opens a confirmation dialog. ConfirmIAP starts WaitBuy on
 * the active scene manager and closes the dialog. The purchase manager reports the result to
 * OnPurchase, which shows a success or failure alert that closes itself after five seconds. While
 * _IAPBusy is set, the dialog cannot be reopened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;

public class IAPView : BaseGameViewBase
{
	[SerializeField]
	protected GameObject _IAPDialog;
	[SerializeField]
	protected string[] _IAPAppIDs;
	[SerializeField]
	protected float[] _IAPCosts;
	[SerializeField]
	protected UILabel[] _IAPCostLabels;
	[SerializeField]
	protected UILabel _IAPInfo;
	[SerializeField]
	protected UILabel _IAPAlert;

	protected int _CurrentIAP;
	protected int _GemsPending;
	protected bool _IAPBusy;
	protected Dictionary<string, UILabel> _LabelDict;
	private IEnumerator _ActiveTimer;

#region Bind
	public override void Bind()
	{
		base.Bind();
	}
#endregion

#region Base Hooks
	public override void GameStateChanged(GameStates value)
	{
		switch (value)
		{
		case GameStates.Shutdown:
			StopAllCoroutines();
			CloseIAP();
			break;
		}

		base.GameStateChanged(value);
	}
#endregion

#region Mono
	public override void Awake()
	{
		_LabelDict = new Dictionary<string, UILabel>();
		
		int iapAppCount = _IAPAppIDs.Length;
		for (int i = 0; i < iapAppCount; ++i)
		{
			// IDs and cost labels are paired by index, so the label array must be at least as long
			// as the ID array; a repeated ID makes Dictionary.Add throw.
			_LabelDict.Add(_IAPAppIDs[i], _IAPCostLabels[i]);
		}

		HBPurchaseManager.Singleton.EventPurchaseComplete += OnPurchase;
	}
#endregion

	protected IEnumerator WaitBuy()
	{
		_IAPBusy = true;
		_IAPDialog.SetActive(false);
		PlayerHUD.Singleton.BlockPanels(true);
		PlayerHUD.Singleton.BlockTabs(true);

		// The HUD stays blocked until the enumerator returned by BeginIAP finishes; both this
		// method and OnPurchase clear _IAPBusy.
		yield return HBPurchaseManager.BeginIAP(_CurrentIAP);
		
		PlayerHUD.Singleton.BlockPanels(false);
		PlayerHUD.Singleton.BlockTabs(false);
		_IAPBusy = false;
	}

#region Event Listeners
	protected void OnPurchase(bool success)
	{
		string msg = HBLocalization.GetLocalText(success ? "iap_success" : "iap_failure");
		_IAPAlert.text = string.Format(msg, _GemsPending);
		ShowIAPAlert();
		_IAPBusy = false;
	}
#endregion

#region Actions
	public void OpenIAP()
	{
		if (_IAPBusy)
			return;

		_IAPInfo.gameObject.SetActive(false);
		DisplayIAPDialog(true);
	}

	public void CloseIAP()
	{
		DisplayIAPDialog(false);
	}

	public void ConfirmIAP()
	{
		// The coroutine runs on the scene manager rather than on this component, so deactivating
		// this view does not stop it.
		GameManager.ActiveSceneManager.StartCoroutine(WaitBuy());
		CloseIAP();
	}
#endregion

	protected void QueueGemPack(int prodIndex)
	{
		_CurrentIAP = prodIndex;
		string appID = _IAPAppIDs[_CurrentIAP];
		// An ID such as "gems500" becomes "500", giving 500 pending gems for the alert text;
		// int.Parse throws if anything other than a number remains.
		appID = appID.Replace("gems", string.Empty);
		_GemsPending = int.Parse(appID);
		OpenIAP();
	}

	public void BuyGemPack01()
	{
		QueueGemPack(0);
	}

	public void BuyGemPack02()
	{
		QueueGemPack(1);
	}

	public void BuyGemPack03()
	{
		QueueGemPack(2);
	}

	public void BuyGemPack04()
	{
		QueueGemPack(3);
	}

	public void BuyGemPack05()
	{
		QueueGemPack(4);
	}

	protected void DisplayIAPDialog(bool active)
	{
		_IAPDialog.SetActive(active);
		PlayerHUD.Singleton.BlockPanels(active);
		PlayerHUD.Singleton.BlockTabs(active);
	}

	protected void ShowIAPAlert()
	{
		_IAPAlert.gameObject.SetActive(true);

		// This feature is so rare, only one should need to run at a time
		if (null != _ActiveTimer)
			GameManager.ActiveSceneManager.StopCoroutine(_ActiveTimer);
		
		// Spin it up again
		_ActiveTimer = TimedCloseIAPAlert(5.0f);
		// Keeping the enumerator lets the next alert stop this timer, so each new alert gets its
		// full five seconds.
		GameManager.ActiveSceneManager.StartCoroutine(_ActiveTimer);
	}

	public void CloseIAPAlert()
	{
		_IAPAlert.gameObject.SetActive(false);
	}

	private IEnumerator TimedCloseIAPAlert(float duration)
	{	// NOTE: This should always be a friendly game-scene dependent coroutine
		float timer = duration;
		
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		
		CloseIAPAlert();
	}
}
