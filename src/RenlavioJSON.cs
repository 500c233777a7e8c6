using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace RenlavioJSON
{
	/// <summary>
	/// JSON over public instance fields, as Unity serializes (Vector3 as x, y, z); Dictionary and
	/// List fields included. Read values replace what the constructor filled in.
	/// </summary>
	public static class Json
	{
		static JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				return new List<MemberInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
			}
		}
	}
}
