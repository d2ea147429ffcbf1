// Stand-in for the PlayFab client SDK (namespace PlayFab): the client calls the game makes, answered
// by the in-process PlayFabServer. Callbacks run synchronously, inside the call, before it returns
// (the real client calls them on a later frame; the game's boot polls isLoggedIn() either way).
// A session belongs to the data folder it was made in: after a switch to another folder (a fresh
// engine) the client is logged out.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId = "A1B2";
	}

	public enum PlayFabErrorCode { InvalidParams, NotAuthenticated, AccountNotFound, InvalidFacebookToken, StoreNotFound }

	public class PlayFabError
	{
		public int HttpCode;
		public PlayFabErrorCode Error;
		public string ErrorMessage;

		public string GenerateErrorReport()
		{
			return string.Format("{0} ({1}): {2}", Error, HttpCode, ErrorMessage);
		}

		public override string ToString()
		{
			return GenerateErrorReport();
		}
	}

	public static class PlayFabClientAPI
	{
		static string _playFabId, _sessionTicket, _sessionPath;

		public static bool IsClientLoggedIn()
		{
			return _sessionTicket != null && _sessionPath == UnityEngine.Application.persistentDataPath;
		}

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Login("AndroidDeviceId:" + request.AndroidDeviceId, string.IsNullOrEmpty(request.AndroidDeviceId), request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback);
		}

		public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Login("IOSDeviceId:" + request.DeviceId, string.IsNullOrEmpty(request.DeviceId), request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			// No Facebook here to check a token against: an empty one is refused, any other names the account.
			if (string.IsNullOrEmpty(request.AccessToken)) { Fail(errorCallback, 400, PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook token"); return; }
			Login("Facebook:" + request.AccessToken, false, request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback);
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			Login("CustomId:" + request.CustomId, string.IsNullOrEmpty(request.CustomId), request.CreateAccount == true, request.InfoRequestParameters, resultCallback, errorCallback);
		}

		/// <summary>
		/// The request's TitleId is never read here. PlayFab's client fills a missing one from
		/// PlayFabSettings.TitleId and refuses the call when neither is set.
		/// </summary>
		static void Login(string login, bool noId, bool createAccount, GetPlayerCombinedInfoRequestParams info, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (noId) { Fail(errorCallback, 400, PlayFabErrorCode.InvalidParams, "Invalid input parameters"); return; }
			var server = PlayFabServer.Load();
			string playFabId;
			bool created = false;
			if (!server.Logins.TryGetValue(login, out playFabId))
			{
				if (!createAccount) { Fail(errorCallback, 400, PlayFabErrorCode.AccountNotFound, "User not found"); return; }
				playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
				server.Accounts[playFabId] = new PlayFabServer.Account { PlayFabId = playFabId, Created = DateTime.UtcNow };
				server.Logins[login] = playFabId;
				server.Save();
				created = true;
			}
			var account = server.Accounts[playFabId];
			_playFabId = playFabId;
			_sessionTicket = playFabId + "-" + Guid.NewGuid().ToString("N");
			_sessionPath = UnityEngine.Application.persistentDataPath;

			var payload = new GetPlayerCombinedInfoResultPayload();
			if (info != null)
			{
				if (info.GetUserAccountInfo) payload.AccountInfo = new UserAccountInfo { PlayFabId = playFabId, Created = account.Created };
				// The payload hands out the stored account's own dictionaries and lists. Changing
				// them changes the account until its next save. PlayFab instead gives fresh
				// objects parsed from each response.
				if (info.GetUserData) payload.UserData = account.Data;
				if (info.GetTitleData) payload.TitleData = server.TitleData;
				if (info.GetUserVirtualCurrency) payload.UserVirtualCurrency = account.VirtualCurrency;
				if (info.GetUserInventory) payload.UserInventory = account.Inventory;
			}
			if (resultCallback != null) resultCallback(new LoginResult { PlayFabId = playFabId, SessionTicket = _sessionTicket, NewlyCreated = created, InfoResultPayload = payload });
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer server;
			var account = Session(errorCallback, out server);
			if (account == null) return;
			// Any number of keys and any value size are accepted here, unlike PlayFab, which
			// limits how many keys one request may write.
			if (request.Data != null)
				foreach (var kv in request.Data)
				{
					if (kv.Value == null) account.Data.Remove(kv.Key);
					else account.Data[kv.Key] = new UserDataRecord { Value = kv.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
				}
			account.DataVersion++;
			server.Save();
			if (resultCallback != null) resultCallback(new UpdateUserDataResult { DataVersion = account.DataVersion });
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer server;
			var account = Session(errorCallback, out server);
			if (account == null) return;
			var data = new Dictionary<string, UserDataRecord>();
			foreach (var kv in account.Data)
				if (request.Keys == null || request.Keys.Contains(kv.Key)) data.Add(kv.Key, kv.Value);
			if (resultCallback != null) resultCallback(new GetUserDataResult { Data = data, DataVersion = account.DataVersion });
		}

		public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer server;
			var account = Session(errorCallback, out server);
			if (account == null) return;
			// Only an empty name is refused here. PlayFab also rejects event names that break its
			// naming rules.
			if (string.IsNullOrEmpty(request.EventName)) { Fail(errorCallback, 400, PlayFabErrorCode.InvalidParams, "Invalid input parameters"); return; }
			var e = new PlayFabServer.PlayerEvent { EventId = Guid.NewGuid().ToString("N"), PlayFabId = account.PlayFabId, EventName = request.EventName, Timestamp = DateTime.UtcNow, Body = request.Body };
			server.Events.Add(e);
			server.Save();
			if (resultCallback != null) resultCallback(new WriteEventResponse { EventId = e.EventId });
		}

		public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer server;
			if (Session(errorCallback, out server) == null) return;
			List<StoreItem> store;
			if (request.StoreId == null || !server.Stores.TryGetValue(request.StoreId, out store)) { Fail(errorCallback, 400, PlayFabErrorCode.StoreNotFound, "Store not found"); return; }
			if (resultCallback != null) resultCallback(new GetStoreItemsResult { CatalogVersion = request.CatalogVersion, StoreId = request.StoreId, Store = store });
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer server;
			if (Session(errorCallback, out server) == null) return;
			List<CatalogItem> catalog;
			// A null CatalogVersion gives an empty catalog here, while PlayFab then returns the
			// title's primary catalog.
			if (request.CatalogVersion == null || !server.Catalogs.TryGetValue(request.CatalogVersion, out catalog)) catalog = new List<CatalogItem>();
			if (resultCallback != null) resultCallback(new GetCatalogItemsResult { Catalog = catalog });
		}

		static PlayFabServer.Account Session(Action<PlayFabError> errorCallback, out PlayFabServer server)
		{
			server = null;
			// Calling while logged out reaches errorCallback as a 401 here. PlayFab's Unity client
			// throws a PlayFabException before sending anything.
			if (!IsClientLoggedIn()) { Fail(errorCallback, 401, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method"); return null; }
			server = PlayFabServer.Load();
			PlayFabServer.Account account;
			if (!server.Accounts.TryGetValue(_playFabId, out account)) Fail(errorCallback, 400, PlayFabErrorCode.AccountNotFound, "User not found");
			return account;
		}

		static void Fail(Action<PlayFabError> errorCallback, int httpCode, PlayFabErrorCode code, string message)
		{
			var error = new PlayFabError { HttpCode = httpCode, Error = code, ErrorMessage = message };
			if (errorCallback != null) errorCallback(error);
			else UnityEngine.Debug.LogWarning(error.GenerateErrorReport());
		}
	}
}
