/*
 * Backs the complaint form: the phone and order numbers are checked through IDataErrorInfo against
 * their data-annotation attributes, and Commit sends them with the complaint text to
 * ComplaintHelper. Validation stays silent while IsInitialize is true, which lasts until either
 * checked field is first assigned or the form is submitted. Validate raises change notifications
 * for the attributed properties so bound views re-read the indexer, and that keeps ErrorDictionary
 * in step with the current errors. Commit goes ahead only when that dictionary is empty, and once
 * the complaint was sent it closes through CloseAction and the window it was given.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Controls;
using HandyControl.Data;
using TorlaVex.AppCommon;
using TorlaVex.AppCommonEx.Ex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace TorlaVex.AppCommonEx.ViewModels
{
    public class ComplaintSuggestionViewModel : ViewModelBase, IDataErrorInfo, HandyControl.Tools.Extension.IDialogResultable<bool>
    {
        public ComplaintSuggestionViewModel()
        {
            CommitCommand = new RelayCommand<System.Windows.Window>(Commit);
        }

        private bool _isInitialize = true;
        /// <summary>
        /// Maps a property name to all of its current error messages joined by newlines; the entry
        /// is removed as soon as the property validates.
        /// </summary>
        public Dictionary<string, string> ErrorDictionary = new Dictionary<string, string>();

        /// <summary>
        /// 提交指令
        /// </summary>
        public ICommand CommitCommand { get; set; }
        public string ProductName { get; set; } = "音频剪辑";

        public bool IsInitialize
        {
            get => _isInitialize;
            set => Set(ref _isInitialize, value);
        }

        /// <summary>
        /// Validates one property by reading its value through reflection and running its
        /// attributes. Example: PhoneNumber "12345" fails the pattern, which needs a 1, then a
        /// digit from 3 to 9, then nine more digits, so that message is stored and returned; a
        /// valid value returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // 未初始化时不返回校验结果
                if (IsInitialize)
                    return string.Empty;

                var context = new ValidationContext(this) { MemberName = columnName };

                var list = new List<ValidationResult>();
                var isValid = Validator.TryValidateProperty(GetType().GetProperty(columnName)?.GetValue(this, null), context, list);
                if (isValid)
                {
                    if (ErrorDictionary.ContainsKey(columnName))
                        ErrorDictionary.Remove(columnName);
                    return null;
                }

                ErrorDictionary[columnName] = string.Join(Environment.NewLine, list.Select(t => t.ErrorMessage).ToArray());

                return list.FirstOrDefault()?.ErrorMessage;
            }
        }

        public string Error => null;


        [Required(ErrorMessage = "请输入手机号")]
        [RegularExpression(@"^1[3456789]\d{9}$", ErrorMessage = "请输入正确的手机号")]
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                Set(ref _phoneNumber, value);
                // Any edit to a checked field ends the initial quiet phase, so errors start to
                // show.
                IsInitialize = false;
            }
        }
        private string _phoneNumber;

        [Required(ErrorMessage = "请输入订单号")]
        [MinLength(10, ErrorMessage = "请输入正确的订单号（不少于10位）")]
        public string OrderNo
        {
            get => _orderNo;
            set
            {
                Set(ref _orderNo, value);
                IsInitialize = false;
            }
        }
        private string _orderNo;

        /// <summary>
        /// 提交成功
        /// </summary>
        private async void Commit(System.Windows.Window _Window)
        {
            // Submitting ends the quiet phase, so empty fields are checked too. Validate only
            // raises notifications; the errors reach ErrorDictionary when the indexer is read for
            // them.
            IsInitialize = false;
            Validate();
            if (ErrorDictionary.Any()) return;

            var dic = new Dictionary<string, string>()
            {
                {"appBundle" , AppInfo.Current.PackageNameLower},
                {"phoneNo"   , PhoneNumber},
                {"orderNo"   , OrderNo},
                {"userId"   , Torlavex.AppBase.AppManager.Current.Account.User.Id},
                {"reasons"  , string.Format("{0}\r\n版本号:{1}\r\n渠道:{2}", Complaint, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3), Torlavex.AppBase.AppManager.Current.AppInfo.Platform)},
                {"systemType","windows"},
                {"appName"    , ProductName },
            };

            var result = await ComplaintHelper.ComplaintAsync(dic);

            if (result) Growl.Success(new GrowlInfo { Message = "提交成功", ShowDateTime = true, ShowCloseButton = true, WaitTime = 2, FlowDirection = FlowDirection.LeftToRight, Token = "Info" });
            else
            {
                // A failed submission is reported and the window stays open with the complaint.
                Growl.Error(new GrowlInfo { Message = "提交失败", ShowDateTime = true, ShowCloseButton = true, WaitTime = 2, FlowDirection = FlowDirection.LeftToRight, Token = "Info" });
                return;
            }

            // The two-second pause gives the success notice time to show before the window
            // closes.
            await Task.Delay(2000);

            CloseAction?.Invoke();

            _Window?.Close();
        }

        /// <summary>
        /// Result and CloseAction implement HandyControl's IDialogResultable, and CloseAction is
        /// invoked before the window itself is closed.
        /// </summary>
        public bool Result { get; set; }

        public Action CloseAction { get; set; }


        public string Complaint { get => _complaint; set => Set(ref _complaint, value); }
        private string _complaint;

        public void Validate()
        {
            var verifyFields = new List<string>();
            var properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // 需要验证的属性
            var items = properties.Where(p => Attribute.IsDefined(p, typeof(ValidationAttribute), false));
            verifyFields.AddRange(items.ToList().Select(t => t.Name));
            verifyFields.ForEach(RaisePropertyChanged);
        }
    }
}
