/*
 * User profile model holding identity, avatar, membership flags, membership expiry and a store
 * flag, each kept in a backing field and set through UIVm's SetValue.
 */
using TorlaVexUI;
using System;
using System.Windows.Media;

namespace TorlaVex.AppCommonEx.ViewModels
{
    public class UserInfo : UIVm
    {
        private string _id;
        public string ID
        {
            get { return _id; }
            set { SetValue(ref _id, value); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetValue(ref _name, value); }
        }

        private ImageSource _headImage;
        public ImageSource HeadImage
        {
            get { return _headImage; }
            set { SetValue(ref _headImage, value); }
        }
        private bool _isVIP = false;
        public bool IsVIP
        {
            get { return _isVIP; }
            // IsVIP, IsForeverVIP and IsMicrosoftStore also call OnPropertyChanged by name after
            // SetValue, so their setters notify listeners explicitly as well.
            set { SetValue(ref _isVIP, value); OnPropertyChanged(nameof(IsVIP)); }
        }
        private bool _isForeverVIP;
        /// <summary>
        /// 是否是终身VIP
        /// </summary>
        public bool IsForeverVIP
        {
            get { return _isForeverVIP; }
            set { SetValue(ref _isForeverVIP, value); OnPropertyChanged(nameof(IsForeverVIP)); }
        }
        /// <summary>
        /// Nothing in this class derives IsVIP or IsForeverVIP from VipExpired; each one is set on
        /// its own.
        /// </summary>
        private DateTime _vipExpired;
        public DateTime VipExpired
        {
            get { return _vipExpired; }
            set { SetValue(ref _vipExpired, value); }
        }

        private bool _isMicrosoftStore = false;
        public bool IsMicrosoftStore
        {
            get { return _isMicrosoftStore; }
            set { SetValue(ref _isMicrosoftStore, value); OnPropertyChanged(nameof(IsMicrosoftStore)); }
        }
    }
}
