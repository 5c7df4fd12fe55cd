// Stand-in for the maker's payment service (Torlavex.AppBase AppManager.Current.Payment) and its goods
// window view model base (Torlavex.AppBase.Pay.GoodsWindowVm): the registered goods window opens, but there
// is no store or payment server, so loading goods fails and the window lists the demo goods below instead;
// no order is created and every payment ends unpaid.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Torlavex.AppBase.Pay;
using Torlavex.Models.App;
using TorlaVexUI;

namespace Torlavex.AppBase
{
    public class PaymentManager
    {
        /// <summary>Demo goods listed when the store can't be reached: one per plan type, highest price first (plan, price, list price).</summary>
        internal static readonly (VipType Type, decimal Price, decimal OrgPrice)[] DemoGoods =
        {
            (VipType.Year2, 68, 168),
            (VipType.Year, 58, 98),
            (VipType.Season, 38, 68),
            (VipType.Normal, 28, 48),
        };

        private Type _goodsWindowType;
        private Type _goodsVmType;

        /// <summary>Whether pending QR code orders are polled; with no orders there is nothing to poll.</summary>
        public bool IsAutoQueryQrcodePayState { get; private set; }

        public void AutoQueryQrcodePayState() => IsAutoQueryQrcodePayState = true;

        // TWindow is not constrained to Window: that constraint made this class fail to load where WPF is absent.
        public void RegisterGoodsWindow<TWindow, TVm>() where TWindow : new() where TVm : GoodsWindowVm, new()
        {
            _goodsWindowType = typeof(TWindow);
            _goodsVmType = typeof(TVm);
        }

        public void OpenGoodsWindow(Window owner, string source = null)
        {
            if (_goodsWindowType != null) OpenCustomGoodsWindow(_goodsWindowType, _goodsVmType, owner);
        }

        /// <summary>Shows the window with a new view model, which loads its goods, unless the model says it can't open.</summary>
        public void OpenCustomGoodsWindow(Type windowType, Type vmType, Window owner)
        {
            var vm = (GoodsWindowVm)Activator.CreateInstance(vmType);
            if (!vm.CanOpen) return;
            var window = (Window)Activator.CreateInstance(windowType);
            if (owner != null && owner.IsVisible) window.Owner = owner;
            vm.Window = window;
            window.DataContext = vm;
            window.Loaded += async (s, e) => await vm.LoadAsync();
            window.ShowDialog();
        }

        /// <summary>No store here: the goods can't be loaded.</summary>
        public Task<GoodsInfo[]> GetGoodsByIdsAsync(params string[] ids)
            => Task.FromException<GoodsInfo[]>(new InvalidOperationException("No store in this build."));

        /// <summary>No payment server: the order ends unpaid.</summary>
        public Task<bool> OpenPayWindowAsync(OrderInfo orderInfo) => Task.FromResult(false);

        public Task<QrcodeOrder> CreateQrcodeOrderAsync(OrderInfo orderInfo, Window owner)
            => Task.FromException<QrcodeOrder>(new InvalidOperationException("No payment service in this build."));
    }

    public class QrcodeOrder
    {
        public ImageSource QrcodeImage { get; set; }
    }
}

namespace Torlavex.AppBase.Pay
{
    /// <summary>View model of a goods (purchase) window: the goods list, the selection and its pay QR code.</summary>
    public class GoodsWindowVm : UIVm
    {
        private bool _isGoodsLoading;
        private bool _isQrcodeLoading;
        private bool _qrcodeError;
        private ImageSource _qrcodeImage;
        private GoodsInfo _selectedGoods;

        public virtual string WindowName => GetType().Name;
        public virtual bool CanOpen => true;
        public Window Window { get; set; }
        public ObservableCollection<GoodsInfo> GoodsCollection { get; } = new ObservableCollection<GoodsInfo>();
        public PayTypeInfo SelectedPayTypeInfo { get; set; } = new PayTypeInfo { PayType = PayType.WeChat };
        public bool IsQrcodePayMode { get; set; } = true;

        public bool IsGoodsLoading { get => _isGoodsLoading; set => SetValue(ref _isGoodsLoading, value); }
        public bool IsQrcodeLoading { get => _isQrcodeLoading; set => SetValue(ref _isQrcodeLoading, value); }
        public bool QrcodeError { get => _qrcodeError; set => SetValue(ref _qrcodeError, value); }
        public ImageSource QrcodeImage { get => _qrcodeImage; set => SetValue(ref _qrcodeImage, value); }

        public GoodsInfo SelectedGoods
        {
            get => _selectedGoods;
            set => SetValue(ref _selectedGoods, value);
        }

        public async Task LoadAsync()
        {
            await LoadGoodsAsync();
            await LoadQrcodeAsync();
        }

        protected virtual async Task LoadGoodsAsync()
        {
            IsGoodsLoading = true;
            try
            {
                GoodsCollection.Clear();
                foreach (var goods in await AppManager.Current.Payment.GetGoodsByIdsAsync())
                    GoodsCollection.Add(goods);
            }
            catch
            {
                ShowDemoGoods();
            }
            IsGoodsLoading = false;
        }

        protected virtual async Task LoadQrcodeAsync()
        {
            if (SelectedGoods == null) return;
            IsQrcodeLoading = true;
            try
            {
                QrcodeImage = (await AppManager.Current.Payment.CreateQrcodeOrderAsync(new OrderInfo { GoodsId = SelectedGoods.Id, PayType = SelectedPayTypeInfo.PayType, Price = SelectedGoods.Price }, Window)).QrcodeImage;
                QrcodeError = false;
            }
            catch
            {
                QrcodeImage = null;
                QrcodeError = true;
            }
            IsQrcodeLoading = false;
        }

        /// <summary>Lists the demo goods when the goods can't be loaded and selects the first; no QR code can be made for them.</summary>
        protected void ShowDemoGoods()
        {
            GoodsCollection.Clear();
            foreach (var (type, price, orgPrice) in PaymentManager.DemoGoods)
                GoodsCollection.Add(new GoodsInfo { Id = "demo_" + type, VipType = type, Price = price, OrgPrice = orgPrice });
            SelectedGoods = GoodsCollection.FirstOrDefault();
            QrcodeError = true;
        }
    }
}
