using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections;

/// <summary>
/// Buys the gem packs through Unity IAP and credits the gems of each paid purchase to the game.
/// </summary>
public class HBPurchaseManager : MonoSingleton<HBPurchaseManager>, IStoreListener
{
	/// <summary>
	/// Product ids by pack index, in the order of IAPView's _IAPAppIDs; each id is "gems" followed
	/// by the number of gems it gives.
	/// </summary>
	public static readonly string[] ProductIDs = { "gems100", "gems500", "gems1000", "gems2500", "gems5000" };

	public event Action<bool> EventPurchaseComplete;

	protected BaseGameViewModel _Game;
	protected IStoreController _Controller;
	protected bool _Busy;

	public static void InitIAP(BaseGameViewModel game)
	{
		Singleton._Game = game;
		if (null != Singleton._Controller)
			return;

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in ProductIDs)
			builder.AddProduct(id, ProductType.Consumable);
		UnityPurchasing.Initialize(Singleton, builder);
	}

	/// <summary>
	/// Starts buying the pack and yields until the store answers; fails at once when the store is
	/// not initialized.
	/// </summary>
	public static IEnumerator BeginIAP(int productIndex)
	{
		var self = Singleton;
		if (null == self._Controller)
		{
			self.Complete(false);
			yield break;
		}

		self._Busy = true;
		self._Controller.InitiatePurchase(ProductIDs[productIndex]);
		while (self._Busy)
			yield return null;
	}

	protected void Complete(bool success)
	{
		_Busy = false;
		if (null != EventPurchaseComplete)
			EventPurchaseComplete(success);
	}

#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		_Controller = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning("IAP initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string id = e.purchasedProduct.definition.id;
		_Game.RewardGems(int.Parse(id.Replace("gems", string.Empty)));
		Complete(true);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.LogWarning("IAP purchase failed: " + product.definition.id + " " + reason);
		Complete(false);
	}
#endregion
}
