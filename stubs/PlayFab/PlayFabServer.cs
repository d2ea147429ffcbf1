// Stand-in for PlayFab's server (a service): accounts found by their login id, user data, title data,
// catalogs, stores and the player events written, all kept in playfab.json in
// UnityEngine.Application.persistentDataPath so that a save outlives a restart. Title data, catalogs
// and stores are empty unless that file holds them. Tests read events with PlayFabServer.Load().Events.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
	public class PlayFabServer
	{
		public class Account
		{
			public string PlayFabId;
			public DateTime Created;
			public uint DataVersion;
			public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
			public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
			public List<ItemInstance> Inventory = new List<ItemInstance>();
		}

		public class PlayerEvent
		{
			public string EventId, PlayFabId, EventName;
			public DateTime Timestamp;
			public Dictionary<string, object> Body;
		}

		public Dictionary<string, string> TitleData = new Dictionary<string, string>();
		public Dictionary<string, List<CatalogItem>> Catalogs = new Dictionary<string, List<CatalogItem>>();  // by catalog version
		public Dictionary<string, List<StoreItem>> Stores = new Dictionary<string, List<StoreItem>>();       // by store id
		public Dictionary<string, string> Logins = new Dictionary<string, string>();                        // "CustomId:abc" -> PlayFabId
		public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();                    // by PlayFabId
		public List<PlayerEvent> Events = new List<PlayerEvent>();

		public static string FilePath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "playfab.json"); }
		}

		public static PlayFabServer Load()
		{
			return File.Exists(FilePath) ? JsonConvert.DeserializeObject<PlayFabServer>(File.ReadAllText(FilePath)) : new PlayFabServer();
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
		}
	}
}
