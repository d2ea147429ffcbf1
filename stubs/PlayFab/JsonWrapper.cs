// Stand-in for the PlayFab SDK's JSON wrapper (PlayFab.Json): hands on to Newtonsoft.Json, writing and reading
// every public field and property as the SDK's own serializer does, whatever ISerializable or [NonSerialized] say.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace PlayFab.Json
{
	public static class JsonWrapper
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new PublicMembers() };

		class PublicMembers : DefaultContractResolver
		{
			public PublicMembers() { IgnoreSerializableInterface = true; }

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
			{
				JsonProperty p = base.CreateProperty(member, serialization);
				if (member is FieldInfo) p.Ignored = false;
				return p;
			}
		}

		public static string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj, Settings);
		}

		public static T DeserializeObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, Settings);
		}
	}
}
