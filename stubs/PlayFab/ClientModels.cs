// Stand-in for the PlayFab client SDK's request, result and model classes (PlayFab.ClientModels): plain data holders.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	/// <summary>
	/// These classes carry only a few of the SDK's fields and no base class, while the PlayFab
	/// SDK's requests and results derive from PlayFabRequestCommon and PlayFabResultCommon and hold
	/// more fields.
	/// </summary>
	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo;
	}

	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
	}

	public class UserAccountInfo
	{
		public string Username;
		public UserTitleInfo TitleInfo;
	}

	public class UserTitleInfo
	{
		public string AvatarUrl;
		public string DisplayName;
	}

	public class LoginWithPlayFabRequest
	{
		public string TitleId;
		public string Username;
		public string Password;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}

	public class LoginResult
	{
		public string PlayFabId;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}

	public class RegisterPlayFabUserRequest
	{
		public string TitleId;
		public string Username;
		public string Email;
		public string Password;
		public string DisplayName;
	}

	public class RegisterPlayFabUserResult
	{
		public string PlayFabId;
		public string Username;
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult
	{
	}

	public class GetPhotonAuthenticationTokenRequest
	{
		public string PhotonApplicationId;
	}

	public class GetPhotonAuthenticationTokenResult
	{
		public string PhotonCustomAuthenticationToken;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string ItemClass;
		public string DisplayName;
		public string Description;
		public string ItemImageUrl;
		public string CustomData;
		public List<string> Tags;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
		public string ItemClass;
		public string DisplayName;
		public string CatalogVersion;
		public List<string> BundleContents;
		public Dictionary<string, string> CustomData;
	}

	public class GetCatalogItemsRequest
	{
		public string CatalogVersion;
	}

	public class GetCatalogItemsResult
	{
		public List<CatalogItem> Catalog;
	}

	public class GetUserInventoryRequest
	{
	}

	public class GetUserInventoryResult
	{
		public List<ItemInstance> Inventory;
	}

	public class PurchaseItemRequest
	{
		public string ItemId;
		public string VirtualCurrency;
		public int Price;
		public string CatalogVersion;
	}

	public class PurchaseItemResult
	{
		public List<ItemInstance> Items;
	}

	public class ConsumeItemRequest
	{
		public string ItemInstanceId;
		public int ConsumeCount;
	}

	public class ConsumeItemResult
	{
	}

	public class RedeemCouponRequest
	{
		public string CouponCode;
	}

	public class RedeemCouponResult
	{
		public List<ItemInstance> GrantedItems;
	}

	/// <summary>
	/// The SDK's UserDataRecord also carries LastUpdated and Permission; here only Value exists.
	/// </summary>
	public class UserDataRecord
	{
		public string Value;
	}

	public class GetUserDataRequest
	{
	}

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult
	{
	}

	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
	}

	public class ExecuteCloudScriptResult
	{
		public object FunctionResult;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
	}

	public class GetPlayerStatisticsRequest
	{
	}

	public class GetPlayerStatisticsResult
	{
		public List<StatisticValue> Statistics;
	}

	public class UpdatePlayerStatisticsRequest
	{
		public List<StatisticUpdate> Statistics;
	}

	public class UpdatePlayerStatisticsResult
	{
	}
}
