/*
 * Configures and runs the application's lifetime as a lazily created singleton built on
 * TorlavexAppCore<App>. At startup, OnStartupConfiguration builds the app and company config and
 * registers partner account login and payment, the membership purchase window and the login-state
 * handler. It then clears temporary audio files, points FFmpeg at its bundled libraries and copies
 * four legal links into LegalInfo. The link properties pick a Chinese or English page from the
 * current UI culture and the company entity on every read. StartTimeMethod drives the 24-hour
 * coupon countdown and sets IsCouponClaimed for callers to read afterwards.
 */
using Torlavex.AppBase;
using Torlavex.AppBase.Account;
using Torlavex.AppBase.Pay;
using Torlavex.App;
using Torlavex.Models.App;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.ViewModels.VIP;
using TorlaVex.AudioClips.Windows;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using FFmpegCSharp.Helpers;
using TorlaVex.AppCommon;
using TorlaVex.AudioClips.ViewModels;
using Torlavex.Common;
using TorlaVex.AudioClips.Helpers;

namespace TorlaVex.AudioClips
{
    public class TorlavexApp : TorlavexAppCore<App>
    {
        /// <summary>
        /// Written only by StartTimeMethod when it is called with time 0. It is true while a
        /// countdown is running or has just started, and false once 24 hours have passed since the
        /// recorded start.
        /// </summary>
        public bool IsCouponClaimed { get; set; } = false;
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode creates one instance on the first read of
        /// Instance, which Program.Main performs.
        /// </summary>
        private static readonly Lazy<TorlavexApp> s_r_instance = new Lazy<TorlavexApp>(() => new TorlavexApp());
        public static TorlavexApp Instance => s_r_instance.Value;

        protected override Window CreateMainWindow()
        {
            return new AudioToolsMainWindow();
        }

        /// <summary>
        /// Completes synchronously with true and performs no sign-in.
        /// </summary>
        protected override Task<bool> TryAutoLoginAsync()
        {
            return Task.FromResult(true);
        }

        protected override async void Account_LoginStateChanged(object sender, EventArgs e)
        {
            // Only a successful login triggers the user refresh, and other states are ignored.
            // Because the handler is async void, an exception from the refresh is not returned to
            // the event raiser.
            if (AppManager.Current.Account.LoginState == Torlavex.Models.App.LoginState.Login_Success)
            {
                await AccountManagerEx.TryUpdateUserAsync(AppManager.Current.Account);
            }
        }

        protected override void OnException(AppExceptionEventArgs e)
        {
            base.OnException(e);
            // Every exception reported here is marked handled after the base handling has run.
            e.Handled = true;
        }

        /// <summary>
        /// 开启安装助手模式，会启动下一个安装器的时候触发。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartupNextApp(StartupNextAppInstanceEventArgs e)
        {
            base.OnStartupNextApp(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            AppReport.Report_Exit();
        }

        #region 倒计时
        /// <summary>
        /// 倒计时 
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public TimeSpan StartTimeMethod(long time = 0)
        {
            // 默认倒计时 24小时
            TimeSpan remaining = TimeSpan.FromHours(24);

            // A time of 0 means the countdown uses the start stored under the key CouponTime.
            // Example: a start recorded 10 hours ago puts the end 14 hours from now, so 14 hours
            // are returned and IsCouponClaimed becomes true. A start 30 hours ago gives a negative
            // difference, which is clamped to zero, and IsCouponClaimed becomes false.
            if (time == 0)
            {
                // 尝试获取上次记录的倒计时开始时间
                if (FrequencyController.Instance.TryGetLastTriggerTime("CouponTime", out var lastTime))
                {
                    // 计算目标结束时间（上次开始 + 24小时）
                    var endTime = lastTime.AddHours(24);

                    // 计算剩余时间
                    TimeSpan currentRemaining = endTime - DateTime.Now;

                    // 确保剩余时间不为负数
                    if (currentRemaining < TimeSpan.Zero) currentRemaining = TimeSpan.Zero;

                    if (currentRemaining > TimeSpan.Zero)
                    {
                        IsCouponClaimed = true;
                        remaining = currentRemaining;
                    }
                    else
                    {
                        IsCouponClaimed = false;
                        remaining = TimeSpan.Zero;
                    }
                }
                else
                {
                    // 如果没有记录，记录当前时间作为倒计时开始点
                    FrequencyController.Instance.MarkTriggered("CouponTime");
                    // On the first call with no record, the current time is stored as the start
                    // and the default 24 hours is returned. Later calls count down from this
                    // stored time.
                    IsCouponClaimed = true;
                }
            }
            // 时间戳处理
            else
            {
                // A nonzero time is read as a tick count in 100 ns units, not as a timestamp; for
                // example, 36,000,000,000 gives one hour. IsCouponClaimed and the stored start are
                // left unchanged on this path.
                remaining = TimeSpan.FromTicks(time);
            }

            return remaining;
        }
        #endregion

        #region 网页链接
        /// <summary>
        /// 会员协议链接
        /// </summary>
        public string HyperlinkUrl
        {
            get
            {
                // Any UI culture whose name starts with zh, such as zh-CN or zh-TW, selects the
                // Chinese page, and any other culture selects English.
                bool ischina = System.Globalization.
                    CultureInfo.CurrentUICulture.Name.StartsWith("zh");


                // Each link property switches on the company entity from the applied app config.
                // An entity with no case here falls through to the return after the switch.
                switch (AppManager.Current.CompanyInfo.CompanyEntity)
                {
                    case CompanyEntityType.zalbefen:
                        return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/subscription_instructions_windows.html"
                            : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/subscription_instructions_windows_en.html";

                    case CompanyEntityType.evlaza:
                        return ischina ? "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/subscription_instructions_windows.html"
                            : "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/subscription_instructions_windows_en.html";
                }

                return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/subscription_instructions_windows.html"
                        : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/subscription_instructions_windows_en.html";
            }
            // The setter discards the value, so assigning to this property has no effect and every
            // read recomputes the link.
            set { }
        }
        /// <summary>
        /// 优惠券活动规则链接
        /// </summary>
        public string ActivityRulesUrl
        {
            get
            {
                bool ischina = System.Globalization.
                 CultureInfo.CurrentUICulture.Name.StartsWith("zh");

                switch (AppManager.Current.CompanyInfo.CompanyEntity)
                {
                    case CompanyEntityType.zalbefen:
                        return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/coupon_rules_windows.html"
                            : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/coupon_rules_windows_en.html";

                    case CompanyEntityType.evlaza:
                        return ischina ? "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/coupon_rules_windows.html"
                       : "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/coupon_rules_windows_en.html";
                }

                // Unlike the other three link properties, this fallback returns the second company
                // entity's pages rather than the first's.
                return ischina ? "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/coupon_rules_windows.html"
                     : "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/coupon_rules_windows_en.html";
            }
            set { }
        }
        /// <summary>
        /// 隐私政策
        /// </summary>
        public string PrivacyPolicyUrl
        {
            get
            {
                bool ischina = System.Globalization.
                    CultureInfo.CurrentUICulture.Name.StartsWith("zh");

                switch (AppManager.Current.CompanyInfo.CompanyEntity)
                {
                    case CompanyEntityType.zalbefen:
                        return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/policy_windows_cn.html"
                            : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/policy_windows_en.html";

                    case CompanyEntityType.evlaza:
                        return ischina ? "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/policy_windows_cn.html"
                            : "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/policy_windows_en.html";
                }

                return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/policy_windows_cn.html"
                      : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/policy_windows_en.html";
            }
            set { }
        }
        /// <summary>
        /// 用户协议
        /// </summary>
        public string UserAgreementUrl
        {
            get
            {
                bool ischina = System.Globalization.
                    CultureInfo.CurrentUICulture.Name.StartsWith("zh");

                switch (AppManager.Current.CompanyInfo.CompanyEntity)
                {
                    case CompanyEntityType.zalbefen:
                        return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/protocol_windows_cn.html"
                            : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/protocol_windows_en.html";

                    case CompanyEntityType.evlaza:
                        return ischina ? "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/protocol_windows_cn.html"
                            : "https://www.beta-soft.example/privacy_policy/windows.23.beta.audioclips.10/protocol_windows_en.html";
                }

                return ischina ? "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/protocol_windows_cn.html"
                      : "https://policy.alpha-apps.example/moreapps/privacy_policy/windows.torlavex.AudioClips/protocol_windows_en.html";
            }
            set { }
        }
        #endregion

        /// <summary>
        /// Startup runs in this order: dev logging, app config, partner account, QR payment
        /// polling, payment providers, goods window, login handler, temp file cleanup, FFmpeg
        /// registration and legal links. The startup window's loading text is updated in between.
        /// </summary>
        protected override async void OnStartupConfiguration()
        {
            AppManager.Current.EnabledDevLogs();
            TorlavexDev.Logger.Info("程序启动", nameof(OnStartupConfiguration));
            var appInfo = new AppInfo
            {
                AppIcon = $@"/{Assembly.GetEntryAssembly().GetName().Name};component/Resources/SemIcon.ico",
                Version = Assembly.GetEntryAssembly().GetName().Version.ToString(),
                Package = AppStartupConfig.PackageName,
                AnalysisPackage = AppStartupConfig.PackageNameLower,
                Platform = AppStartupConfig.PackageChannel,
                TorlavexApiKey = AppStartupConfig.AuthKey,
                AppName = AppStartupConfig.AppName
            };

            // The platform taken from AppStartupConfig.PackageChannel is overwritten here with a
            // fixed partner platform value before the config is applied.
            appInfo.Platform = PublishPlatform.Evritra;
            // The installer name file resolves under the roaming AppData folder, for example
            // AppData\Roaming\<Package>\Configs\DownExeName.txt, and DownloadUrl is left empty.
            var appConfig = new AppConfig
            {
                CompanyInfo = new CompanyInfo
                {
                    CompanyEntity = CompanyEntityType.zalbefen,
                },
                AppInfo = appInfo,
                ABTestConfig = new Torlavex.AppBase.ABTestConfig()
                {
                    DownloadUrl = "",//后端安装器已经删除
                },
                //安装器配置
                SemInstallerNameFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appInfo.Package, "Configs", "DownExeName.txt"),
                SemApiConfigUrl = "https://config.gamma-storage.example/pc-config/audioclip/AudioClips_Install-Config.json"
            };

            // The config is applied before the account and payment registrations below, which work
            // on AppManager.Current.Account and Payment.
            AppManager.Current.SetAppConfig(appConfig);


            #region 联想登录配置

            // The catch swallows every exception from the account registration, so startup goes on
            // to the payment setup even if this block fails.
            try
            {
                EvritraConfig evritraConfig = new EvritraConfig()
                {
                    AppId = AppStartupConfig.EvritraAppId,
                    MchId = AppStartupConfig.EvritraMchId,
                    PrivateKey = AppStartupConfig.EvritraPrivateKey
                };

                EvritraEx.RegisterEvritraAccount(AppManager.Current.Account, options =>
                {
                    options.ApiConfig = evritraConfig;
                });

                EvritraDeviceEx.RegisterEvritraDeviceAccount(AppManager.Current.Account, options =>
                {
                    options.ApiConfig = evritraConfig;
                });

                // After both registrations, the partner account is selected for use, and the false
                // argument turns off use of device membership info.
                EvritraEx.UseEvritraAccount(AppManager.Current.Account);

                EvritraDeviceEx.EnableUsingEvritraDeviceVipInfo(AppManager.Current.Account, false);
            }
            catch (Exception ex)
            {
            }

            #endregion


            // Polling of QR payment state is enabled before the payment providers are registered.
            AppManager.Current.Payment.AutoQueryQrcodePayState();


            #region 注册支付

            EvritraPayConfig evritraPayConfig = new EvritraPayConfig();
            evritraPayConfig.AppId = AppStartupConfig.EvritraAppId;
            evritraPayConfig.MchId = AppStartupConfig.EvritraMchId;
            evritraPayConfig.Key = AppStartupConfig.EvritraPrivateKey;

            // Both payment providers, the regular one and the version-1 QR code one, share this
            // config, which reuses the login app id, merchant id and private key as Key.
            EvritraPayEx.RegisterEvritraPay(AppManager.Current.Payment, evritraPayConfig);
            EvritraQrcodePayV1Ex.RegisterEvritraQrcodePayV1(AppManager.Current.Payment, evritraPayConfig);

            #endregion

            //注册支付窗口
            AppManager.Current.Payment.RegisterGoodsWindow<UserBuyVipWindow, UserBuyVipViewModel>();

            //登录状态变化
            AppManager.Current.Account.LoginStateChanged += Account_LoginStateChanged;
            // The loading text is set to a resource string here and to a fixed value once FFmpeg
            // is registered; a missing resource key leaves the text empty.
            StartupWindowVM.Instance.LoadingText = GetXamlResources.GetXamlString("Key221");
            //clear temp file..
            AudioTempFileHelper.Clear();

            // FFmpeg libraries are looked up under Libs\ffmpeg_x64, resolved from the executable's
            // directory rather than the working directory.
            FFmpegLibHelper.Register(Path.Combine(Core.Tools.AppInfo.Current.ExeDirectory, "Libs", "ffmpeg_x64"));
            StartupWindowVM.Instance.LoadingText = "完成";



            //内部链接
            AppManager.Current.LegalInfo.VipAgreementUrl = HyperlinkUrl;
            // The four links are read once through their getters, so LegalInfo keeps the culture
            // and company choice made at this moment.
            AppManager.Current.LegalInfo.PromotionAgreementUrl = ActivityRulesUrl;
            AppManager.Current.LegalInfo.UserAgreementUrl = UserAgreementUrl;
            AppManager.Current.LegalInfo.PrivacyPolicyUrl = PrivacyPolicyUrl;
        }
    }
}
