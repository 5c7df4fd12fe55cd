namespace TorlaVex.AudioClips.Tools
{
    /// <summary>
    /// MVVM 公共帮助方法
    /// </summary>
    public static class MvvmCommonHelper
    {
    }
}
