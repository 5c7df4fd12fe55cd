// Stand-in for Torlavex.Common.Commands and Torlavex.Common.Helpers (the maker's common library): the program imports
// them but uses no type from them; an internal marker class in each makes those `using` lines compile.
namespace Torlavex.Common.Commands
{
    internal static class NamespaceMarker { }
}

namespace Torlavex.Common.Helpers
{
    internal static class NamespaceMarker { }
}
