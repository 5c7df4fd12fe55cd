using TorlaVex.AudioClips.ViewModels.VIP;

namespace TorlaVex.AudioClips.ViewModels.Activity
{
    /// <summary>
    /// 限时优惠窗口：倒计时、优惠与商品二维码都来自会员窗口基类
    /// </summary>
    public class VIPLimitedTimeOfferVM : VipViewModelBase
    {
    }
}
