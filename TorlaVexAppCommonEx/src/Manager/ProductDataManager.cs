/*
 * JSON shapes for the product catalogue, with each property bound to its JSON key by JsonProperty
 * so Newtonsoft.Json maps the camel-case names onto these members.
 */
using System;

namespace TorlaVex.AppCommonEx.Manager
{
    #region JSON实体
    public class GoodRoleItem
    {
        [Newtonsoft.Json.JsonProperty("platforms")]
        public string[] Platforms { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("values")]
        public string[] Values { get; set; }
    }

    public class Root
    {
        [Newtonsoft.Json.JsonProperty("goods")]
        public GoodInfoItem[] Goods { get; set; }
    }

    /// <summary>
    /// GoodInfoItem is the element type that GoodManager deserializes; its Platforms list decides
    /// whether GetGoods keeps an item, and an item with no list is excluded.
    /// </summary>
    public class GoodInfoItem
    {
        [Newtonsoft.Json.JsonProperty("platforms")]
        public string[] Platforms { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("desc")]
        public string Desc { get; set; }

        [Newtonsoft.Json.JsonProperty("tip")]
        public string Tip { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public GoodType Type { get; set; }
         
        /// <summary>
        /// Both prices are plain doubles copied from the file, and no relation between them is
        /// enforced here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("originalPrice")]
        public double OriginalPrice { get; set; }

        /// <summary>
        /// 优惠后的价格
        /// </summary>
        [Newtonsoft.Json.JsonProperty("realPrice")]
        public double RealPrice { get; set; }

        /// <summary>
        /// 是否是默认选择的商品
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isDefaultSelected")]
        public bool IsDefaultSelected { get; set; }
    }
    #endregion
}
