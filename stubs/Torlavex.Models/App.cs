// Stand-in for the maker's Torlavex.Models.App (shared app, account and payment models): the enums and
// plain data classes that the app framework stand-ins (AppManager, Account, Payment) hand to the program and TorlaVexAppCommonEx.
namespace Torlavex.Models.App
{
    /// <summary>The channel a build is published to.</summary>
    public enum PublishPlatform
    {
        Torlavex,
        TorlavexConnect,
        Torlavex_360,
        Torlavex_360_V2,
        UnitedDeploy,
        Evritra,
        EvritraTest,
        MSStore,
        QHStore,
        AliStore,
        MelmefenTech,
        XsySEM,
        PPTSEM,
    }

    public enum LoginState
    {
        NotLogin,
        Logining,
        Login_Success,
        Login_Failed,
        Logout,
    }

    /// <summary>The company that publishes the build (decides the legal links).</summary>
    public enum CompanyEntityType
    {
        zalbefen,
        evlaza,
    }

    public enum AccountType
    {
        None,
        WeChat,
        Alipay,
        EvritraDefault,
        TorlavexDeviceDefault,
    }

    public enum VipType
    {
        Normal,
        Season,
        Year,
        Year2,
    }

    public enum PayType
    {
        WeChat,
        Alipay,
        WeChatMiniPayment,
        AlipayMiniPayment,
        MicrosoftStore,
    }

    /// <summary>The signed-in user; the account stand-in never signs anyone in, so IsVip stays false.</summary>
    public class User
    {
        public string Id { get; set; }
        public string NickName { get; set; }
        public string Avatar { get; set; }
        public AccountType AccountType { get; set; }
        public bool IsVip { get; set; }
        public bool IsPermanentVip { get; set; }
    }

    /// <summary>One item of the goods list a payment window shows.</summary>
    public class GoodsInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public decimal OrgPrice { get; set; }
        public VipType VipType { get; set; }
        public bool Recommended { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public string Desc3 { get; set; }
        public string Desc4 { get; set; }
        public string Desc5 { get; set; }
    }

    public class OrderInfo
    {
        public string GoodsId { get; set; }
        public string Source { get; set; }
        public PayType PayType { get; set; }
        public decimal Price { get; set; }
    }

    public class PayTypeInfo
    {
        public PayType PayType { get; set; }
        public string Name { get; set; }
    }
}
