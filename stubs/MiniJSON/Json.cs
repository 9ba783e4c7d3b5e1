// Stand-in for the MiniJSON helper: Deserialize gives Dictionary<string, object>, List<object>,
// string, long, double or bool, as MiniJSON does; the parsing is handed on to LitJson.
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { return Convert(JsonMapper.ToObject(json)); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonData data)
        {
            if (data == null) return null;
            if (data.IsObject)
            {
                var dict = new Dictionary<string, object>();
                foreach (string key in data.Keys) dict[key] = Convert(data[key]);
                return dict;
            }
            if (data.IsArray)
            {
                var list = new List<object>();
                for (int i = 0; i < data.Count; i++) list.Add(Convert(data[i]));
                return list;
            }
            if (data.IsString) return (string)data;
            if (data.IsBoolean) return (bool)data;
            if (data.IsDouble) return (double)data;
            if (data.IsInt) return (long)(int)data;
            if (data.IsLong) return (long)data;
            return null;
        }
    }
}
