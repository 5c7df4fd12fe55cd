/*
 * The entry point runs Main on an STA thread, as WPF requires, and starts the singleton app as a
 * single instance. The main window opens without a startup window being shown first.
 */
using System;
using System.Windows.Interop;

namespace TorlaVex.AudioClips
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            TorlavexApp.Instance.Run(new Torlavex.AppBase.AppBootstrapOptions()
            {
                Args = args,
                IsSingleInstance = true,
                ShowStartupWindowBeforeMainWindow = false,
                ProcessRenderMode = RenderMode.Default,
            });
        }
    }
}
