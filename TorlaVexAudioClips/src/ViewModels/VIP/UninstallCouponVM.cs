/*
 * Internal view model with only an empty constructor and no members.
 */
using GalaSoft.MvvmLight.Command;
using Torlavex.AppBase;
using TorlaVex.AudioClips.Views.Uninstall;
using TorlaVexUI;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    internal class UninstallCouponVM 
    {
        public UninstallCouponVM()
        {
        }

    }
}
