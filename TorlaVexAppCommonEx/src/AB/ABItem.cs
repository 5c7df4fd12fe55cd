/*
 * Describes one test as read from JSON: its name, its weights in role order, and an open flag that
 * stays true when the JSON omits isOpen, since the initializer runs first.
 */
using Newtonsoft.Json;

namespace TorlaVex.AppCommonEx.AB
{
    /// <summary>
    /// ab测试项信息列表
    /// </summary>
    public class ABItem
    {
        /// <summary>
        /// 获取或设置测试项的名称
        /// </summary>
        [JsonProperty("name")]
        public string Name
        {
            get;

            set;
        }

        /// <summary>
        /// 获取或设置测试项得权重列表
        /// </summary>
        [JsonProperty("w")]
        public int[] W
        {
            get;

            set;
        }

        /// <summary>
        /// 获取或设置一个值，用于指示是否启用了测试项
        /// </summary>
        [JsonProperty("isOpen")]
        public bool IsOpen
        {
            get;

            set;
        } = true;
    }
}
