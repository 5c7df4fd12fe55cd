// Stand-in for Torlavex.UI, Torlavex.UI.Utils, .Primitives and .HyperlinkButtons (the maker's UI library): the program imports them
// but uses no type from them; an internal marker class in each makes those `using` lines compile.
namespace Torlavex.UI
{
    internal static class NamespaceMarker { }
}

namespace Torlavex.UI.Utils
{
    internal static class NamespaceMarker { }
}

namespace Torlavex.UI.Primitives
{
    internal static class NamespaceMarker { }
}

namespace Torlavex.UI.HyperlinkButtons
{
    internal static class NamespaceMarker { }
}
