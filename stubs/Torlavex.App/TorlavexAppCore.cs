// Stand-in for the maker's Torlavex.App.TorlavexAppCore<TApp> (the app framework's start-up core): Run keeps the
// app to one instance when asked (a named mutex; a second start hands its arguments over a named pipe),
// creates the WPF application, runs the start-up configuration and auto login, shows the main window and
// routes unhandled exceptions, exit and next-instance starts to the overridable hooks.
using System;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Torlavex.AppBase;
using Torlavex.Common;

namespace Torlavex.App
{
    public abstract class TorlavexAppCore<TApp> where TApp : Application, new()
    {
        private Mutex _instanceMutex;

        protected TApp WpfApp { get; private set; }

        private static string InstanceName => "Torlavex_" + (Assembly.GetEntryAssembly()?.GetName().Name ?? "app");

        protected abstract Window CreateMainWindow();

        protected abstract void OnStartupConfiguration();

        protected virtual Task<bool> TryAutoLoginAsync() => AppManager.Current.Account.AutoLoginAsync();

        protected virtual void Account_LoginStateChanged(object sender, EventArgs e)
            => TorlavexDev.Logger.Info(AppManager.Current.Account.LoginState.ToString(), nameof(Account_LoginStateChanged));

        protected virtual void OnException(AppExceptionEventArgs e)
        {
            TorlavexDev.Logger.Info(e.Exception.ToString(), nameof(OnException));
            TorlaVex.AppCommon.AppReport.ReportException(e.Exception);
        }

        /// <summary>Another start of the app while this one runs: bring the main window to the front.</summary>
        protected virtual void OnStartupNextApp(StartupNextAppInstanceEventArgs e)
        {
            var window = WpfApp?.MainWindow;
            if (window == null) return;
            if (window.WindowState == WindowState.Minimized) window.WindowState = WindowState.Normal;
            window.Show();
            window.Activate();
        }

        protected virtual void OnExit(ExitEventArgs e) => TorlavexDev.Logger.Info("exit " + e.ApplicationExitCode, nameof(OnExit));

        public int Run(AppBootstrapOptions options)
        {
            if (options.IsSingleInstance)
            {
                _instanceMutex = new Mutex(true, InstanceName, out bool createdNew);
                if (!createdNew)
                {
                    SendArgsToFirstInstance(options.Args ?? Array.Empty<string>());
                    return 0;
                }
            }

            System.Windows.Media.RenderOptions.ProcessRenderMode = options.ProcessRenderMode;
            WpfApp = new TApp();
            // App.xaml's resources load through the generated InitializeComponent when the class has one.
            typeof(TApp).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.Public)?.Invoke(WpfApp, null);

            WpfApp.DispatcherUnhandledException += (s, e) =>
            {
                var args = new AppExceptionEventArgs(e.Exception);
                OnException(args);
                e.Handled = args.Handled;
            };
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                if (e.ExceptionObject is Exception ex) OnException(new AppExceptionEventArgs(ex));
            };
            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                var args = new AppExceptionEventArgs(e.Exception);
                OnException(args);
                if (args.Handled) e.SetObserved();
            };
            WpfApp.Exit += (s, e) => OnExit(e);
            WpfApp.Startup += async (s, e) =>
            {
                OnStartupConfiguration();
                if (options.IsSingleInstance) ListenForNextInstances();
                await TryAutoLoginAsync();
                var window = CreateMainWindow();
                WpfApp.MainWindow = window;
                window.Show();
            };
            return WpfApp.Run();
        }

        private static void SendArgsToFirstInstance(string[] args)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", InstanceName, PipeDirection.Out))
                {
                    pipe.Connect(3000);
                    using (var writer = new StreamWriter(pipe))
                        writer.Write(string.Join("\n", args));
                }
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                TorlavexDev.Logger.Info(ex.Message, nameof(SendArgsToFirstInstance));
            }
        }

        private void ListenForNextInstances()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    using (var pipe = new NamedPipeServerStream(InstanceName, PipeDirection.In))
                    {
                        await pipe.WaitForConnectionAsync();
                        string text;
                        using (var reader = new StreamReader(pipe))
                            text = await reader.ReadToEndAsync();
                        var args = text.Length == 0 ? Array.Empty<string>() : text.Split('\n');
                        await WpfApp.Dispatcher.InvokeAsync(() => OnStartupNextApp(new StartupNextAppInstanceEventArgs(args)));
                    }
                }
            });
        }
    }
}
