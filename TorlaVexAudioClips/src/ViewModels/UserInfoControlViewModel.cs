/*
 * Backs the account panel dialog. Its properties read live from AppManager.Current.Account and
 * AppInfo to expose login and membership state, account type, channel flags, avatar and device id,
 * and its commands drive login, logout, refresh, upgrade and close. Login and logout choose a path
 * by distribution channel and may switch the account's login provider. Afterwards they raise
 * change notifications for the computed flags, because those flags have no backing fields. Close
 * sets Result to false and invokes CloseAction, which the hosting dialog supplies; logout and the
 * upgrade command both end by closing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using TorlaVex.AudioClips.Helpers;
using Torlavex.AppBase;
using Torlavex.AppBase.Account;
using Torlavex.Models.App;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TorlaVex.AudioClips.ViewModels
{
    /// <summary>
    /// 个人信息控件
    /// </summary>
    public class UserInfoControlViewModel : ViewModelBase, IDialogResultable<bool>
    {
        /// <summary>
        /// This view model only ever sets it to false, inside Close.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// Supplied by whoever hosts the dialog; Close invokes it only if it is set.
        /// </summary>
        public Action CloseAction { get; set; }
        /// <summary>
        /// These flags are read straight from the shared account and app info with no backing
        /// field, so the view sees new values only after RaisePropertyChanged is raised for that
        /// name.
        /// </summary>
        public bool IsLogin { get => AppManager.Current.Account.IsLogin; }
        public bool IsVip { get => AppManager.Current.Account.User.IsVip; }
        public bool IsEvritraIntermodal => AppManager.Current.AppInfo?.Platform == PublishPlatform.Evritra;
        public bool IsQihuIntermodal => AppManager.Current.AppInfo?.Platform == PublishPlatform.QHStore;
        public bool IsMicrosoftStore => AppManager.Current.AppInfo?.Platform == PublishPlatform.MSStore;

        public bool IsEvritraDevice => AppManager.Current.Account.User.AccountType == AccountType.EvritraDefault;
        public bool IsTorlavexDevice => AppManager.Current.Account.User.AccountType == AccountType.TorlavexDeviceDefault;
        public bool IsSEM => AppManager.Current.AppInfo?.Platform == PublishPlatform.XsySEM || AppManager.Current.AppInfo?.Platform == PublishPlatform.PPTSEM;
        /// <summary>
        /// True when any of the four channel flags above is true.
        /// </summary>
        public bool IsQihu_Evritra => IsEvritraIntermodal || IsQihuIntermodal || IsMicrosoftStore || IsSEM;

        /// <summary>
        /// Captured once from the current user when the view model is built; later values reach the
        /// view only through the DeviceId setter, as Loade and Login use it.
        /// </summary>
        string deviceid = AppManager.Current.Account.User.Id;
        public string DeviceId
        {
            get
            {
                return deviceid;
            }
            set
            {
                deviceid = value;
                RaisePropertyChanged("DeviceId");
            }
        }
        ImageSource _headImg;
        public ImageSource HeadImg
        {
            get
            {
                // Picks the image from current state on every read rather than from the stored
                // field. Logged-out users, the three channels checked first, and users with an
                // empty Avatar all get the bundled header image. Otherwise the Avatar string is
                // decoded as Base64.
                if (AppManager.Current.Account.IsLogin)
                {
                    if (IsEvritraIntermodal || IsQihuIntermodal || IsMicrosoftStore)
                    {
                        return ImageHelper.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/UserInfo/header.png");
                    }
                    else
                   if (string.IsNullOrEmpty(AppManager.Current.Account.User.Avatar))
                    {
                        return ImageHelper.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/UserInfo/header.png");

                    }
                    else
                    {
                        return ImageHelper.Base64ToImageSource(AppManager.Current.Account.User.Avatar);
                    }
                }
                else
                {
                    return ImageHelper.GetBitImageSource("pack://application:,,,/TorlaVex.AudioClips;component/Resources/Img/UserInfo/header.png");
                }
            }
            // Assigning any value raises the HeadImg change, so a binding re-reads the getter;
            // Login assigns after a successful login for this reason.
            set
            {
                _headImg = value;
                RaisePropertyChanged("HeadImg");
            }
        }
        public RelayCommand LoginCommand { get; set; }
        public RelayCommand LoadedCommand { get; set; }

        public RelayCommand LoginOutCommand { get; set; }


        /// <summary>
        /// 关闭命令
        /// </summary>
        public RelayCommand CloseCommand { get; set; }

        /// <summary>
        /// 刷新命令
        /// </summary>
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// 开通Vip命令
        /// </summary>
        public RelayCommand OpenVipCommand { get; set; }




        public UserInfoControlViewModel()
        {
            LoginCommand = new RelayCommand(Login);
            CloseCommand = new RelayCommand(Close);
            LoginOutCommand = new RelayCommand(OutLogin);
            RefreshCommand = new RelayCommand(Refresh);
            OpenVipCommand = new RelayCommand(OpenVip);
            LoadedCommand = new RelayCommand(Loade);
        }



        /// <summary>
        /// Runs only for IsQihuIntermodal and the two SEM platforms, replacing the constructor-time
        /// DeviceId with the id from the fetched device user info; on other channels the cached
        /// value stays, as it does when the fetch fails.
        /// </summary>
        public async void Loade()
        {
            try
            {
                if (IsQihuIntermodal || AppManager.Current.AppInfo.Platform == PublishPlatform.XsySEM || AppManager.Current.AppInfo.Platform == PublishPlatform.PPTSEM)
                {
                    User user = await TorlavexDeviceAccountEx.GetTorlavexDeviceUserInfoAsync(AppManager.Current.Account);
                    DeviceId = user.Id;
                }
            }
            catch (Exception)
            {
            }
        }

        private async void Refresh()
        {
            // Reloads the account's user data, then raises the computed flags and the avatar so the
            // panel shows the new state.
            await Torlavex.AppBase.AppManager.Current.Account.UpdateUserAsync();
            RaisePropertyChanged("IsLogin");
            RaisePropertyChanged("IsVip");

            RaisePropertyChanged("IsEvritraDevice");
            RaisePropertyChanged("IsTorlavexDevice");
            RaisePropertyChanged("HeadImg");
        }

        private async void OpenVip()
        {
            // Closes this panel first, so it is gone before the goods window opens over the main
            // window.
            Close();
            AppManager.Current.Payment.OpenGoodsWindow(Application.Current.MainWindow, null);
        }


        public void Close()
        {
            // Marshals to the UI thread so it can be called from async continuations as well as
            // from commands.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Result = false;
                CloseAction?.Invoke();//关闭弹窗
            });
        }
        /// <summary>
        /// 调起登录窗口
        /// </summary>
        public async void Login()
        {
            // Each channel branch follows the same steps. If the user is still the default device
            // account, it switches the account to that channel's login provider and tries a login,
            // refreshing the avatar on success. It then fetches device user info to update
            // DeviceId. Exceptions in a branch are swallowed, so the notifications at the end
            // still run.
            if (AppManager.Current.AppInfo?.Platform == PublishPlatform.Evritra)
            {
                try
                {
                    if (AppManager.Current.Account.User.AccountType == AccountType.EvritraDefault)
                    {
                        Torlavex.AppBase.Account.EvritraEx.UseEvritraAccount(AppManager.Current.Account);
                        if (await Torlavex.AppBase.AccountManagerEx.TryLoginAsync(AppManager.Current.Account))
                        {
                            HeadImg = new System.Windows.Media.Imaging.BitmapImage();

                        }
                    }
                    // Runs whether or not a login was attempted, so DeviceId is refreshed for
                    // users who were already logged in too.
                    User user = await Torlavex.AppBase.Account.EvritraDeviceEx.GetEvritraDeviceUserInfoAsync(AppManager.Current.Account);

                    DeviceId = user.Id;
                }
                catch (Exception)
                {
                }
            }
            else if (AppManager.Current.AppInfo?.Platform == PublishPlatform.QHStore)
            {
                try
                {
                    if (AppManager.Current.Account.User.AccountType == AccountType.TorlavexDeviceDefault)
                    {
                        Torlavex.AppBase.Account.WxOfficialAccountEx.UseWxOfficialAccount(AppManager.Current.Account);
                        if (await Torlavex.AppBase.AccountManagerEx.TryLoginAsync(AppManager.Current.Account))
                        {
                            HeadImg = new System.Windows.Media.Imaging.BitmapImage();
                        }
                    }
                    User user = await TorlavexDeviceAccountEx.GetTorlavexDeviceUserInfoAsync(AppManager.Current.Account);

                    DeviceId = user.Id;
                }
                catch (Exception)
                {
                }
            }
            else if (AppManager.Current.AppInfo?.Platform == PublishPlatform.XsySEM || AppManager.Current.AppInfo?.Platform == PublishPlatform.PPTSEM)
            {

                try
                {
                    if (AppManager.Current.Account.User.AccountType == AccountType.TorlavexDeviceDefault)
                    {
                        Torlavex.AppBase.Account.WxAliAccountEx.UseWxAliAccount(AppManager.Current.Account);
                        if (await Torlavex.AppBase.AccountManagerEx.TryLoginAsync(AppManager.Current.Account))
                        {
                            HeadImg = new System.Windows.Media.Imaging.BitmapImage();

                        }
                    }
                    User user = await TorlavexDeviceAccountEx.GetTorlavexDeviceUserInfoAsync(AppManager.Current.Account);

                    DeviceId = user.Id;
                }
                catch (Exception)
                {

                }

            }
            else
            {
                // Other channels have no device account step and only run the account's automatic
                // login.
                await AppManager.Current.Account.AutoLoginAsync();
            }
            // The computed flags have no backing fields, so each must be raised by name once the
            // account has changed.
            RaisePropertyChanged("IsLogin");
            RaisePropertyChanged("IsVip");

            RaisePropertyChanged("IsEvritraDevice");
            RaisePropertyChanged("IsTorlavexDevice");
        }



        private async void OutLogin()
        {
            // Read before LogoutAsync, since logging out may change the current user and its
            // account type.
            bool isTorlavexDevice = Torlavex.AppBase.AppManager.Current.Account.User.AccountType == AccountType.TorlavexDeviceDefault;

            // On the IsQihuIntermodal channel, only a default device account takes this path; any
            // SEM platform takes the next branch whatever the account type. Both log out, put the
            // account back on the device provider and auto-login from cache or device, so the
            // panel ends on a device identity before closing.
            if (isTorlavexDevice && IsQihuIntermodal)
            {

                await Torlavex.AppBase.AppManager.Current.Account.LogoutAsync();

                Torlavex.AppBase.Account.TorlavexDeviceAccountEx.UseTorlavexDeviceAccount(AppManager.Current.Account);
                await AppManager.Current.Account.TryAutoLoginWithCacheOrTorlavexDeviceAsync();

                RaisePropertyChanged("IsLogin");
                RaisePropertyChanged("IsVip");

                RaisePropertyChanged("IsEvritraDevice");
                RaisePropertyChanged("IsTorlavexDevice");

                Close();
            }
            else if (AppManager.Current.AppInfo?.Platform == PublishPlatform.XsySEM || AppManager.Current.AppInfo?.Platform == PublishPlatform.PPTSEM)
            {

                await Torlavex.AppBase.AppManager.Current.Account.LogoutAsync();
                Torlavex.AppBase.Account.TorlavexDeviceAccountEx.UseTorlavexDeviceAccount(AppManager.Current.Account);
                await AppManager.Current.Account.TryAutoLoginWithCacheOrTorlavexDeviceAsync();
                RaisePropertyChanged("IsLogin");
                RaisePropertyChanged("IsVip");

                RaisePropertyChanged("IsEvritraDevice");
                RaisePropertyChanged("IsTorlavexDevice");

                Close();
            }
            else
            {
                // All other cases only log out, and they close the panel before raising the
                // notifications.
                await Torlavex.AppBase.AppManager.Current.Account.LogoutAsync();

                Close();
                RaisePropertyChanged("IsLogin");
                RaisePropertyChanged("IsVip");

                RaisePropertyChanged("IsEvritraDevice");
                RaisePropertyChanged("IsTorlavexDevice");
            }
        }
    }
}
