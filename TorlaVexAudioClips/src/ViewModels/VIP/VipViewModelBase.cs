/*
 * Base view model for membership pages that adds a discount countdown and a coupon action on top
 * of GoodsWindowVm. StartTimeMethod asks TorlavexApp for the remaining time. LoadedCountdownTimer
 * then either marks the offer over at once or runs a CountdownTimer that pushes each tick into
 * RemainingTime. On completion it calls the app with 0 and then the TimeCloseMethod hook that
 * subclasses override. The closing command stops the timer, and the envelope command "Coupon"
 * records the trigger, restarts the countdown and selects the lifetime plan before reloading its
 * QR code.
 */
using Torlavex.Models.App;
using TorlaVex.AudioClips.ViewModels.VIP;
using TorlaVex.AudioClips.Windows.ActivityWindow;
using System;
using System.Linq;
using System.Windows.Input;
using NPApp = Torlavex.AppBase.AppManager;
using Torlavex.AppBase.Pay;
using TorlaVex.AudioClips.Configs;
using Torlavex.UI;
using Torlavex.UI.Mvvm;
using Newtonsoft.Json;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    /// <summary>
    /// 购买VIP流程界面
    /// </summary>
    public class VipViewModelBase : GoodsWindowVm
    {

        private bool _TimeOver = false;
        public bool TimeOver
        {
            get => _TimeOver;
            set
            {
                // Returns early when the value is unchanged, so no change notification is raised.
                if (_TimeOver == value) return;
                SetValue(ref _TimeOver, value);
            }
        }

        private TimeSpan _RemainingTime;
        public TimeSpan RemainingTime
        {
            get => _RemainingTime;
            set
            {
                if (_RemainingTime != value)
                {
                    SetValue(ref _RemainingTime, value);
                }
            }
        }

        /// <summary>
        /// Holds the timer from the latest non-zero start; ClosingMethod stops it.
        /// </summary>
        public Helpers.CountdownTimer _dispatcherTimer;
        private void LoadedCountdownTimer(TimeSpan timeSpan)
        {
            // A zero span from the app means no time is left, so no timer is created and the view
            // is told at once that the offer is over.
            if (timeSpan == TimeSpan.Zero)
            {
                RemainingTime = TimeSpan.Zero;
                TimeOver = true;
            }
            else
            {
                // 计时器
                _dispatcherTimer = new Helpers.CountdownTimer();
                _dispatcherTimer.TimeChanged += (remaining) =>
                {
                    RemainingTime = remaining;
                };
                _dispatcherTimer.Completed += () =>
                {
                    RemainingTime = TimeSpan.Zero;
                    TimeOver = true;
                    // Calls the app with 0, the same value StartTimeMethod passes by default, and
                    // ignores the result. The page hook runs after this call.
                    TorlavexApp.Instance.StartTimeMethod(0);
                    TimeCloseMethod();
                };
                _dispatcherTimer.Start(timeSpan);
                // Set after Start, so TimeOver is false while a countdown is running.
                TimeOver = false;
            }

        }

        /// <summary>
        /// The app turns the argument into the remaining span; every caller shown uses the default
        /// 0.
        /// </summary>
        public void StartTimeMethod(long time = 0)
        {
            var v = TorlavexApp.Instance.StartTimeMethod(time);
            LoadedCountdownTimer(v);
        }

        public virtual void TimeCloseMethod()
        {

        }

        public ICommand LoadedCommand { get; set; }
        public ICommand ClosingCommand { get; set; }
        public ICommand CloseEnvelopeSwellingCommand { get; set; }

        public decimal _coupons = 0;
        public decimal Coupons
        {
            get => _coupons;
            set
            {
                if (_coupons != value)
                {
                    SetValue(ref _coupons, value);
                }
            }
        }

        public VipViewModelBase()
        {
            // LoadedMethod is virtual, so a subclass override would run here; a subclass that only
            // hides it must rebind LoadedCommand itself.
            LoadedCommand = new UICommand(LoadedMethod);
            ClosingCommand = new UICommand(ClosingMethod);
            CloseEnvelopeSwellingCommand = new UICommand<string>(OnCloseEnvelopeSwelling);
        }

        private void OnCloseEnvelopeSwelling(string obj)
        {
            // "Swell" does nothing, and any other value is ignored.
            switch (obj)
            {
                case "Swell":
                    // 膨胀提示
                    break;
                case "Coupon":
                    // 优惠卷
                    CouponEnvelopeMethod();
                    break;
            }
        }

        private void ClosingMethod()
        {
            _dispatcherTimer?.Stop();
        }

        public virtual void LoadedMethod()
        {
            // 时间计算
            StartTimeMethod();
        }

        /// <summary>
        /// Records "CouponTime" with FrequencyController, then starts a fresh countdown and a new
        /// timer. It then selects the lifetime plan, labels it "限时" and rebuilds its QR code.
        /// </summary>
        private async void CouponEnvelopeMethod()
        {
            Helpers.FrequencyController.Instance.MarkTriggered("CouponTime");

            // 时间计算
            StartTimeMethod();

            var goodsInfo = GoodsCollection.FirstOrDefault(e => e.VipType == VipType.Year2);
            goodsInfo.Desc3 = "限时";
            SelectedGoods = goodsInfo;
            await LoadQrcodeAsync();
        }
    }
}
