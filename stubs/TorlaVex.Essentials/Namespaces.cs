// Stand-in for TorlaVex.Essentials (the maker's essentials library): the program's batch tool view models import it
// but use no type from it; an internal marker class makes those `using` lines compile.
namespace TorlaVex.Essentials
{
    internal static class NamespaceMarker { }
}
