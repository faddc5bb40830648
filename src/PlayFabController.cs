/*
 * Wraps PlayFab client calls for login, registration, inventory, catalog, user data, purchases,
 * coupons, cloud scripts and statistics behind callback delegates, and bridges the PlayFab login
 * to Photon. Most public methods build a request and send it through PlayFabClientAPI. When the
 * reply arrives, they invoke the optional success delegate with the relevant part of the result,
 * or the optional error delegate with the error message, and a null delegate simply drops that
 * outcome. Login and Register write the player's PlayFab id and name into PlayerController, which
 * RequestPhotonToken later reads, so a login must succeed before the Photon step. GetInventory
 * caches the inventory that IsInInventory searches.
 */
using PlayFab;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using PlayFab.Json;
using SimpleJSON;
using PlayFab.ClientModels;
using ExitGames.Client.Photon;

public delegate void OnLoginSuccess();
public delegate void OnPlayFabSuccess();
public delegate void OnInventorySuccess(List<ItemInstance> inventory);
public delegate void OnCatalogSuccess(List<CatalogItem> catalog);
public delegate void OnConsumeSuccess(string id, int consumed);
public delegate void OnUserDataSuccess(Dictionary<string, UserDataRecord> data);
public delegate void OnPurchaseSuccess(string itemId);
public delegate void OnPurchaseSuccessItemInstance(List<ItemInstance> items);
public delegate void OnRedeemSuccess(List<ItemInstance> items);
public delegate void OnCloudScriptSuccess(JSONNode json);
public delegate void OnStatsSuccess(List<PlayFab.ClientModels.StatisticValue> stats);
/// <summary>
/// All error handlers here pass only PlayFabError.ErrorMessage to this delegate, so callers never
/// see the error code.
/// </summary>
public delegate void OnPlayFabError(string errorMsg);

public class PlayFabController : MonoBehaviour {

    private static PlayFabController instance;

    // PlayFab account
    public string titleId;

    // Inventory
    public List<ItemInstance> playerInventory;

    public object PlayFabServerAPI { get; private set; }

    public static PlayFabController GetInstance()
    {
        return instance;
    }

    void Start() {
        // The static instance and PlayFabSettings.TitleId are only set here, so GetInstance
        // returns null until this Start has run.
        instance = this;

        PlayFabSettings.TitleId = titleId;
    }

    //================
    // Account
    //================

    public void Login(string username, string password, OnLoginSuccess onSuccess = null, OnPlayFabError onError = null) {
        // Requesting user account info fills InfoResultPayload.AccountInfo, which the success
        // handler dereferences for the avatar URL, display name and username.
        var request = new LoginWithPlayFabRequest {
            TitleId = titleId,
            Username = username,
            Password = password,
            InfoRequestParameters  = new GetPlayerCombinedInfoRequestParams {
                GetUserAccountInfo = true
            }
        };

        PlayFabClientAPI.LoginWithPlayFab(request, result => {
            // Save state
            PlayerController.GetInstance().playFabId = result.PlayFabId;

            // Custom avatar URL
            if (!string.IsNullOrEmpty(result.InfoResultPayload.AccountInfo.TitleInfo.AvatarUrl))
                PlayerController.GetInstance().avatarUrl = result.InfoResultPayload.AccountInfo.TitleInfo.AvatarUrl;

            // Name / Email check
            if (string.IsNullOrEmpty(result.InfoResultPayload.AccountInfo.TitleInfo.DisplayName)) {
                // If empty, use the Username instead
                PlayerController.GetInstance().agentName = result.InfoResultPayload.AccountInfo.Username;

                // Then save it
                SaveDisplayName(result.InfoResultPayload.AccountInfo.Username);
            } else {
                // A stored title display name takes priority over the account username.
                PlayerController.GetInstance().agentName = result.InfoResultPayload.AccountInfo.TitleInfo.DisplayName;
            }

            // Runs after PlayerController already holds the id and agent name, so the callback can
            // read them.
            if (onSuccess != null) onSuccess();
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Needs PlayerController.playFabId from an earlier Login or Register, because the token
    /// handler passes that id to Photon. Errors reach onError, but there is no success callback;
    /// success continues in AuthenticateWithPhoton.
    /// </summary>
    public void RequestPhotonToken(OnPlayFabError onError = null) {
        Debug.Log("PlayFab authenticated. Requesting photon token...");

        PlayFabClientAPI.GetPhotonAuthenticationToken(new GetPhotonAuthenticationTokenRequest {
            PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
        }, AuthenticateWithPhoton, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    private void AuthenticateWithPhoton(GetPhotonAuthenticationTokenResult obj) {
        Debug.Log("Photon token acquired: " + obj.PhotonCustomAuthenticationToken + "  Authentication complete.");

        // Setup Custom authentication by using the built-in setting
        var authValues = new AuthenticationValues { AuthType = CustomAuthenticationType.Custom };
        // Adding AuthParameters by using the authentication step info from the 
        // PlayFab Multiplayer Server plugin documentation
        // https://api.playfab.com/documentation/multiplayer/method/GetPhotonAuthenticationToken
        Debug.Log(PlayerController.GetInstance().playFabId);
        authValues.AddAuthParameter("username", PlayerController.GetInstance().playFabId);    // Expected by PlayFab custom auth service
        authValues.AddAuthParameter("token", obj.PhotonCustomAuthenticationToken);            // Expected by PlayFab custom auth service

        // Finally, set this authentication to PhotonNetwork.AuthValues so
        // we will get the successful callback OnCustomAuthenticationResponse
        // or failed callback OnCustomAuthenticationFailed
        PhotonNetwork.AuthValues = authValues;

        // Connecting only after AuthValues is assigned makes Photon send the PlayFab id and token
        // during its custom authentication. The string is the game version passed to
        // ConnectUsingSettings.
        PhotonNetwork.ConnectUsingSettings("Version 0.1");
    }

    private void OnError(string e) {
        
    }

    /// <summary>
    /// The username also becomes the initial display name, so newly registered accounts skip
    /// Login's fallback that copies the username into the display name.
    /// </summary>
    public void Register(string username, string email, string password, OnLoginSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new RegisterPlayFabUserRequest {
            TitleId = titleId,
            Username = username,
            Email = email,
            Password = password,
            DisplayName = username
        };

        PlayFabClientAPI.RegisterPlayFabUser(request, result => {
            // Save state
            PlayerController.GetInstance().playFabId = result.PlayFabId;
            // Only the username is stored as agentName; avatarUrl keeps whatever value it had.
            PlayerController.GetInstance().agentName = result.Username;

            if (onSuccess != null) onSuccess();
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Renames the player of the current session, so it must follow a successful Login or Register.
    /// Login calls it without callbacks, so a failure there goes unreported.
    /// </summary>
    public void SaveDisplayName(string n, OnPlayFabSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new UpdateUserTitleDisplayNameRequest {
            DisplayName = n
        };

        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result => {
            if (onSuccess != null) onSuccess();
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    //================
    // Inventory
    //================

    public void GetInventory(OnInventorySuccess onSuccess = null, OnPlayFabError onError = null) {
        // A successful reply replaces the cached playerInventory before onSuccess runs. A failed
        // one leaves the previous cache untouched.
        var request = new GetUserInventoryRequest();

        PlayFabClientAPI.GetUserInventory(request, result => {
            playerInventory = result.Inventory;

            if (onSuccess != null) onSuccess(result.Inventory);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    //================
    // Catalog
    //================

    public void GetCatalog(string version, OnCatalogSuccess onSuccess = null, OnPlayFabError onError = null) {
        // version selects which catalog is read. The returned catalog is not cached.
        var request = new GetCatalogItemsRequest {
            CatalogVersion = version
        };

        PlayFabClientAPI.GetCatalogItems(request, result => {
            if (onSuccess != null) onSuccess(result.Catalog);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    //================
    // User data
    //================

    public void GetPlayerData(OnUserDataSuccess onSuccess = null, OnPlayFabError onError = null) {
        // Returns the player's key/value records as UserDataRecord objects. Nothing is cached
        // here.
        var request = new GetUserDataRequest();

        PlayFabClientAPI.GetUserData(request, result => {
            if (onSuccess != null) onSuccess(result.Data);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Each entry in data is written as one user data key with its string value, all in a single
    /// update request.
    /// </summary>
    public void SavePlayerData(Dictionary<string, string> data, OnPlayFabSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new UpdateUserDataRequest {
            Data = data
        };

        PlayFabClientAPI.UpdateUserData(request, result => {
            if (onSuccess != null) onSuccess();
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    //================
    // Items
    //================

    public bool IsInInventory(string itemId) {
        // Searches the list cached by the last successful GetInventory, not the server, and
        // matches on catalog ItemId. Items bought or granted since then are not found until
        // GetInventory runs again.
        foreach (var item in playerInventory)
            if (item.ItemId == itemId)
                return true;

        return false;
    }

    public void ConsumePlayerItem(string itemInstanceId, int consume, OnConsumeSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new ConsumeItemRequest {
            ItemInstanceId = itemInstanceId,
            ConsumeCount = consume-1
        };

        if (request.ConsumeCount > 1)
            PlayFabClientAPI.ConsumeItem(request, result => {
                if (onSuccess != null) {
                    onSuccess(itemInstanceId, request.ConsumeCount);
                    Debug.Log(request.ConsumeCount);
                }
            }, error => {
                if (onError != null) onError(error.ErrorMessage);
            });
    }

    /// <summary>
    /// This overload sends consume unchanged and always issues the request. onSuccess gets the
    /// instance id and the count that was sent.
    /// </summary>
    public void ConsumePlayerItem(string itemInstanceId, int consume, bool consumeOnetime, OnConsumeSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new ConsumeItemRequest {
            ItemInstanceId = itemInstanceId,
            ConsumeCount = consume
        };

        PlayFabClientAPI.ConsumeItem(request, result => {
            if (onSuccess != null) {
                onSuccess(itemInstanceId, request.ConsumeCount);
                Debug.Log(request.ConsumeCount);
            }
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Every PurchaseItem overload sends price 0 in the CR virtual currency, so the caller supplies
    /// only the item and, optionally, the catalog version. This one passes the requested item id to
    /// onSuccess.
    /// </summary>
    public void PurchaseItem(string itemId, OnPurchaseSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new PurchaseItemRequest {
            ItemId = itemId,
            VirtualCurrency = "CR",
            Price = 0
        };

        PlayFabClientAPI.PurchaseItem(request, result => {
            if (onSuccess != null) {
                onSuccess(itemId);
                result.Items[0].CustomData.Add("allo", "cool");
            }
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// The bool only selects this overload, whose callback receives the granted ItemInstance list
    /// instead of the item id.
    /// </summary>
    public void PurchaseItem(string itemId, bool needInstance, OnPurchaseSuccessItemInstance onSuccess = null, OnPlayFabError onError = null) {
        var request = new PurchaseItemRequest {
            ItemId = itemId,
            VirtualCurrency = "CR",
            Price = 0
        };

        PlayFabClientAPI.PurchaseItem(request, result => {
            if (onSuccess != null) {
                onSuccess(result.Items);
            }
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Same purchase as the first overload, but against an explicit catalog version. onSuccess gets
    /// the item id.
    /// </summary>
    public void PurchaseItem(string itemId, string catalogVersion, OnPurchaseSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new PurchaseItemRequest {
            ItemId = itemId,
            VirtualCurrency = "CR",
            Price = 0,
            CatalogVersion = catalogVersion
        };

        PlayFabClientAPI.PurchaseItem(request, result => {
            if (onSuccess != null) onSuccess(itemId);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Catalog-version variant that passes the granted ItemInstance list to onSuccess.
    /// </summary>
    public void PurchaseItem(string itemId, string catalogVersion, bool needInstance, OnPurchaseSuccessItemInstance onSuccess = null, OnPlayFabError onError = null) {
        var request = new PurchaseItemRequest {
            ItemId = itemId,
            VirtualCurrency = "CR",
            Price = 0,
            CatalogVersion = catalogVersion
        };

        PlayFabClientAPI.PurchaseItem(request, result => {
            if (onSuccess != null) onSuccess(result.Items);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// onSuccess receives the items reported in GrantedItems. The cached playerInventory is not
    /// refreshed, so IsInInventory misses them until GetInventory runs.
    /// </summary>
    public void RedeemCoupon(string code, OnRedeemSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new RedeemCouponRequest {
            CouponCode = code
        };

        PlayFabClientAPI.RedeemCoupon(request, result => {
            if (onSuccess != null) onSuccess(result.GrantedItems);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    public void Grant(string playFabId, string tableId) {
    }

    //================
    // Cloud
    //================

    public void ExecuteCloudScript(string script, OnCloudScriptSuccess onSuccess = null, OnPlayFabError onError = null) {
        // script names the cloud function, which is called with no parameters. FunctionResult is
        // serialized back to JSON with PlayFab's JsonWrapper and reparsed with SimpleJSON so
        // callers get a JSONNode. That conversion happens only when onSuccess is set.
        var request = new ExecuteCloudScriptRequest {
            FunctionName = script
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            if (onSuccess != null) {
                var json = JSON.Parse(JsonWrapper.SerializeObject(result.FunctionResult));
                onSuccess(json);
            }
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Calls the cloud function BatchRevoke with an anonymous parameter object that serializes as
    /// an items array. For example, the list ["a","b"] becomes {"items":["a","b"]}. The result is
    /// converted to a JSONNode the same way as in ExecuteCloudScript.
    /// </summary>
    public void BatchRevoke(List<string> items, OnCloudScriptSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new ExecuteCloudScriptRequest {
            FunctionName = "BatchRevoke",
            FunctionParameter = new {
                items = items
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            if (onSuccess != null) {
                var json = JSON.Parse(JsonWrapper.SerializeObject(result.FunctionResult));
                onSuccess(json);
            }
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    //================
    // Leaderboard
    //================

    public void GetPlayerStats(OnStatsSuccess onSuccess = null, OnPlayFabError onError = null) {
        // The request names no statistics. onSuccess gets result.Statistics exactly as returned.
        var request = new GetPlayerStatisticsRequest();

        PlayFabClientAPI.GetPlayerStatistics(request, result => {
            if (onSuccess != null) onSuccess(result.Statistics);
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }

    /// <summary>
    /// All updates go out in one request, and onSuccess receives no data back.
    /// </summary>
    public void UpdatePlayerStats(List<StatisticUpdate> stats, OnPlayFabSuccess onSuccess = null, OnPlayFabError onError = null) {
        var request = new UpdatePlayerStatisticsRequest {
            Statistics = stats
        };

        PlayFabClientAPI.UpdatePlayerStatistics(request, result => {
            if (onSuccess != null) onSuccess();
        }, error => {
            if (onError != null) onError(error.ErrorMessage);
        });
    }
}
