/*
 * Holds process-wide role letters as static properties, one for the user and one per named test,
 * each starting as role a; no code in this file assigns them. ABTestModel is a plain data class of
 * test settings and campaign identifiers whose property names, including case, are kept exactly as
 * written.
 */
using TorlaVex.AppCommon;
using Torlavex.Models.DB;
using System.Collections.Generic;
using Newtonsoft.Json;
using Torlavex.Models.DB.Tool;
using TorlaVex.AppCommon.Enums;
using TorlaVex.AppCommon.Helpers;
using TorlaVex.AppCommon.Services;
using TorlaVex.AppCommon.Helpers.Http;
using static System.Net.Mime.MediaTypeNames;
using System.Windows;

namespace TorlaVex.AppCommonEx.AB
{
    public class ABTestAccountHelper
    {
        private static string userRole = "a";
        /// <summary>
        /// A const is copied at compile time into every assembly that reads it, so changing it
        /// requires rebuilding those callers.
        /// </summary>
        public const  string defaultRole = "a";

        public static string UsetRole
        {
            
            get { return userRole; }
            set { userRole = value; }
        }


        private static string abNewUserHeaderDiscount = defaultRole;    //新用户满减通知弹窗

        public static string ABNewUserHeaderDiscount
        {
            get { return abNewUserHeaderDiscount; }
            set { abNewUserHeaderDiscount = value; }
        }

        private static string abNewVipPage = defaultRole;       //新版会员页面
        public static string ABNewVipPage
        {
            get { return abNewVipPage; }
            set { abNewVipPage = value; }
        }

    }

    public class ABTestModel
    {
        /// <summary>
        /// 是否开启ab测试
        /// </summary>
        public string isOpen { get; set; }

        public List<string> roleArray { get; set; }

        /// <summary>
        /// 开启的ab测试，用列表包裹，数组元素为集合
        /// </summary>
        public List<Dictionary<string, string>> ab_config { get; set; }
        public string[] platforms { get; set; }
        public string orginUrl { get; set; }

        public string keywordId { get; set; }
        public string downExeName { get; set; }


        //以下数据区为信息流弹窗所用数据，大写及属性名为硬规则
        public string keywordid { get; set; }

        public string groupid { get; set; }

        public string planid { get; set; }

        public string creativeid { get; set; }

        public string qhclickid { get; set; }

        public string pageVersion { get; set; }

    }
}
