/*
 * Declares an empty view model for the default membership page: its constructor does nothing and
 * it holds no state or members.
 */
using Torlavex.Models.App;
using TorlaVex.AudioClips.Windows.ActivityWindow;
using Newtonsoft.Json;
using NPApp = Torlavex.AppBase.AppManager;
using System.Windows;
using TorlaVex.AudioClips.Configs;
using Torlavex.UI;
using Torlavex.UI.HyperlinkButtons;
using Torlavex.UI.Mvvm;
using Torlavex.UI.Primitives;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    /// <summary>
    /// 购买VIP界面典型型号
    /// </summary>
    public class VIPDefaultVM
    {
        public VIPDefaultVM()
        {
            
        }
        
    }
}
