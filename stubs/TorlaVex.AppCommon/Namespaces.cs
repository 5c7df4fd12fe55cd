// Stand-in for namespaces of the maker's TorlaVex.AppCommon library that the program and TorlaVexAppCommonEx import but use no type
// from (Services, Enums, Helpers, Helpers.Http, Configs, DB, U); an internal marker class in each makes those
// `using` lines compile.
namespace TorlaVex.AppCommon.Services { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.Enums { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.Helpers { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.Helpers.Http { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.Configs { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.DB { internal static class NamespaceMarker { } }
namespace TorlaVex.AppCommon.U { internal static class NamespaceMarker { } }
