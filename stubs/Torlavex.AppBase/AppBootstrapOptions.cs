// Stand-in for the maker's Torlavex.AppBase start options and app event args (outside code that can't be had).
using System;
using System.Windows;
using System.Windows.Interop;

namespace Torlavex.AppBase
{
    /// <summary>Options that Program.Main hands to TorlavexAppCore.Run.</summary>
    public class AppBootstrapOptions
    {
        public string[] Args { get; set; }
        public bool IsSingleInstance { get; set; }
        public bool ShowStartupWindowBeforeMainWindow { get; set; }
        public RenderMode ProcessRenderMode { get; set; }
    }

    /// <summary>An unhandled exception reported to the app; Handled keeps it running.</summary>
    public class AppExceptionEventArgs : EventArgs
    {
        public AppExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    /// <summary>A second start of the app while single instance, with its arguments.</summary>
    public class StartupNextAppInstanceEventArgs : EventArgs
    {
        public StartupNextAppInstanceEventArgs(string[] args) { Args = args; }
        public string[] Args { get; }
    }
}
