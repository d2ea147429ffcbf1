using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using LoginResult = PlayFab.ClientModels.LoginResult;

/// <summary>
/// Account layer kept as a scene singleton. Init must run before the static HasReward, because
/// HasReward reads the instance that Init stores in _instance.
/// </summary>
public class PlayFabManager : MonoSingleton<PlayFabManager>
{
    public enum LoginTypes { Desktop, Android, IOS, Facebook, Kongregate }
    public PlayerDataObject PlayerData;

    static PlayFabManager _instance;
    LoginTypes _loginType;

    public void Init()
    {
        _instance = this;
        PlayerData.Reset();
        GetLinkType();
        // Facebook and Kongregate logins are not started here. If either is the stored login type,
        // the player stays signed out until LoginPlayer is called from elsewhere.
        if (_loginType != LoginTypes.Facebook && _loginType != LoginTypes.Kongregate)
        {
            LoginPlayer();
        } 
    }
    
    public bool isLoggedIn()
    {
        return PlayFabClientAPI.IsClientLoggedIn();
    }

    protected override void OnDestroy()
    {
        PlayerData.Reset();
        base.OnDestroy();
    }

    public void LoginPlayer()
    {
        string deviceid = string.Empty;

        // The Android id is read through Java on an Android build only; other builds use the
        // device's own identifier.
#if UNITY_ANDROID && !UNITY_EDITOR
        // Get the Activity context
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
        deviceid = settingsSecure.CallStatic<string>("getString", contentResolver, "android_id");
        _loginType = LoginTypes.Android;
#else
        deviceid = SystemInfo.deviceUniqueIdentifier;
#if UNITY_IOS && !UNITY_EDITOR
        _loginType = LoginTypes.IOS;
#endif
#endif

        // A login type saved by an earlier run overrides the value set just above, so the
        // switch follows the stored choice.
        GetLinkType();

        var infoParams = new GetPlayerCombinedInfoRequestParams()
        {
            GetUserData = true,
            GetTitleData = true,
            GetUserVirtualCurrency = true,
            GetUserInventory = true
        };

        // Every branch passes the same infoParams, so a successful login brings user data, title
        // data, currency and inventory back in one round trip.
        switch (_loginType)
        {
            case LoginTypes.Android:
            PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                AndroidDevice = SystemInfo.deviceModel,
                AndroidDeviceId = deviceid,
                CreateAccount = true,
                OS = SystemInfo.operatingSystem,
                InfoRequestParameters = infoParams
            }, OnLoginResult, OnLoginError);
            break;
            case LoginTypes.IOS:
            PlayFabClientAPI.LoginWithIOSDeviceID(new LoginWithIOSDeviceIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                DeviceModel = SystemInfo.deviceModel,
                DeviceId = deviceid,
                CreateAccount = true,
                OS = SystemInfo.operatingSystem,
                InfoRequestParameters = infoParams
            }, OnLoginResult, OnLoginError);
            break;
            case LoginTypes.Facebook:
            PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                AccessToken = String.Empty,
                InfoRequestParameters = infoParams,
                CreateAccount = false
            }, OnLoginResult, OnLoginError);
            break;
            default:
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest()
            {
                TitleId = PlayFabSettings.TitleId,
                CustomId = deviceid,
                CreateAccount = true,
                InfoRequestParameters = infoParams
            }, OnLoginResult, OnLoginError);
            break;
        }
        
        // This is stored once the request is sent, not when it succeeds, so the next run reuses
        // this type even if the login failed.
        PlayerPrefs.SetInt("playfab_logintype", (int)_loginType);
    }

    void GetLinkType()
    {
        if (PlayerPrefs.HasKey("playfab_logintype"))
        {
            _loginType = (LoginTypes)PlayerPrefs.GetInt("playfab_logintype");
        }
    }

    void OnLoginError(PlayFabError error)
    {
        Debug.Log(error.ErrorMessage);
    }

    void OnLoginResult(LoginResult result)
    {
        Debug.LogFormat("LoginSuccess: {0}", result.PlayFabId);

        PlayerData.PlayFabId = result.PlayFabId;

        PlayerData.SessionTicket = result.SessionTicket;

        // Each payload section is copied only when it is present. A missing section leaves the
        // earlier value in PlayerData untouched.
        if (result.InfoResultPayload.TitleData != null)
        {
            PlayerData.TitleData = result.InfoResultPayload.TitleData;

            if (PlayerData.TitleData.ContainsKey("stores"))
            {
                // The "stores" title data value is a JSON array of store ids. Each store is
                // fetched with its own request, so the results can arrive in any order.
                var stores = PlayFab.Json.JsonWrapper.DeserializeObject<List<string>>(PlayerData.TitleData["stores"]);

                foreach (var store in stores)
                {
                    // Local copy of the loop variable, so each callback files its result under its
                    // own store id.
                    var storeLocal = store;
                    PlayFabClientAPI.GetStoreItems(
                        new GetStoreItemsRequest()
                        {
                            CatalogVersion = "Items",
                            StoreId = storeLocal
                        },
                        (storeResult) =>
                        {
                            // Dictionary.Add throws if the id is already present. That happens
                            // when the stores list repeats an id, or when a second login runs
                            // without a Reset in between.
                            PlayerData.Stores.Add(storeLocal, storeResult.Store);
                        },
                        null);
                }
            }
        }

        if (result.InfoResultPayload.AccountInfo != null)
        {
            PlayerData.AccountInfo = result.InfoResultPayload.AccountInfo;
        }

        if (result.InfoResultPayload.UserData != null)
        {
            PlayerData.UserData = result.InfoResultPayload.UserData;
        }

        if (result.InfoResultPayload.UserInventory != null)
        {
            PlayerData.Inventory = result.InfoResultPayload.UserInventory;
        }

        if (result.InfoResultPayload.UserVirtualCurrency != null)
        {
            PlayerData.VirtualCurrency = result.InfoResultPayload.UserVirtualCurrency;
        }

        // The catalog is requested after every successful login, whatever the payload held.
        // Catalog keeps its previous value until this callback runs.
        PlayFabClientAPI.GetCatalogItems(new GetCatalogItemsRequest()
        {
            CatalogVersion = "Items"
        },
        (itemsResult) =>
        {
            PlayerData.Catalog = itemsResult.Catalog; 
        },
        null);
    }

    /// <summary>
    /// Returns true only when user data holds a "HasReward" value that parses as true. Missing user
    /// data, a missing key or unparsable text all give false.
    /// </summary>
    public static bool HasReward()
    {
        var hasReward = false;
        var data = _instance.PlayerData.UserData;
        if (data != null)
        {
            if (data.ContainsKey("HasReward"))
            {
                var value = data["HasReward"];
                // TryParse ignores case, so it reads the "True" or "False" that SetHasReward
                // writes through bool.ToString.
                bool.TryParse(value.Value, out hasReward);
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return hasReward;
    }

    /// <summary>
    /// Writes the flag as private user data. The local UserData copy is not changed, so HasReward
    /// keeps returning the old value until user data is loaded again.
    /// </summary>
    public static void SetHasReward(bool hasReward)
    {
        var kvp = new Dictionary<string, string> { { "HasReward", hasReward.ToString() } };
        PlayFabClientAPI.UpdateUserData(
            new UpdateUserDataRequest()
            {
                Data = kvp,
                Permission = UserDataPermission.Private
            }, null, null, null);

    }
}
