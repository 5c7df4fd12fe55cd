// The complaint form's submission: ComplaintSuggestionViewModel.Commit takes a Window and its
// command is MVVM Light's WPF RelayCommand, so the test sends the form's fields straight through
// ComplaintHelper.ComplaintAsync, which Commit calls, to the stubs/ complaint service stand-in
// started on a free local port with COMPLAINTS_URL pointing at it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TorlaVex.AppCommonEx.Ex;
using Xunit;

namespace TorlaVex.AudioClips.Tests.App.Complaint
{
    public class ComplaintTests
    {
        [Fact]
        public async Task Complaint_with_reasons_and_an_image_is_stored_and_one_without_reasons_refused()
        {
            var dir = Path.Combine(Path.GetTempPath(), "complaint_" + Guid.NewGuid().ToString("N"));
            var store = Path.Combine(dir, "store");
            Directory.CreateDirectory(dir);
            var start = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "complaint_server.py"));
            start.ArgumentList.Add("0");
            start.ArgumentList.Add(store);
            using var server = Process.Start(start);
            try
            {
                // The server prints its address once it listens.
                Environment.SetEnvironmentVariable("COMPLAINTS_URL", await server.StandardOutput.ReadLineAsync() + "api/saveUserComplaints");
                var image = Path.Combine(dir, "screen.png");
                var imageBytes = new byte[3000];
                new Random(26).NextBytes(imageBytes);
                File.WriteAllBytes(image, imageBytes);
                var reasons = "导出后没有声音\r\n版本号:1.0.0\r\n渠道:0";
                var form = new Dictionary<string, string>
                {
                    { "appBundle", "torlavex.audioclips" },
                    { "phoneNo", "13800138000" },
                    { "orderNo", "2024010112345" },
                    { "reasons", reasons },
                    { "systemType", "windows" },
                    { "appName", "音频剪辑" },
                };

                Assert.True(await ComplaintHelper.ComplaintAsync(form, new[] { image, Path.Combine(dir, "missing.png") }));

                var saved = Assert.Single(Directory.GetDirectories(store));
                Assert.Equal(reasons, (string)JObject.Parse(File.ReadAllText(Path.Combine(saved, "fields.json")))["reasons"]);
                Assert.Equal(imageBytes, File.ReadAllBytes(Path.Combine(saved, "screen.png")));

                form.Remove("reasons");
                Assert.False(await ComplaintHelper.ComplaintAsync(form));
            }
            finally
            {
                Environment.SetEnvironmentVariable("COMPLAINTS_URL", null);
                server.Kill();
                try { Directory.Delete(dir, true); } catch { }
            }
        }
    }
}
