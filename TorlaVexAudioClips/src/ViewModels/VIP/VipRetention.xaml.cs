/*
 * Declares VIPRetentionVM, an empty view model with only a constructor.
 */
using Torlavex.UI.Mvvm;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    public class VIPRetentionVM
    {
        public VIPRetentionVM()
        {
            
        }
    }
}
