// Stand-in for the PlayFab client SDK's entry points (PlayFabSettings, PlayFabClientAPI, PlayFabError, PlayFab.Json.JsonWrapper): calls answered by the in-process PlayFabBackend, callbacks on the next frame.
using System;
using System.Collections.Generic;
using System.Text;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}

	public class PlayFabError
	{
		public string ErrorMessage;
		internal string Api;
		internal string Code;
		internal int Number;
		internal int HttpCode;
		internal Dictionary<string, List<string>> Details;

		public string GenerateErrorReport()
		{
			var report = new StringBuilder(Api + ": " + ErrorMessage + " (" + Code + " " + Number + ", HTTP " + HttpCode + ")");
			if (Details != null)
				foreach (var d in Details)
					report.Append("\n" + d.Key + ": " + string.Join(" ", d.Value));
			return report.ToString();
		}
	}

	public static class PlayFabClientAPI
	{
		public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("LoginWithPlayFab", false, resultCallback, errorCallback, p => PlayFabBackend.Login(request));
		}

		public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("RegisterPlayFabUser", false, resultCallback, errorCallback, p => PlayFabBackend.Register(request));
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("UpdateUserTitleDisplayName", true, resultCallback, errorCallback, p => PlayFabBackend.SetDisplayName(p, request.DisplayName));
		}

		public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("GetPhotonAuthenticationToken", true, resultCallback, errorCallback, p => PlayFabBackend.PhotonToken(p, request));
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("GetCatalogItems", true, resultCallback, errorCallback, p => new GetCatalogItemsResult { Catalog = PlayFabBackend.Catalog(request.CatalogVersion) });
		}

		public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("GetUserInventory", true, resultCallback, errorCallback, p => new GetUserInventoryResult { Inventory = PlayFabBackend.Inventory(p) });
		}

		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("PurchaseItem", true, resultCallback, errorCallback, p => new PurchaseItemResult { Items = PlayFabBackend.Purchase(p, request) });
		}

		public static void ConsumeItem(ConsumeItemRequest request, Action<ConsumeItemResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("ConsumeItem", true, resultCallback, errorCallback, p => PlayFabBackend.Consume(p, request));
		}

		public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// Every coupon code is refused as not found here, whereas PlayFab redeems a valid code
			// and grants its items.
			PlayFabBackend.Call<RedeemCouponResult>("RedeemCoupon", true, resultCallback, errorCallback, p => throw PlayFabBackend.Refuse("CouponCodeNotFound", 1148, "Coupon code not found: " + request.CouponCode));
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// The request's Keys are not passed on, so no key filter applies here, whereas PlayFab
			// returns only the listed keys when Keys is set.
			PlayFabBackend.Call("GetUserData", true, resultCallback, errorCallback, p => PlayFabBackend.UserData(p));
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// Only Data is passed on. The request's KeysToRemove is ignored here, whereas PlayFab
			// deletes those keys.
			PlayFabBackend.Call("UpdateUserData", true, resultCallback, errorCallback, p => PlayFabBackend.UpdateUserData(p, request.Data));
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("ExecuteCloudScript", true, resultCallback, errorCallback, p => new ExecuteCloudScriptResult { FunctionResult = PlayFabBackend.CloudScript(p, request.FunctionName, request.FunctionParameter) });
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			// The request's StatisticNames is ignored here, whereas PlayFab returns only the named
			// statistics when it is set.
			PlayFabBackend.Call("GetPlayerStatistics", true, resultCallback, errorCallback, p => new GetPlayerStatisticsResult { Statistics = PlayFabBackend.Statistics(p) });
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			PlayFabBackend.Call("UpdatePlayerStatistics", true, resultCallback, errorCallback, p => PlayFabBackend.UpdateStatistics(p, request.Statistics));
		}
	}
}

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		public static string SerializeObject(object obj)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
		}
	}
}
