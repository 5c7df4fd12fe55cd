/*
 * Keeps key-value settings as one JSON object in data.json under the user config folder. The
 * object is loaded lazily on first access, and every Set writes the whole object back to the file.
 * All public calls take the same lock, so calls through one instance don't interleave. The cached
 * object is never reread, so changes made to the file by others after the first load are not seen.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 数据帮助类：键值保存在用户配置目录的 data.json 中
    /// </summary>
    public class DataHelper : IDataHelper
    {
        private readonly object _lock = new object();
        private JObject _data;

        /// <summary>
        /// Computed on every access, so it follows AppInfo.Current at the time of each read or
        /// write.
        /// </summary>
        private string DataPath => Path.Combine(AppInfo.Current.UserConfigDirectory, "data.json");

        private JObject Data
        {
            get
            {
                if (_data == null)
                {
                    try
                    {
                        _data = File.Exists(DataPath) ? JObject.Parse(File.ReadAllText(DataPath)) : new JObject();
                    }
                    catch (JsonException)
                    {
                        _data = new JObject();
                    }
                }
                return _data;
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (_lock)
            {
                // A null value is stored as an explicit JSON null: Has then returns true, while
                // GetOrDefault returns the default.
                Data[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Directory.CreateDirectory(AppInfo.Current.UserConfigDirectory);
                File.WriteAllText(DataPath, Data.ToString());
            }
        }

        public T GetOrDefault<T>(string key, T defaultValue)
        {
            lock (_lock)
            {
                var token = Data[key];
                if (token == null || token.Type == JTokenType.Null) return defaultValue;
                try
                {
                    return token.ToObject<T>();
                }
                catch (JsonException)
                {
                    return defaultValue;
                }
            }
        }

        public bool Has(string key)
        {
            lock (_lock)
            {
                return Data.ContainsKey(key);
            }
        }
    }
}
