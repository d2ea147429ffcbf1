// Stand-in for the PlayFab client SDK's models (PlayFab.ClientModels): the requests, results and
// data types that the game builds or reads, with the members it uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	/// <summary>
	/// Only Private is defined in this stub, while PlayFab's UserDataPermission also has Public.
	/// </summary>
	public enum UserDataPermission { Private }

	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo, GetUserData, GetTitleData, GetUserVirtualCurrency, GetUserInventory;
	}

	public class LoginWithAndroidDeviceIDRequest
	{
		public string TitleId, AndroidDevice, AndroidDeviceId, OS;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithIOSDeviceIDRequest
	{
		public string TitleId, DeviceModel, DeviceId, OS;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithFacebookRequest
	{
		public string TitleId, AccessToken;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginWithCustomIDRequest
	{
		public string TitleId, CustomId;
		public bool? CreateAccount;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
		public Dictionary<string, UserDataRecord> UserData;
		public Dictionary<string, string> TitleData;
		public List<ItemInstance> UserInventory;
		public Dictionary<string, int> UserVirtualCurrency;
	}

	public class LoginResult
	{
		public string PlayFabId, SessionTicket;
		public bool NewlyCreated;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class UserAccountInfo
	{
		public string PlayFabId;
		public DateTime Created;
	}

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	/// <summary>
	/// This type is empty in the stub, while PlayFab's ItemInstance carries fields such as ItemId
	/// and ItemInstanceId, so inventories read here hold no item details.
	/// </summary>
	public class ItemInstance { }

	public class CatalogItem { }

	public class StoreItem { }

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}

	public class UpdateUserDataResult { public uint DataVersion; }

	public class GetUserDataRequest { public List<string> Keys; }

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
	}

	public class WriteClientPlayerEventRequest
	{
		public string EventName;
		public Dictionary<string, object> Body;
	}

	public class WriteEventResponse { public string EventId; }

	public class GetStoreItemsRequest { public string CatalogVersion, StoreId; }

	public class GetStoreItemsResult
	{
		public string CatalogVersion, StoreId;
		public List<StoreItem> Store;
	}

	public class GetCatalogItemsRequest { public string CatalogVersion; }

	public class GetCatalogItemsResult { public List<CatalogItem> Catalog; }
}
