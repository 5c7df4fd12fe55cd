/*
 * Code-behind that does no more than load this user control's XAML layout in its constructor.
 */
using CommonUserControlLibrary;
using CommonUserControlLibrary.Utils;
using TorlaVex.AudioClips.Vip.ViewModels;
using Microsoft.Win32;
using TorlaVex.AppCommon.DB;
using TorlaVex.AppCommon;
using Torlavex.AppBase.Analysis;
using Torlavex.AppBase.EvritraAccount;
using Torlavex.Common;
using Torlavex.Models;
using Newtonsoft.Json;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows
{
    /// <summary>
    /// UserInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class UserInfoControl : UserControl
    {
        public UserInfoControl()
        {
            InitializeComponent();
        }
    }
}
