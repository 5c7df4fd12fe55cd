// Stand-in for the maker's EvritraAccountComponent library: the program imports it but uses no type from it;
// an internal marker class makes that `using` line compile.
namespace EvritraAccountComponent
{
    internal static class NamespaceMarker { }
}
