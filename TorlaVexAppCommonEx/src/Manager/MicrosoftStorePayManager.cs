/*
 * Finds the locally signed-in Windows user and builds a UserInfo from that account's name and from
 * the current app's Store add-on licences. GetUserLogin keeps the chosen user and its StoreContext
 * in static properties. It then treats the add-on licence with the latest expiration date as the
 * membership term. The call returns null both when no locally authenticated local user exists and
 * when any step throws, so callers cannot tell the two apart.
 */
using Windows.Services.Store;
using Windows.System;
using TorlaVex.AppCommonEx.ViewModels;
using TorlaVex.AppCommon;
using TorlaVex.AppCommonEx.Ex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Diagnostics;

namespace TorlaVex.AppCommonEx.Manager
{
    /// <summary>
    /// The pay business.
    /// </summary>
    public class MicrosoftStorePayManager
    {
        internal MicrosoftStorePayManager()
        {
        }


        /// <summary>
        /// Shared by every call; each successful GetUserLogin overwrites both this and the
        /// StoreContext below, which is built from it.
        /// </summary>
        private static User microsoftUser { get; set; }
        private static StoreContext microsoftStoreContext { get; set; }


        private void AssociationWindow()
        {
        }

        [ComImport]
        [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IInitializeWithWindow
        {
            void Initialize(IntPtr hwnd);
        }



        /// <summary>
        /// 获取当前用户登录信息
        /// </summary>
        /// <returns></returns>
        public static async Task<UserInfo> GetUserLogin()
        {
            try
            {
                Debug.WriteLine("获取微软商店登录信息");
                var users = (await User.FindAllAsync()).ToArray();

                var user = users.Where(p => p.AuthenticationStatus == UserAuthenticationStatus.LocallyAuthenticated && p.Type == UserType.LocalUser).FirstOrDefault();

                if (user != null)
                {
                    UserInfo userInfo = new UserInfo();

                    //记录
                    microsoftUser = user;
                    // The as-casts give null for a missing or non-string property, and
                    // concatenating null yields empty text, so Name can end up as a single space.
                    var first_name = await user.GetPropertyAsync(KnownUserProperties.FirstName) as string;
                    var last_name = await user.GetPropertyAsync(KnownUserProperties.LastName) as string;
                    userInfo.Name = first_name + " " + last_name;

                    microsoftStoreContext = StoreContext.GetForUser(microsoftUser);
                    List<StoreLicense> ListAppLicense = new List<StoreLicense>();

                    StoreAppLicense appLicense = await microsoftStoreContext.GetAppLicenseAsync();

                    var vips = appLicense.AddOnLicenses.Where(v => v.Value != null).OrderByDescending(x => x.Value.ExpirationDate.DateTime);
                    if (vips != null && vips.Count() > 0)
                    {
                        var vipExpired = vips.First().Value.ExpirationDate.DateTime;

                        // The latest expiry must fall on or after the midnight that starts
                        // tomorrow: at 15:00 today, an expiry of 23:00 today fails while one at
                        // 00:00 tomorrow passes. A failing latest licence leaves IsVIP and
                        // VipExpired as the new UserInfo set them.
                        if (vipExpired >= DateTime.Now.Date.AddDays(1))
                        {
                            userInfo.IsVIP = true;
                            userInfo.VipExpired = vips.First().Value.ExpirationDate.DateTime;
                        }

                    }
                    else
                    {
                        //尝鲜会员
                        userInfo.IsVIP = false;
                    }

                    return userInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

    }
}
