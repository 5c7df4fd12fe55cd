// Stand-in for the maker's Torlavex.AppBase.AppManager (the app framework's hub): app/company/legal settings,
// the account and payment stand-ins, a local key/value store in a JSON file under the user's config folder,
// and developer logs written to a file there. Feedback and complaint services are not available.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torlavex.Models.App;
using AppCommonInfo = TorlaVex.AppCommon.AppInfo;

namespace Torlavex.AppBase
{
    public class AppManager
    {
        public static AppManager Current { get; } = new AppManager();

        public AppCommonInfo AppInfo { get; private set; } = AppCommonInfo.Current;
        public CompanyInfo CompanyInfo { get; private set; } = new CompanyInfo();
        public ABTestConfig ABTestConfig { get; private set; } = new ABTestConfig();
        public LegalInfo LegalInfo { get; } = new LegalInfo();
        public AccountManager Account { get; } = new AccountManager();
        public PaymentManager Payment { get; } = new PaymentManager();
        public DataManager DataManager { get; } = new DataManager();

        public string DevLogPath => Path.Combine(AppCommonInfo.Current.UserConfigDirectory, "dev.log");

        public void SetAppConfig(AppConfig config)
        {
            AppInfo = config.AppInfo ?? AppInfo;
            CompanyInfo = config.CompanyInfo ?? CompanyInfo;
            ABTestConfig = config.ABTestConfig ?? ABTestConfig;
        }

        /// <summary>Sends the trace output (TorlavexDev.Logger) to the dev log file as well.</summary>
        public void EnabledDevLogs()
        {
            Directory.CreateDirectory(AppCommonInfo.Current.UserConfigDirectory);
            Trace.Listeners.Add(new TextWriterTraceListener(DevLogPath));
            Trace.AutoFlush = true;
        }

        /// <summary>Opens the dev log file with the system's viewer.</summary>
        public void OpenDevWindow()
        {
            if (File.Exists(DevLogPath))
                Process.Start(new ProcessStartInfo(DevLogPath) { UseShellExecute = true });
        }

        public void OpenFeedbackWindow(Window owner) => ShowServiceUnavailable(owner);

        /// <summary>
        /// Opens the program's own complaint form (TorlaVexAppCommonEx's ComplaintSuggestionView,
        /// which references this project and so is found by name).
        /// </summary>
        public void OpenComplaintsWindow(Window owner)
        {
            var form = (Window)Activator.CreateInstance(Type.GetType("TorlaVex.AppCommonEx.WindowEx.ComplaintSuggestionView, TorlaVexAppCommonEx", true));
            form.Owner = owner;
            form.ShowDialog();
        }

        private static void ShowServiceUnavailable(Window owner)
        {
            const string text = "This build has no feedback service.";
            if (owner != null) MessageBox.Show(owner, text); else MessageBox.Show(text);
        }
    }

    public class AppConfig
    {
        public AppCommonInfo AppInfo { get; set; }
        public CompanyInfo CompanyInfo { get; set; }
        public ABTestConfig ABTestConfig { get; set; }
        public string SemInstallerNameFile { get; set; }
        public string SemApiConfigUrl { get; set; }
    }

    public class CompanyInfo
    {
        public CompanyEntityType CompanyEntity { get; set; }
    }

    public class ABTestConfig
    {
        public string DownloadUrl { get; set; }
    }

    public class LegalInfo
    {
        public string VipAgreementUrl { get; set; }
        public string PromotionAgreementUrl { get; set; }
        public string UserAgreementUrl { get; set; }
        public string PrivacyPolicyUrl { get; set; }
    }

    public class DataManager
    {
        public LocalStore LocalStore { get; } = new LocalStore(Path.Combine(AppCommonInfo.Current.UserConfigDirectory, "localstore.json"));
    }

    /// <summary>Small key/value store kept in a JSON file, so values survive a restart.</summary>
    public class LocalStore
    {
        private readonly string _path;
        private readonly object _lock = new object();
        private Dictionary<string, JToken> _values;

        public LocalStore(string path) { _path = path; }

        public bool TryGet<T>(string key, out T value)
        {
            lock (_lock)
            {
                if (Load().TryGetValue(key, out var token))
                {
                    value = token.ToObject<T>();
                    return true;
                }
                value = default;
                return false;
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (_lock)
            {
                Load()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save();
            }
        }

        public void Delete(string key)
        {
            lock (_lock)
            {
                if (Load().Remove(key)) Save();
            }
        }

        private Dictionary<string, JToken> Load()
        {
            if (_values == null)
                _values = File.Exists(_path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(_path)) ?? new Dictionary<string, JToken>()
                    : new Dictionary<string, JToken>();
            return _values;
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }
    }
}
