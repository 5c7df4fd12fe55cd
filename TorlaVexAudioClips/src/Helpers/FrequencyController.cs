/*
 * Remembers when named actions last happened (coupon countdown start, daily complaint and
 * feedback turns) in a small JSON file under the user's AppData, so the limits hold across runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace TorlaVex.AudioClips.Helpers
{
    public class FrequencyController
    {
        private static readonly Lazy<FrequencyController> s_r_instance = new Lazy<FrequencyController>(() => new FrequencyController());
        public static FrequencyController Instance => s_r_instance.Value;

        private readonly object r_lock = new object();
        private readonly string r_filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorlaVex.AudioClips", "Configs", "FrequencyRecords.json");
        private Dictionary<string, DateTime> _records;

        /// <summary>
        /// Records now as the last trigger of key.
        /// </summary>
        public void MarkTriggered(string key)
        {
            lock (r_lock)
            {
                Load()[key] = DateTime.Now;
                Directory.CreateDirectory(Path.GetDirectoryName(r_filePath));
                File.WriteAllText(r_filePath, JsonConvert.SerializeObject(_records));
            }
        }

        public bool TryGetLastTriggerTime(string key, out DateTime lastTime)
        {
            lock (r_lock)
            {
                return Load().TryGetValue(key, out lastTime);
            }
        }

        /// <summary>
        /// Calendar days from the last trigger to today: 0 the same day, 1 the next day, -1 with no record.
        /// </summary>
        public int GetDaysSinceLastTrigger(string key)
        {
            if (!TryGetLastTriggerTime(key, out var lastTime)) return -1;
            return (DateTime.Today - lastTime.Date).Days;
        }

        private Dictionary<string, DateTime> Load()
        {
            if (_records == null)
            {
                try
                {
                    _records = File.Exists(r_filePath) ? JsonConvert.DeserializeObject<Dictionary<string, DateTime>>(File.ReadAllText(r_filePath)) : null;
                }
                catch (Exception)
                {
                    _records = null;
                }
                _records = _records ?? new Dictionary<string, DateTime>();
            }
            return _records;
        }
    }
}
