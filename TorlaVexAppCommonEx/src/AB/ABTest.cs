/*
 * Assigns each named A/B test a role letter from a to f by a weighted random draw and keeps it in
 * a per-test file, so later calls and later runs get the same role. A singleton holds the test
 * list, which is downloaded as JSON to a local file. Init stores the URL, tries the download up to
 * three times and then draws roles for every listed test. GetRole downloads on demand if no list
 * is loaded yet and falls back to role a on any failure, unknown test or closed test.
 */
using TorlaVex.AppCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Torlavex.Models.DB;
using Torlavex.Models.App;
using TorlaVex.AppCommon.Services;

namespace TorlaVex.AppCommonEx.AB
{
    /// <summary>
    /// A/B测试管理器
    /// </summary>
    public class ABTest
    {
        private static readonly Lazy<ABTest> r_s_instance = new Lazy<ABTest>(() => new ABTest());
        private static readonly string[] r_s_roles = new string[]
        {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f"
        };
        /// <summary>
        /// 实例对象
        /// </summary>
        public static ABTest Instance => r_s_instance.Value;

        private List<ABItem> _abItems;
        /// <summary>
        /// 本地数据的存储目录
        /// </summary>
        public string LocalDataDirectory => Path.Combine(AppInfo.Current.UserConfigDirectory, "AB");
        /// <summary>
        /// 本地存储的数据文件
        /// </summary>
        public string LocalDataFile => Path.Combine(LocalDataDirectory, "AB.json");
        /// <summary>
        /// 初始化目标测试列表
        /// </summary>
        /// <param name="url"></param>
        public void Init(string url)
        {
            this._downloadUrl = url;

            int i = 0;
            // An exception from the download or parse causes a retry, but a null list still ends
            // the loop; GetRole catches its own errors, so it never triggers a retry.
            while (i < 3)
            {
                try
                {
                    this._abItems = DownloadABItems();
                    if(this._abItems!=null)
                    {
                        foreach (var abItem in this._abItems)
                        {
                            // The role is discarded; the call is made so each open test gets its
                            // role file written up front.
                            GetRole(abItem.Name);
                        }
                    }

                    break;
                }
                catch
                {
                }

                i++;
            }
        }

        /// <summary>
        /// 获取测试目标随机角色
        /// <para>默认会返回角色a</para>
        /// </summary>
        /// <param name="name">测试目标名字</param>
        /// <returns></returns>
        public string GetRole(string name)
        {
            try
            {
                if (this._abItems == null)
                {
                    this._abItems = DownloadABItems();
                }

                if (this._abItems == null || this._abItems.Count == 0)
                {
                    return "a";
                }

                var abItem = this._abItems.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                if (abItem == null || abItem.IsOpen == false)
                {
                    return "a";
                }

                var file = Path.Combine(LocalDataDirectory, name);
                if (File.Exists(file))
                {
                    string role = File.ReadAllText(file);
                    // A stored role is reused only if it is one of the six letters, compared
                    // case-insensitively; anything else is redrawn and overwritten.
                    if (r_s_roles.Contains(role, StringComparer.OrdinalIgnoreCase))
                    {
                        return role;
                    }
                }

                // The draw is 1 to 100, and weights are subtracted in order until it reaches zero
                // or below. With weights 50, 30, 20, a draw of 65 leaves 15 then -15 and yields b,
                // while a draw above the weight total leaves role a.
                var random = new Random().Next(1, 101);
                var result = "a";
                for (int i = 0; i < abItem.W.Length; i++)
                {
                    random -= abItem.W[i];
                    if (random <= 0)
                    {
                        result = r_s_roles[i];
                        break;
                    }
                }

                File.WriteAllText(file, result);
                return result;
            }
            catch
            {
                return "a";
            }
        }

        /// <summary>
        /// 是否为A型
        /// </summary>
        /// <param name="name">测试目标</param>
        /// <returns></returns>
        public bool IsRoleA(string name)
        {
            string role = this.GetRole(name);
            return string.Equals(role, "a", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 是否为B型
        /// </summary>
        /// <param name="name">测试目标</param>
        /// <returns></returns>
        public bool IsRoleB(string name)
        {
            string role = this.GetRole(name);
            return string.Equals(role, "b", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 是否为C型
        /// </summary>
        /// <param name="name">测试目标</param>
        /// <returns></returns>
        public bool IsRoleC(string name)
        {
            string role = this.GetRole(name);
            return string.Equals(role, "c", StringComparison.OrdinalIgnoreCase);
        }

    
        private string _downloadUrl = "";
        /// <summary>
        /// Blocks the calling thread until the download helper finishes writing LocalDataFile, then
        /// parses that file. A failed download surfaces as an exception from Wait, and a JSON null
        /// yields a null list.
        /// </summary>
        private List<ABItem> DownloadABItems()
        {
            //创建存储文件的目录
            Directory.CreateDirectory(LocalDataDirectory);

            var helper = TorlaVex.AppCommon.Utils.CreateFileDownloadHelper();
            helper.Start(this._downloadUrl, this.LocalDataFile, 81920).Wait();

            var json = File.ReadAllText(LocalDataFile);
            return JsonConvert.DeserializeObject<List<ABItem>>(json);
        }
    }
}
