/*
 * Declares an empty view model for a membership goods component, with no state or behavior.
 */
using Torlavex.Models.App;
using NPApp = Torlavex.AppBase.AppManager;
using System.Windows;
using System.Windows.Controls;


namespace TorlaVex.AudioClips.ViewModels.VIP
{
    /// <summary>
    /// 会员商品组件
    /// </summary>
    internal class VipProductsVM
    {
        public VipProductsVM()
        {
            
        }
    }
}
