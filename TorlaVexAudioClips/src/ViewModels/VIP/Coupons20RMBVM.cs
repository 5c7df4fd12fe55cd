/*
 * Declares an empty view model on UIVm for the coupon view, with no state or commands of its own;
 * all behaviour comes from the base class.
 */
using Microsoft.Win32;
using TorlaVex.AudioClips.ViewModels.Command;
using TorlaVex.AudioClips.ViewModels.VIP;
using TorlaVex.AudioClips.ViewModels.Control;
using TorlaVex.AudioClips.Views;
using TorlaVex.AudioClips.Views.VIP;
using TorlaVex.AudioClips.Views.ConvertView;
using TorlaVexUI;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using Torlavex.AppBase;
using Torlavex.AppBase.Account;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Torlavex.Models.App;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    class Coupons20RMBVM: UIVm
    {
        public Coupons20RMBVM()
        {
        }

    }
}
