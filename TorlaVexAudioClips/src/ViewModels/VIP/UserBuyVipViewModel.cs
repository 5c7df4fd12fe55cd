/*
 * Drives the membership purchase page: on load it fills the sample question list, starts a
 * background loop that rewrites the purchase notice every five seconds, and starts the countdown
 * from VipViewModelBase. LoadGoodsAsync fetches three goods by id, rewrites their display text and
 * list prices by VipType, sorts them by price from high to low and selects the first, or falls
 * back to ShowDemoGoods on any exception. LoadQrcodeAsync then creates a payment order for
 * SelectedGoods and shows its QR image. When the countdown ends, TimeCloseMethod puts the lifetime
 * plan back to its list price and reloads the code. Closing may open the limited-time offer
 * window.
 */
using Torlavex.Models.App;
using TorlaVex.AudioClips.ViewModels.Activity;
using TorlaVex.AudioClips.Windows.ActivityWindow;
using Newtonsoft.Json;
using NPApp = Torlavex.AppBase.AppManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TorlaVex.AudioClips.Configs;
using TorlaVex.AudioClips.Tools;
using Torlavex.UI;
using Torlavex.UI.HyperlinkButtons;
using Torlavex.UI.Mvvm;
using Torlavex.UI.Primitives;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    /// <summary>
    /// 购买VIP界面典型型号
    /// </summary>
    public class UserBuyVipViewModel : VipViewModelBase
    {
        /// <inheritdoc />
        public override string WindowName => nameof(UserBuyVipViewModel);
        /// <summary>
        /// Bound to the view; CreateComment appends to it on each load and nothing clears it, so a
        /// second load adds four more entries.
        /// </summary>
        public ObservableCollection<CommentModel> CommentItems { get; set; } = new ObservableCollection<CommentModel>();

        string _purchaseVipTip = string.Empty;

        public UserBuyVipViewModel()
        {
            CloseCommand = new UICommand(Colse);
            // Replaces the LoadedCommand set by the base constructor. This LoadedMethod hides the
            // base one rather than overriding it, so without this line the command would run the
            // base version, which only starts the countdown.
            LoadedCommand = new UICommand(LoadedMethod);
        }

        /// <summary>
        /// Runs in this order: sample questions, then the notice loop, then the countdown.
        /// </summary>
        public void LoadedMethod()
        {
            // 评论区
            CreateComment();

            // Each call starts another endless loop; it is never stopped, not even when the window
            // closes.
            ChangePurchaseVipTip();

            // 时间计算
            StartTimeMethod();
        }

        /// <inheritdoc />
        protected override async Task LoadGoodsAsync()
        {
            // The flag is cleared again after the try/catch, because the catch swallows every
            // failure.
            IsGoodsLoading = true;

            try
            {
                var array = await LoadGoods();

                // Runs before the sort because UpdateGoods sets Coupons from the lifetime item,
                // and the sort only changes the order.
                UpdateGoods(array);

                array = array.OrderByDescending(p => p.Price).ToArray();

                // Clearing first keeps a reload from adding the goods twice.
                GoodsCollection.Clear();
                foreach (GoodsInfo goods in array)
                {
                    GoodsCollection.Add(goods);
                }

                // Gives null when the service returned an empty array.
                SelectedGoods = GoodsCollection.FirstOrDefault();
            }
            catch
            {
                // Any exception, from the service call or from processing, puts demo goods in
                // place of the real list.
                ShowDemoGoods();
            }

            IsGoodsLoading = false;
        }

        async Task<GoodsInfo[]> LoadGoods()
        {
            // Returns exactly what the payment service returns for these three ids; nothing here
            // checks how many came back.
            return await NPApp.Current.Payment.GetGoodsByIdsAsync("01823", "01825", "01826");
        }

        /// <summary>
        /// Rewrites each goods item in place by its VipType: a fixed list price, a name, a label
        /// and Desc5 as the price without decimals. Desc2 holds the saving, OrgPrice minus Price.
        /// For example, a lifetime item priced 68 gets Desc2 "100", Desc5 "68" and Coupons 100.
        /// Only the lifetime case sets Recommended and Coupons, so with several such items the last
        /// one wins. Items of any other VipType are left unchanged.
        /// </summary>
        protected virtual void UpdateGoods(GoodsInfo[] array)
        {
            foreach (var g in array)
            {
                switch (g.VipType)
                {
                    case VipType.Year2:
                        g.OrgPrice = 168;
                        g.Name = "终身会员";
                        g.Desc1 = "一次付费，终身使用";
                        g.Desc2 = (g.OrgPrice - g.Price).ToString("f0") ?? "";
                        g.Desc3 = "限时";
                        g.Desc5 = (g.Price).ToString("f0");
                        g.Recommended = true;
                        Coupons = g.OrgPrice - g.Price;
                        break;
                    case VipType.Year:
                        g.OrgPrice = 98;
                        g.Name = "年度会员";
                        g.Desc1 = "每月仅需6.5元";
                        g.Desc2 = (g.OrgPrice - g.Price).ToString("f0") ?? "";
                        g.Desc3 = "限时";
                        g.Desc5 = (g.Price).ToString("f0");
                        break;
                    case VipType.Season:
                        g.OrgPrice = 68;
                        g.Name = "季度会员";
                        g.Desc1 = "一天不到0.6元";
                        g.Desc2 = (g.OrgPrice - g.Price).ToString("f0") ?? "";
                        g.Desc3 = "限时";
                        g.Desc5 = (g.Price).ToString("f0");
                        break;
                    case VipType.Normal:
                        g.OrgPrice = 48;
                        g.Name = "月度会员";
                        g.Desc1 = "一天不到1.3元";
                        g.Desc2 = (g.OrgPrice - g.Price).ToString("f0") ?? "";
                        g.Desc3 = "限时";
                        g.Desc5 = (g.Price).ToString("f0");
                        break;
                }
            }
        }

        protected override async Task LoadQrcodeAsync()
        {
            // Does nothing unless the user is logged in, the page is in QR pay mode and a goods
            // item with an id is selected; in that case the loading and error flags are not
            // touched.
            if (NPApp.Current.Account.IsLogin && IsQrcodePayMode && !string.IsNullOrWhiteSpace(SelectedGoods?.Id))
            {
                IsQrcodeLoading = true;
                QrcodeError = false;

                try
                {
                    // On AliStore the pay type is overwritten on the shared SelectedPayTypeInfo,
                    // so later orders keep it. Accounts that are neither WeChat nor Alipay keep
                    // the pay type already selected.
                    if (NPApp.Current.AppInfo.Platform == PublishPlatform.AliStore)
                    {
                        if (NPApp.Current.Account.User.AccountType == AccountType.WeChat)
                        {
                            SelectedPayTypeInfo.PayType = PayType.WeChatMiniPayment;
                        }
                        else if (NPApp.Current.Account.User.AccountType == AccountType.Alipay)
                        {
                            SelectedPayTypeInfo.PayType = PayType.AlipayMiniPayment;
                        }
                    }
                    // The order takes the id, price and pay type as they stand at this moment, and
                    // only the QR image of the result is kept.
                    QrcodeImage = (await NPApp.Current.Payment.CreateQrcodeOrderAsync(new()
                    {
                        GoodsId = SelectedGoods.Id,
                        Source = "Vip页面",
                        PayType = SelectedPayTypeInfo.PayType,
                        Price = SelectedGoods.Price,
                    }, Window)).QrcodeImage;
                }
                catch
                {
                    // On failure the image is cleared and QrcodeError is set, so the view can show
                    // an error state.
                    QrcodeImage = null;
                    QrcodeError = true;
                }

                // Reached on both the success and the failure path.
                IsQrcodeLoading = false;
            }
        }


        public ICommand CloseCommand { get; set; }

        public string PurchaseVipTip
        {
            get => _purchaseVipTip;
            set => SetValue(ref _purchaseVipTip, value);
        }

        /// <summary>
        /// The window closes first. The offer window opens, owned by the main window, only when the
        /// user is not VIP, the platform is not AliStore and the coupon has been claimed;
        /// GlobalConfig.IsExit is set to false just before it opens.
        /// </summary>
        private void Colse()
        {
            Window?.Close();
            if (!NPApp.Current.Account.User.IsVip && NPApp.Current.AppInfo.Platform != PublishPlatform.AliStore&& TorlavexApp.Instance.IsCouponClaimed)
            {
                GlobalConfig.IsExit = false;
                NPApp.Current.Payment.OpenCustomGoodsWindow(typeof(VIPLimitedTimeOfferWindow), typeof(VIPLimitedTimeOfferVM), Application.Current.MainWindow);
            }
        }

        /// <summary>
        /// Appends four fixed question-and-answer entries, each with two avatar images loaded from
        /// application resources.
        /// </summary>
        public void CreateComment()
        {
            CommentItems.Add(new()
            {
                Question = "剪辑跟转换效果咋样？",
                Answer = "我觉得很不错了，支持很多格式，可以在音频剪辑界面转完试听呀，音质基本没啥变化",
                QuestionImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像1@2x.png"),
                AnswerImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像2@2x.png")
            });

            CommentItems.Add(new()
            {
                Question = "有的格式不支持怎么办？",
                Answer = "大部分格式都支持，有问题找客服哈哈哈，客服基本秒回，我之前就是有一个很小众的格式，让客服帮我弄了，然后下个版本就加上来了。",
                QuestionImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像7@3x.png"),
                AnswerImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像8@3x.png")
            });

            CommentItems.Add(new()
            {
                Question = "这个永久会员是付完钱可以一直使用吗？",
                Answer = "是呀，我都用好几年了，而且可以在多台电脑上用，我公司电脑上装一个家里装一个哈哈哈",
                QuestionImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像5@3x.png"),
                AnswerImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像6@3x.png")
            });

            CommentItems.Add(new()
            {
                Question = "这个软件会不会后面还要付费啊？",
                Answer = "不会啊，我都用好多次了，而且没有广告，所有功能买断还是很香的！",
                QuestionImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像3@2x.png"),
                AnswerImage = ImageUtils.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/HeadImg/头像4@3x.png")
            });
        }

        /// <summary>
        /// Base hook, called when the countdown completes. If the coupon is unclaimed, the lifetime
        /// plan goes back to its list price, so Coupons becomes 0, Desc2 becomes "0" and the label
        /// changes. Its QR code is then rebuilt at that price.
        /// </summary>
        public override async void TimeCloseMethod()
        {
            if (!TorlavexApp.Instance.IsCouponClaimed)
            {
                var pp = GoodsCollection.FirstOrDefault(e => e.VipType == VipType.Year2);
                pp.Price = pp.OrgPrice;
                Coupons = pp.OrgPrice - pp.Price;
                pp.Desc2 = (pp.OrgPrice - pp.Price).ToString("f0") ?? "";
                pp.Desc3 = "原价";

                // Setting null first makes the next assignment a real change even when pp was
                // already selected, so anything bound to SelectedGoods sees the new price.
                SelectedGoods = null;
                SelectedGoods = pp;
                await LoadQrcodeAsync();
            }
        }

        /// <summary>
        /// Mobile prefixes for the notice text; there are eleven entries.
        /// </summary>
        private List<string> PhoneNumSegment = new List<string>()
        {
            "135","136","137","138","139","150","151","152","157","158","159"
        };

        /// <summary>
        /// Each pass picks a prefix from PhoneNumSegment, adds "****", a four-digit number from
        /// 1000 to 9998 and a seconds count from 10 to 99, then waits five seconds. For example,
        /// index 2, 4821 and 37 give "137****4821  37秒前购买了永久会员". The property is set from a
        /// thread-pool thread.
        /// </summary>
        public void ChangePurchaseVipTip()
        {
            // 创建一个后台线程
            Task.Run(async () =>
            {
                while (true)
                {
                    var random = new Random();

                    // 生成中间四位数
                    var fourNumber = random.Next(1000, 9999);
                    var twoNumber = random.Next(10, 100);
                    // 生成手机号码段数
                    var segmentIndex = random.Next(0, 10);

                    PurchaseVipTip = PhoneNumSegment[segmentIndex] + "****" + fourNumber + "  " + twoNumber + "秒前购买了永久会员";



                    OnPropertiesChanged(nameof(PurchaseVipTip));

                    // 5秒更新一次
                    await Task.Delay(5000);
                }
            });
        }
    }

    /// <summary>
    /// One sample question and answer with an avatar for each side. These are plain properties with
    /// no change notification, so edits made after an item is added do not update the view.
    /// </summary>
    public class CommentModel
    {
        /// <summary>
        /// 问题
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// 回答
        /// </summary>
        public string Answer { get; set; }

        /// <summary>
        /// 问题用户头像
        /// </summary>
        public ImageSource QuestionImage { get; set; }

        /// <summary>
        /// 回答用户头像
        /// </summary>
        public ImageSource AnswerImage { get; set; }
    }
}
