// Part of the game server stand-in: small LitJson helpers for reading requests and building replies
// with the JSON types the game casts to (an int stays an int, a string a string).
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Json
    {
        public static JsonData Obj()
        {
            var o = new JsonData();
            o.SetJsonType(JsonType.Object);
            return o;
        }

        public static JsonData Arr()
        {
            var a = new JsonData();
            a.SetJsonType(JsonType.Array);
            return a;
        }

        public static JsonData Arr(IEnumerable<int> values)
        {
            JsonData a = Arr();
            foreach (int v in values) a.Add(v);
            return a;
        }

        public static bool Has(JsonData o, string key)
        {
            return o != null && o.IsObject && o.ContainsKey(key) && o[key] != null;
        }

        public static string Str(JsonData o, string key)
        {
            if (!Has(o, key)) return null;
            JsonData v = o[key];
            return v.IsString ? (string)v : v.ToJson();
        }

        public static int Int(JsonData o, string key, int def = 0)
        {
            if (!Has(o, key)) return def;
            JsonData v = o[key];
            if (v.IsInt) return (int)v;
            if (v.IsLong) return (int)(long)v;
            if (v.IsDouble) return (int)(double)v;
            if (v.IsBoolean) return (bool)v ? 1 : 0;
            int n;
            return v.IsString && int.TryParse((string)v, out n) ? n : def;
        }

        /// <summary>Seconds since 1970 UTC of a local time.</summary>
        public static int Unix(DateTime local)
        {
            return (int)(local.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>Deep copy through text.</summary>
        public static JsonData Copy(JsonData o)
        {
            return o == null ? null : JsonMapper.ToObject(o.ToJson());
        }
    }
}
