// Stand-in for the maker's LSCore library: the program imports it but uses no type from it; an internal
// marker class makes that `using` line compile.
namespace LSCore
{
    internal static class NamespaceMarker { }
}
