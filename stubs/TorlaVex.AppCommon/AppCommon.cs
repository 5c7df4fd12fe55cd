// Stands in for the maker's TorlaVex.AppCommon library: AppInfo (folders and package name of the running app),
// AppReport (analytics, recorded only in a local log file) and Utils.CreateFileDownloadHelper (a plain HttpClient download).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace TorlaVex.AppCommon
{
    public class AppInfo
    {
        public static AppInfo Current { get; } = new AppInfo();

        public string PackageNameLower => (Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
        public string ExeDirectory => AppContext.BaseDirectory;
        public string UserConfigDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PackageNameLower);

        public string AppIcon { get; set; }
        public string Version { get; set; }
        public string Package { get; set; }
        public string AnalysisPackage { get; set; }
        public Torlavex.Models.App.PublishPlatform Platform { get; set; }
        public string TorlavexApiKey { get; set; }
        public string AppName { get; set; }
    }

    public static class AppReport
    {
        public static void Report(string category, string action, string label = "", Dictionary<string, object> extra = null)
        {
            Write($"{category}\t{action}\t{label}" + (extra == null ? "" : "\t" + Newtonsoft.Json.JsonConvert.SerializeObject(extra)));
        }

        public static void ReportException(Exception e) => Write(e.ToString());

        public static void Report_Exit() => Write("exit");

        private static void Write(string line)
        {
            Directory.CreateDirectory(AppInfo.Current.UserConfigDirectory);
            File.AppendAllText(Path.Combine(AppInfo.Current.UserConfigDirectory, "report.log"), $"{DateTime.Now:O}\t{line}{Environment.NewLine}");
        }
    }

    public interface IFileDownloadHelper
    {
        Task Start(string url, string path, int bufferSize = 81920);
    }

    public static class Utils
    {
        public static IFileDownloadHelper CreateFileDownloadHelper() => new FileDownloadHelper();

        private class FileDownloadHelper : IFileDownloadHelper
        {
            private static readonly HttpClient s_client = new HttpClient();

            public async Task Start(string url, string path, int bufferSize = 81920)
            {
                using (var source = await s_client.GetStreamAsync(url))
                using (var target = File.Create(path))
                    await source.CopyToAsync(target, bufferSize);
            }
        }
    }
}
