// Stand-in for Torlavex.Common.TorlavexDev (the maker's common library developer log): Logger writes each entry
// to the .NET trace listeners, so it shows in a debugger's output and in any listener the host adds.
using System;
using System.Diagnostics;

namespace Torlavex.Common
{
    public static class TorlavexDev
    {
        public static DevLogger Logger { get; } = new DevLogger();
    }

    public class DevLogger
    {
        public void Info(string message, string source) => Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [Info] {source}: {message}");
    }
}
