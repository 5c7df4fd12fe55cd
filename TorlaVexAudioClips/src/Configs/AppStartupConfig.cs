/*
 * Compile-time constants naming the package, its lower-case form, the publish channel and the app
 * name, alongside the authorization and payment settings.
 */
using Torlavex.Models.App;

namespace TorlaVex.AudioClips
{
    /// <summary>
    /// 启动配置：包名、渠道与授权信息。授权与支付密钥不随源码发布，留空。
    /// </summary>
    public static class AppStartupConfig
    {
        public const string PackageName = "TorlaVex.AudioClips";
        /// <summary>
        /// The lower-case form is written out separately, so it must be changed together with
        /// PackageName.
        /// </summary>
        public const string PackageNameLower = "torlavex.audioclips";
        public const PublishPlatform PackageChannel = PublishPlatform.Torlavex;
        public const string AuthKey = "";
        /// <summary>
        /// AppName is PackageName itself, so renaming the package renames the app.
        /// </summary>
        public const string AppName = PackageName;
        public const string EvritraAppId = "";
        public const string EvritraMchId = "";
        public const string EvritraPrivateKey = "";
    }
}
