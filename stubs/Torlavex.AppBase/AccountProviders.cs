// Stand-in for the maker's account providers (Torlavex.AppBase.Account: partner, device and WeChat/Alipay sign-in): with no sign-in server, choosing a provider changes nothing, every login fails and device user info is the account's user, never logged in.
using System;
using System.Threading.Tasks;
using Torlavex.Models.App;

namespace Torlavex.AppBase
{
    public static class AccountManagerEx
    {
        public static Task<bool> TryLoginAsync(AccountManager account) => account.LoginAsync();

        public static Task TryUpdateUserAsync(AccountManager account) => account.UpdateUserAsync();
    }
}

namespace Torlavex.AppBase.Account
{
    public class EvritraConfig
    {
        public string AppId { get; set; }
        public string MchId { get; set; }
        public string PrivateKey { get; set; }
    }

    public class EvritraAccountOptions
    {
        public EvritraConfig ApiConfig { get; set; }
    }

    public static class EvritraEx
    {
        /// <summary>Runs the caller's configuration; there is no partner server to hand it to.</summary>
        public static void RegisterEvritraAccount(AccountManager account, Action<EvritraAccountOptions> configure) => configure(new EvritraAccountOptions());

        public static void UseEvritraAccount(AccountManager account) { }
    }

    public static class EvritraDeviceEx
    {
        public static void RegisterEvritraDeviceAccount(AccountManager account, Action<EvritraAccountOptions> configure) => configure(new EvritraAccountOptions());

        public static void EnableUsingEvritraDeviceVipInfo(AccountManager account, bool enabled) { }

        public static Task<User> GetEvritraDeviceUserInfoAsync(AccountManager account) => Task.FromResult(account.User);

        public static Task<bool> TryAutoLoginWithCacheOrEvritraDeviceAsync(AccountManager account) => account.TryAutoLoginWithCacheOrTorlavexDeviceAsync();
    }

    public static class TorlavexDeviceAccountEx
    {
        public static void UseTorlavexDeviceAccount(AccountManager account) { }

        public static Task<User> GetTorlavexDeviceUserInfoAsync(AccountManager account) => Task.FromResult(account.User);

        public static Task<bool> TryAutoLoginWithCacheOrTorlavexDeviceAsync(AccountManager account) => account.TryAutoLoginWithCacheOrTorlavexDeviceAsync();
    }

    public static class WxOfficialAccountEx
    {
        public static void UseWxOfficialAccount(AccountManager account) { }
    }

    public static class WxAliAccountEx
    {
        public static void UseWxAliAccount(AccountManager account) { }
    }
}
