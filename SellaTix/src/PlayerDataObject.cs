using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Makes the asset creatable from the Unity Create menu so one shared instance can be referenced by
/// scenes.
/// </summary>
[CreateAssetMenu(fileName="PlayerDataAsset", menuName="#!/PlayerData", order=1)] 

public class PlayerDataObject : ScriptableObject
{
    public string							PlayFabId; 		// Logged in User PlayFab ID
    public string 							SessionTicket; 	// Logged in User Session Ticket
    public UserAccountInfo 					AccountInfo; 	// Logged in User Account Information
    public Dictionary<string, UserDataRecord> UserData; 	// Logged in User Data, where we store items like Save data, character data
    public List<ItemInstance> 				Inventory; 		// Logged in User Inventory
    public Dictionary<string, int> 			VirtualCurrency; // Logged in User Virtual Currency (game coins, etc)
    public Dictionary<string, string> 		TitleData; 		// Game Configuration specific to our game, like object lifetime, etc. This is Game Manager Data
    public List<CatalogItem> 				Catalog = new List<CatalogItem>(); // A list of all The catalog items in our game catalog (used to determine what items the user can buy, and info about those items like their VC cost)
    public Dictionary<string, List<StoreItem>> Stores = new Dictionary<string, List<StoreItem>>(); // A list of game catalog items, used by our user to buy items with VC. This would be what our in-game store refers to.

    /// <summary>
    /// Clears only the signed-in fields; TitleData, Catalog and Stores keep their contents across a
    /// reset.
    /// </summary>
    public void Reset()
    {
    		PlayFabId = string.Empty;
    		SessionTicket = string.Empty;
    		AccountInfo = new UserAccountInfo();
    		UserData = new Dictionary<string, UserDataRecord>();
    		Inventory = new List<ItemInstance>();
    		VirtualCurrency = new Dictionary<string,int>();
    }
}
