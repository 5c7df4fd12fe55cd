// Stand-in for CommonUserControlLibrary.Utils and .Messages (the maker's shared control library): the program's
// windows import them but use no type from them; an internal marker class in each makes those `using` lines
// compile. (CommonUserControlLibrary and .Windows exist through FeedClaimOverlay's namespace.)
namespace CommonUserControlLibrary.Utils
{
    internal static class NamespaceMarker { }
}

namespace CommonUserControlLibrary.Messages
{
    internal static class NamespaceMarker { }
}
