// Stand-in for namespaces of the maker's app framework (Torlavex.AppBase.*, Torlavex.Models.*) that the program and TorlaVexAppCommonEx
// import; an internal marker class in each makes those `using` lines compile until their types land.
namespace Torlavex.AppBase.Account { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Pay.Models { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Products { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Products.Models { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Analysis { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.EvritraAccount { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Countries { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Controls { internal static class NamespaceMarker { } }
namespace Torlavex.AppBase.Common { internal static class NamespaceMarker { } }
namespace Torlavex.Models { internal static class NamespaceMarker { } }
namespace Torlavex.Models.Account { internal static class NamespaceMarker { } }
namespace Torlavex.Models.DB { internal static class NamespaceMarker { } }
namespace Torlavex.Models.DB.Tool { internal static class NamespaceMarker { } }
namespace TorlaVex.Models { internal static class NamespaceMarker { } }
