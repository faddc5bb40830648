// Stand-in for the PlayFab title service behind the client SDK: accounts, user data, statistics, catalogs (catalog.json beside this file),
// inventories and the title's cloud script functions, kept in playfab-store.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabBackend
	{
		internal class Refusal : Exception
		{
			public string Code;
			public int Number;
			public int Http = 400;
			public Dictionary<string, List<string>> Details;

			public Refusal(string code, int number, string message) : base(message)
			{
				Code = code;
				Number = number;
			}
		}

		internal class Owned
		{
			public string Id, ItemId, ItemClass, DisplayName, Catalog;
			public int? Uses;
			public List<string> Bundle;
			public DateTime Granted;
		}

		internal class Account
		{
			public string Id, Username, Email, Salt, Hash, DisplayName, AvatarUrl;
			public DateTime Created;
			public Dictionary<string, string> Data = new Dictionary<string, string>();
			public Dictionary<string, int> Stats = new Dictionary<string, int>();
			public Dictionary<string, int> Balance = new Dictionary<string, int>();
			public List<Owned> Items = new List<Owned>();
		}

		internal class Entry
		{
			public string ItemId, ItemClass, DisplayName, Description, ItemImageUrl;
			public JToken CustomData;
			public List<string> Tags, Bundle;
			public Dictionary<string, int> Price;
			public int? Uses;
		}

		internal class Title
		{
			public Dictionary<string, List<Entry>> Catalogs;
			public List<string> Reputation;
		}

		static Dictionary<string, Account> accounts;
		static string storePath, written, sessionId;
		static Title title;
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static bool hooked;

		// For tests only: the game itself never changes a balance.
		public static void SetBalance(string playFabId, string currency, int amount)
		{
			Load();
			if (!accounts.TryGetValue(playFabId, out var a))
				throw new ArgumentException("No PlayFab account " + playFabId);
			a.Balance[currency] = amount;
			Save();
		}

		// Runs a client call on the store now; its result or error reaches the caller on the next frame.
		internal static void Call<T>(string api, bool needLogin, Action<T> ok, Action<PlayFabError> fail, Func<Account, T> work)
		{
			Action deliver;
			try
			{
				if (string.IsNullOrEmpty(PlayFabSettings.TitleId))
					throw Refuse("InvalidTitleId", 1004, "Must have PlayFabSettings.TitleId set to call this method");
				Load();
				Account a = null;
				if (needLogin && (sessionId == null || !accounts.TryGetValue(sessionId, out a)))
					throw new Refusal("NotAuthenticated", 1074, "Must be logged in to call this method") { Http = 401 };
				T result = work(a);
				Save();
				deliver = () => { if (ok != null) ok(result); };
			}
			catch (Exception ex)
			{
				var r = ex as Refusal ?? new Refusal("InternalServerError", 1110, ex.Message) { Http = 500 };
				var e = new PlayFabError { Api = "/Client/" + api, ErrorMessage = r.Message, Code = r.Code, Number = r.Number, HttpCode = r.Http, Details = r.Details };
				deliver = () => { if (fail != null) fail(e); };
			}
			if (!hooked)
			{
				hooked = true;
				Engine.TweenUpdate += Deliver;
			}
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, deliver));
		}

		// Calls queued in an earlier frame are answered; those queued before an Engine.Reset (a later frame number) are dropped with the scene.
		static void Deliver()
		{
			int now = Time.frameCount;
			var due = queue.FindAll(q => q.Key < now);
			queue.RemoveAll(q => q.Key != now);
			foreach (var q in due)
			{
				try { q.Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static Refusal Refuse(string code, int number, string message)
		{
			return new Refusal(code, number, message);
		}

		static Refusal Invalid(Dictionary<string, List<string>> details)
		{
			return new Refusal("InvalidParams", 1000, "Invalid input parameters") { Details = details };
		}

		static void Check(Dictionary<string, List<string>> bad, bool ok, string field, string text)
		{
			if (!ok)
				bad[field] = new List<string> { text };
		}

		static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		static string Hex(int bytes)
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));
		}

		static string Hash(string password, string salt)
		{
			return Convert.ToHexString(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromHexString(salt), 10000, HashAlgorithmName.SHA256, 32));
		}

		//================
		// Store
		//================

		static void Load()
		{
			string path = Path.Combine(Application.persistentDataPath, "playfab-store.json");
			if (path == storePath)
				return;
			storePath = path;
			sessionId = null;
			written = File.Exists(path) ? File.ReadAllText(path) : null;
			accounts = (written == null ? null : JsonConvert.DeserializeObject<Dictionary<string, Account>>(written)) ?? new Dictionary<string, Account>();
		}

		static void Save()
		{
			string text = JsonConvert.SerializeObject(accounts, Formatting.Indented);
			if (text == written)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(storePath));
			File.WriteAllText(storePath, text);
			written = text;
		}

		static Title TitleData
		{
			get
			{
				if (title == null)
					title = JsonConvert.DeserializeObject<Title>(File.ReadAllText(CatalogFile()));
				return title;
			}
		}

		// catalog.json is looked for beside the build output (PlayFab/catalog.json), beside this source file, then in stubs/PlayFab/ above the working folder.
		static string CatalogFile([CallerFilePath] string here = "")
		{
			var tries = new List<string> { Path.Combine(AppContext.BaseDirectory, "PlayFab", "catalog.json"), Path.Combine(Path.GetDirectoryName(here) ?? "", "catalog.json") };
			for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				tries.Add(Path.Combine(d.FullName, "stubs", "PlayFab", "catalog.json"));
			return tries.FirstOrDefault(File.Exists) ?? throw new FileNotFoundException("PlayFab catalog.json not found", tries[1]);
		}

		//================
		// Accounts
		//================

		internal static RegisterPlayFabUserResult Register(RegisterPlayFabUserRequest r)
		{
			var bad = new Dictionary<string, List<string>>();
			Check(bad, r.Username != null && r.Username.Length >= 3 && r.Username.Length <= 20, "Username", "Username must be between 3 and 20 characters.");
			Check(bad, r.Email != null && Regex.IsMatch(r.Email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"), "Email", "Email address is not valid.");
			Check(bad, r.Password != null && r.Password.Length >= 6 && r.Password.Length <= 100, "Password", "Password must be between 6 and 100 characters.");
			Check(bad, r.DisplayName == null || (r.DisplayName.Length >= 3 && r.DisplayName.Length <= 25), "DisplayName", "Display name must be between 3 and 25 characters.");
			if (bad.Count > 0)
				throw Invalid(bad);
			if (accounts.Values.Any(x => Same(x.Username, r.Username)))
				throw Refuse("UsernameNotAvailable", 1009, "Username not available");
			if (accounts.Values.Any(x => Same(x.Email, r.Email)))
				throw Refuse("EmailAddressNotAvailable", 1006, "Email address not available");
			if (r.DisplayName != null && accounts.Values.Any(x => Same(x.DisplayName, r.DisplayName)))
				throw Refuse("NameNotAvailable", 1058, "Name not available");
			string id;
			do id = Hex(8); while (accounts.ContainsKey(id));
			var a = new Account { Id = id, Username = r.Username, Email = r.Email, Salt = Hex(16), DisplayName = r.DisplayName, Created = DateTime.UtcNow };
			a.Hash = Hash(r.Password, a.Salt);
			accounts[id] = a;
			sessionId = id;
			return new RegisterPlayFabUserResult { PlayFabId = id, Username = a.Username };
		}

		internal static LoginResult Login(LoginWithPlayFabRequest r)
		{
			var bad = new Dictionary<string, List<string>>();
			Check(bad, !string.IsNullOrEmpty(r.Username), "Username", "Username is required.");
			Check(bad, !string.IsNullOrEmpty(r.Password), "Password", "Password is required.");
			if (bad.Count > 0)
				throw Invalid(bad);
			var a = accounts.Values.FirstOrDefault(x => Same(x.Username, r.Username));
			if (a == null)
				throw Refuse("AccountNotFound", 1001, "User not found");
			if (Hash(r.Password, a.Salt) != a.Hash)
				throw Refuse("InvalidUsernameOrPassword", 1142, "Invalid username or password");
			sessionId = a.Id;
			var result = new LoginResult { PlayFabId = a.Id };
			if (r.InfoRequestParameters != null)
			{
				result.InfoResultPayload = new GetPlayerCombinedInfoResultPayload();
				if (r.InfoRequestParameters.GetUserAccountInfo)
					result.InfoResultPayload.AccountInfo = new UserAccountInfo { Username = a.Username, TitleInfo = new UserTitleInfo { DisplayName = a.DisplayName, AvatarUrl = a.AvatarUrl } };
			}
			return result;
		}

		internal static UpdateUserTitleDisplayNameResult SetDisplayName(Account a, string name)
		{
			var bad = new Dictionary<string, List<string>>();
			Check(bad, name != null && name.Length >= 3 && name.Length <= 25, "DisplayName", "Display name must be between 3 and 25 characters.");
			if (bad.Count > 0)
				throw Invalid(bad);
			if (accounts.Values.Any(x => x != a && Same(x.DisplayName, name)))
				throw Refuse("NameNotAvailable", 1058, "Name not available");
			a.DisplayName = name;
			return new UpdateUserTitleDisplayNameResult();
		}

		internal static GetPhotonAuthenticationTokenResult PhotonToken(Account a, GetPhotonAuthenticationTokenRequest r)
		{
			if (string.IsNullOrEmpty(r.PhotonApplicationId))
				throw Invalid(new Dictionary<string, List<string>> { ["PhotonApplicationId"] = new List<string> { "PhotonApplicationId is required." } });
			// The token is random and recorded nowhere, so nothing can verify it later, unlike
			// PlayFab, whose token Photon's custom authentication checks with PlayFab.
			return new GetPhotonAuthenticationTokenResult { PhotonCustomAuthenticationToken = Hex(24) };
		}

		//================
		// Player data
		//================

		internal static GetUserDataResult UserData(Account a)
		{
			return new GetUserDataResult { Data = a.Data.ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value }) };
		}

		// A null value removes its key; keys not listed keep their values.
		internal static UpdateUserDataResult UpdateUserData(Account a, Dictionary<string, string> data)
		{
			if (data != null)
				foreach (var d in data)
				{
					if (d.Value == null)
						a.Data.Remove(d.Key);
					else
						a.Data[d.Key] = d.Value;
				}
			return new UpdateUserDataResult();
		}

		internal static List<StatisticValue> Statistics(Account a)
		{
			return a.Stats.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
		}

		internal static UpdatePlayerStatisticsResult UpdateStatistics(Account a, List<StatisticUpdate> stats)
		{
			if (stats == null || stats.Any(s => string.IsNullOrEmpty(s.StatisticName)))
				throw Invalid(new Dictionary<string, List<string>> { ["Statistics"] = new List<string> { "Every statistic needs a StatisticName." } });
			foreach (var s in stats)
				a.Stats[s.StatisticName] = s.Value;
			return new UpdatePlayerStatisticsResult();
		}

		//================
		// Catalogs and inventory
		//================

		static string Version(string version)
		{
			// A null version picks the first catalog in catalog.json, where PlayFab uses the
			// title's primary catalog.
			return version ?? TitleData.Catalogs.Keys.First();
		}

		static List<Entry> Entries(string version)
		{
			if (!TitleData.Catalogs.TryGetValue(Version(version), out var list))
				throw Refuse("InvalidCatalogVersion", 1210, "Catalog version not found: " + version);
			return list;
		}

		static Entry Find(string version, string itemId)
		{
			return Entries(version).FirstOrDefault(e => e.ItemId == itemId) ?? throw Refuse("ItemNotFound", 1047, "Item not found: " + itemId + " in catalog " + Version(version));
		}

		internal static List<CatalogItem> Catalog(string version)
		{
			// Prices, bundle contents and uses stay in the entry and are not copied out, while
			// PlayFab's CatalogItem also reports VirtualCurrencyPrices, Bundle and Consumable.
			return Entries(version).Select(e => new CatalogItem
			{
				ItemId = e.ItemId,
				ItemClass = e.ItemClass,
				DisplayName = e.DisplayName,
				Description = e.Description,
				ItemImageUrl = e.ItemImageUrl,
				CustomData = e.CustomData == null ? null : e.CustomData.Type == JTokenType.String ? (string)e.CustomData : e.CustomData.ToString(Formatting.None),
				Tags = e.Tags == null ? new List<string>() : e.Tags.ToList()
			}).ToList();
		}

		static ItemInstance Instance(Owned o)
		{
			// RemainingUses and the grant time are not returned, and CustomData is always empty,
			// while PlayFab's ItemInstance reports RemainingUses, PurchaseDate and the instance's
			// custom data.
			return new ItemInstance
			{
				ItemId = o.ItemId,
				ItemInstanceId = o.Id,
				ItemClass = o.ItemClass,
				DisplayName = o.DisplayName,
				CatalogVersion = o.Catalog,
				BundleContents = o.Bundle == null ? null : o.Bundle.ToList(),
				CustomData = new Dictionary<string, string>()
			};
		}

		internal static List<ItemInstance> Inventory(Account a)
		{
			return a.Items.Select(Instance).ToList();
		}

		// The catalog price in the request's currency is paid from the balance; a price above the balance is refused.
		internal static List<ItemInstance> Purchase(Account a, PurchaseItemRequest r)
		{
			string version = Version(r.CatalogVersion);
			var e = Find(version, r.ItemId);
			string currency = r.VirtualCurrency ?? "";
			// The request's Price is never compared with the catalog price, while PlayFab refuses
			// a purchase whose Price differs from it.
			if (e.Price == null || !e.Price.TryGetValue(currency, out int price))
				throw Refuse("WrongVirtualCurrency", 1060, "Item " + r.ItemId + " is not sold for " + currency);
			a.Balance.TryGetValue(currency, out int balance);
			if (price > balance)
				throw Refuse("InsufficientFunds", 1059, "Insufficient funds: " + r.ItemId + " costs " + price + " " + currency + ", balance is " + balance);
			if (price > 0)
				a.Balance[currency] = balance - price;
			var granted = new List<Owned>();
			Grant(a, version, e, granted);
			return granted.Select(Instance).ToList();
		}

		// A bundle is granted as its own instance followed by one instance of each item it holds (looked up in its catalog, then in the others).
		static void Grant(Account a, string version, Entry e, List<Owned> granted)
		{
			var o = new Owned { Id = Hex(8), ItemId = e.ItemId, ItemClass = e.ItemClass, DisplayName = e.DisplayName, Catalog = version, Uses = e.Uses, Bundle = e.Bundle == null ? null : e.Bundle.ToList(), Granted = DateTime.UtcNow };
			a.Items.Add(o);
			granted.Add(o);
			if (e.Bundle != null)
				foreach (string id in e.Bundle)
				{
					string v = Entries(version).Any(x => x.ItemId == id) ? version : TitleData.Catalogs.FirstOrDefault(c => c.Value.Any(x => x.ItemId == id)).Key ?? version;
					Grant(a, v, Find(v, id), granted);
				}
		}

		internal static ConsumeItemResult Consume(Account a, ConsumeItemRequest r)
		{
			var o = a.Items.FirstOrDefault(x => x.Id == r.ItemInstanceId) ?? throw Refuse("ItemNotFound", 1047, "Item instance not found: " + r.ItemInstanceId);
			if (r.ConsumeCount < 1)
				throw Invalid(new Dictionary<string, List<string>> { ["ConsumeCount"] = new List<string> { "ConsumeCount must be at least 1." } });
			if (o.Uses == null)
				throw Refuse("ItemNotConsumable", 1088, "Item " + o.ItemId + " is not consumable");
			if (o.Uses < r.ConsumeCount)
				throw Refuse("NoRemainingUses", 1087, "Item " + o.ItemId + " has " + o.Uses + " remaining uses");
			o.Uses -= r.ConsumeCount;
			if (o.Uses == 0)
				a.Items.Remove(o);
			return new ConsumeItemResult();
		}

		//================
		// Cloud script
		//================

		internal static object CloudScript(Account a, string name, object parameter)
		{
			switch (name)
			{
				case "InitReputation":
					foreach (string s in TitleData.Reputation)
						if (!a.Stats.ContainsKey(s))
							a.Stats[s] = 0;
					return new JObject { ["stats"] = JArray.FromObject(Statistics(a)) };
				case "BatchRevoke":
					var ids = parameter == null ? new List<string>() : JToken.FromObject(parameter)["items"]?.ToObject<List<string>>() ?? new List<string>();
					var revoked = a.Items.Where(o => ids.Contains(o.Id)).ToList();
					a.Items.RemoveAll(revoked.Contains);
					return new JObject { ["revoked"] = new JArray(revoked.Select(o => o.Id)), ["errors"] = new JArray(ids.Except(revoked.Select(o => o.Id))) };
				default:
					throw Refuse("CloudScriptNotFound", 1123, "No function named " + name + " was found to execute");
			}
		}
	}
}
