/*
 * Drives the store membership page for the Microsoft Store channel. Construction sends an
 * analytics event, and CanOpen blocks users who already have permanent VIP. LoadGoodsAsync fills
 * GoodsCollection from the payment service, sorted by price, with one fixed id marked as
 * recommended. The buy command opens the payment window for the selected goods, while loading and
 * selection state live in the GoodsWindowVm base.
 */
using GalaSoft.MvvmLight.Command;
using Torlavex.AppBase.Pay;
using Torlavex.AppBase;
using Torlavex.Models.App;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels.VIP
{
    public class MicrosoftStoreVIPVM : GoodsWindowVm
    {
        /// <summary>
        /// 购买权益
        /// </summary>
        public ICommand BuyPrivilegesCommand { get => EnsureCommand(MicrosoftPay); }

        public MicrosoftStoreVIPVM()
        {
            var customEventData = new Torlavex.Analysis.Models.CustomEventData();
            customEventData.EventName = "OpenMicrosoftVip";
            Torlavex.Analysis.AnalysisManager.Instance.SendEvent(customEventData);
        }

        public override bool CanOpen
        {
            get
            {
                if (AppManager.Current.Account.User.IsPermanentVip)
                    return false;

                return true;
            }
        }

        protected override async Task LoadGoodsAsync()
        {
            IsGoodsLoading = true;

            try
            {
                var goods = await AppManager.Current.Payment.GetGoodsByIdsAsync(new string[] { });

                // Highest price comes first, and the first item becomes the default selection; for
                // example, prices 12, 98 and 30 are ordered 98, 30, 12, so 98 is selected.
                goods = goods.OrderByDescending(p => p.Price).ToArray();

                this.GoodsCollection.Clear();

                foreach (var item in goods)
                {
                    if (item.Id == "9NVC3P5X5HZN")
                    {
                        item.Recommended = true;
                    }
                    this.GoodsCollection.Add(item);
                }

                this.SelectedGoods = this.GoodsCollection.FirstOrDefault();
            }
            catch
            {
                // Any failure while fetching or filling falls back to the base's demo goods;
                // IsGoodsLoading is cleared afterwards in both cases.
                ShowDemoGoods();
            }

            IsGoodsLoading = false;
        }

        private void MicrosoftPay()
        {
            // Does nothing when no goods is selected or its id is blank; the payment window call
            // is not awaited.
            if (!string.IsNullOrWhiteSpace(this.SelectedGoods?.Id))
            {
                var orderInfo = new OrderInfo()
                {
                    PayType = PayType.MicrosoftStore,
                    GoodsId = this.SelectedGoods.Id,
                    Price = this.SelectedGoods.Price
                };

                AppManager.Current.Payment.OpenPayWindowAsync(orderInfo);
            }
        }
    }
}
