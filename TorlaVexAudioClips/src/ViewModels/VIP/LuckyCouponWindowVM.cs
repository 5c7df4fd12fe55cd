/*
 * Empty view model deriving from UIVm, with no state or commands of its own.
 */
using GalaSoft.MvvmLight.Command;
using TorlaVexUI;
using Torlavex.AppBase;
using Torlavex.Models.App;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    public class LuckyCouponWindowVM: UIVm
    {
        public LuckyCouponWindowVM()
        {
            
        }
    }
}
