namespace TorlaVex.AudioClips.ViewModels.VIP
{
    /// <summary>
    /// 会员窗口当前选中的购买项
    /// </summary>
    public class PayItem
    {
    }
}
