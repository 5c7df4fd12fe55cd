/*
 * Holds the product catalogue as a lazily created singleton. Init records the download address and
 * the local file path, then downloads and parses the file. If that first load fails, the error is
 * reported and the list stays null, so the next GetAll or GetGoods call retries the download and
 * lets any failure escape. GetGoods narrows the list to the items whose platforms include the
 * running app's platform.
 */
using TorlaVex.AppCommon;
using TorlaVex.AppCommon.Helpers;
using TorlaVex.AppCommonEx.Ex;
using TorlaVexUI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace TorlaVex.AppCommonEx.Manager
{
    public class GoodManager
    {
        private string _url;
        private string _path;
        private IEnumerable<GoodInfoItem> _items;
        /// <summary>
        /// A Lazy&lt;T&gt; with no factory builds the instance through the public parameterless
        /// constructor on the first access to Instance.
        /// </summary>
        private static readonly Lazy<GoodManager> r_s_instance = new Lazy<GoodManager>();

        public static GoodManager Instance
        {
            get => r_s_instance.Value;
        }

        public void Init(string url, string path)
        {
            _url = url;
            _path = path;
            try
            {
                LoadItems();
            }
            catch(Exception e)
            {
                AppReport.ReportException(e);
            }
        }

        private void LoadItems()
        {
            IFileDownloadHelper downloader = Utils.CreateFileDownloadHelper();
            // Makes up to three attempts, each waited on synchronously; a file at the path ends
            // the loop, and otherwise one second passes before the next try. If no attempt leaves
            // a file, ReadAllText throws FileNotFoundException.
            for (int i = 0; i < 3; i++)
            {
                downloader.Start(_url, _path).Wait();
                if(File.Exists(_path))
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            string text = File.ReadAllText(_path);
            
            // The file is read as a top-level JSON array of items.
            _items = JsonConvert.DeserializeObject<IEnumerable<GoodInfoItem>>(text);
        }

        private void EnsureItems()
        {
            if(_items == null)
            {
                LoadItems();
            }
        }

        public IEnumerable<GoodInfoItem> GetAll()
        {
            EnsureItems();
            return _items;
        }

        /// <summary>
        /// 获取该平台下可购买的商品, 据业务需求而定
        /// </summary>
        /// <param name="name"></param>
        /// <param name="platform"></param>
        /// <param name="roleName"></param>
        /// <param name="roleValue"></param>
        /// <returns></returns>
        public IEnumerable<GoodInfoItem> GetGoods(string name, string platform, string roleName, string roleValue)
        {
            IEnumerable<GoodInfoItem> items = GetAll();

            if (items == null || items.Count() == 0)
            {
                return new GoodInfoItem[0];
            }

            // The filter is deferred, so the platform is read only when the result is enumerated,
            // and items without Platforms are dropped. Example: an item with platforms ["a","b"]
            // is kept when the current platform is "b".
            return items.Where(x => x.Platforms != null && x.Platforms.Contains(Torlavex.AppBase.AppManager.Current.AppInfo.Platform.ToString()));
        }

        /// <summary>
        /// 获取该平台下可购买的商品, 据业务需求而定
        /// </summary>
        /// <returns></returns>
        public IEnumerable<GoodInfoItem> GetGoods()
        {
            IEnumerable<GoodInfoItem> items = GetAll();

            if (items == null || items.Count() == 0)
            {
                return new GoodInfoItem[0];
            }                                
            items = items.Where(p => p.Platforms != null);

            items = items.Where(x=>x.Platforms.Contains(Torlavex.AppBase.AppManager.Current.AppInfo.Platform.ToString()));
            return items;
        }
    }
}
