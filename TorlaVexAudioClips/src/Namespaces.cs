// The program imports these namespaces; the types it uses from them are declared where they belong.
namespace TorlaVex.AudioClips.Tools.Converts
{
    /// <summary>
    /// Each namespace here holds one internal, empty, static class. The classes share the name
    /// NamespaceMarker, which compiles because each sits in a different namespace. None has
    /// members, so callers outside the class get nothing to use from it.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.IViewModels.AudioProcess
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Models
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.ViewModels.Command
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.ViewModels.Control
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Views
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Views.AudioProcess
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Views.ConvertView
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Views.Uninstall
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Views.VIP
{
    internal static class NamespaceMarker { }
}

namespace TorlaVex.AudioClips.Vip.ViewModels
{
    /// <summary>
    /// Vip.ViewModels is a namespace separate from the ViewModels ones above and needs its own
    /// marker.
    /// </summary>
    internal static class NamespaceMarker { }
}
