// VIP, account, AB group and feedback rules, through the program's own view models. The payment
// stand-in reaches no store (the pages list its demo goods, which UpdateGoods never sees) and never
// signs anyone in, so goods for the price text are handed in here.
// Not reachable without the WPF runtime: TorlavexApp (built on TorlavexAppCore<App>, App is a WPF
// Application) with its coupon countdown and IsCouponClaimed, which the coupon claim and the
// countdown's end read, CountdownTimer (DispatcherTimer), the QR code order (ImageSource) that
// LoadAsync makes after the goods, FeedbackWindowVM.OK (takes a Window) and every gate that opens the
// goods window over Application.Current.MainWindow.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Torlavex.AppBase;
using Torlavex.AppBase.Pay;
using Torlavex.Models.App;
using TorlaVex.AudioClips.Helpers;
using TorlaVex.AudioClips.ViewModels;
using TorlaVex.AudioClips.ViewModels.VIP;
using Xunit;

namespace TorlaVex.AudioClips.Tests.App.Vip
{
    public class VipAndAccountTests
    {
        private class BuyVipVm : UserBuyVipViewModel
        {
            public void Update(GoodsInfo[] goods) => UpdateGoods(goods);
            public Task LoadGoods() => LoadGoodsAsync();
        }

        private class StoreVipVm : MicrosoftStoreVIPVM
        {
            public Task LoadGoods() => LoadGoodsAsync();
        }

        [Fact]
        public void BuyPage_WritesListPriceSavingAndLabelPerPlan()
        {
            var vm = new BuyVipVm();
            var goods = new[]
            {
                new GoodsInfo { VipType = VipType.Normal, Price = 28 },
                new GoodsInfo { VipType = VipType.Season, Price = 38 },
                new GoodsInfo { VipType = VipType.Year, Price = 58 },
                new GoodsInfo { VipType = VipType.Year2, Price = 68 },
            };

            vm.Update(goods);

            Assert.Equal(new[] { "月度会员", "季度会员", "年度会员", "终身会员" }, goods.Select(g => g.Name));
            Assert.Equal(new decimal[] { 48, 68, 98, 168 }, goods.Select(g => g.OrgPrice));
            Assert.Equal(new[] { "20", "30", "40", "100" }, goods.Select(g => g.Desc2));
            Assert.Equal(new[] { "28", "38", "58", "68" }, goods.Select(g => g.Desc5));
            Assert.All(goods, g => Assert.Equal("限时", g.Desc3));
            Assert.Equal(new[] { false, false, false, true }, goods.Select(g => g.Recommended));
            Assert.Equal(100, vm.Coupons);
        }

        [Fact]
        public async Task BuyPages_WhenTheStoreCantBeReached_ListADemoPlanPerType_FirstSelected()
        {
            var buy = new BuyVipVm();
            var store = new StoreVipVm();

            await buy.LoadGoods();
            await store.LoadGoods();

            foreach (GoodsWindowVm vm in new GoodsWindowVm[] { buy, store })
            {
                // The lifetime plan is there for the coupon claim and the countdown's end to find.
                Assert.Equal(new[] { VipType.Year2, VipType.Year, VipType.Season, VipType.Normal }, vm.GoodsCollection.Select(g => g.VipType));
                Assert.Same(vm.GoodsCollection[0], vm.SelectedGoods);
                Assert.False(vm.IsGoodsLoading);
            }
        }

        [Fact]
        public void StorePage_OpensForNonVip_AndNotForPermanentVip()
        {
            var user = AppManager.Current.Account.User;
            var vm = new StoreVipVm();

            Assert.False(user.IsVip);
            Assert.True(vm.CanOpen);

            user.IsPermanentVip = true;
            try
            {
                Assert.False(vm.CanOpen);
            }
            finally
            {
                user.IsPermanentVip = false;
            }
        }

        [Fact]
        public async Task PriceTestGroup_IsA_WithoutTheAbList_AndFollowsTheListWeights()
        {
            Assert.True(ABVM.Instance.IsExportRoleA);
            Assert.False(ABVM.Instance.IsPriceTestRoleB);
            Assert.False(ABVM.Instance.IsPriceTestRoleC);

            // The AB list is downloaded; here it is served locally, all weight on role b.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var serve = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                var body = Encoding.UTF8.GetBytes("[{\"name\":\"PriceTestRole\",\"w\":[0,100]}]");
                await ctx.Response.OutputStream.WriteAsync(body);
                ctx.Response.Close();
            });

            AppCommonEx.AB.ABTest.Instance.Init($"http://127.0.0.1:{port}/ab.json");
            await serve;

            Assert.True(ABVM.Instance.IsPriceTestRoleB);
            Assert.False(ABVM.Instance.IsPriceTestRoleC);
            Assert.True(ABVM.Instance.IsExportRoleA);
        }

        [Fact]
        public void TriggerRecord_CountsAsToday_AndOutlivesTheRun()
        {
            var key = "VipTests_" + Guid.NewGuid().ToString("N");

            Assert.Equal(-1, FrequencyController.Instance.GetDaysSinceLastTrigger(key));
            FrequencyController.Instance.MarkTriggered(key);
            Assert.Equal(0, FrequencyController.Instance.GetDaysSinceLastTrigger(key));

            // A new controller is what the next start of the app reads.
            var nextRun = new FrequencyController();
            Assert.True(nextRun.TryGetLastTriggerTime(key, out var last));
            Assert.InRange(DateTime.Now - last, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void FeedbackDontShowAgain_StoresTheOptOut_AndUncheckingRemovesIt()
        {
            var vm = new FeedbackWindowVM();
            var store = AppManager.Current.DataManager.LocalStore;

            vm.DontShowAgain = true;
            Assert.True(store.TryGet("Feedback_DontShowAgain", out bool optedOut) && optedOut);

            vm.DontShowAgain = false;
            Assert.False(store.TryGet("Feedback_DontShowAgain", out bool _));
        }
    }
}
