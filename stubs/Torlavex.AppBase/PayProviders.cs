// Stand-in for the maker's partner payment providers (Torlavex.AppBase.Pay): registering them adds no payment server, so the payment stand-in keeps every order unpaid and QR code pay keeps failing.
namespace Torlavex.AppBase.Pay
{
    public class EvritraPayConfig
    {
        public string AppId { get; set; }
        public string MchId { get; set; }
        public string Key { get; set; }
    }

    public static class EvritraPayEx
    {
        public static void RegisterEvritraPay(PaymentManager payment, EvritraPayConfig config) { }
    }

    public static class EvritraQrcodePayV1Ex
    {
        public static void RegisterEvritraQrcodePayV1(PaymentManager payment, EvritraPayConfig config) { }
    }
}
