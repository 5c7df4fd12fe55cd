/*
 * Starts external programs with no shell and no console window. A call then returns at once, waits
 * for the exit code, or collects standard output and error as one string. Every public overload
 * goes through Start. The overloads that take an argument string wrap it in ExecuteOptions with
 * WaitForExit left false, so Run(fileName, arguments) does not wait.
 */
using System.Diagnostics;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 运行外部程序
    /// </summary>
    public class ExecuteHelper : IExecuteHelper
    {
        private static Process Start(string fileName, ExecuteOptions options, bool redirect)
        {
            // Null Arguments becomes an empty string. With UseShellExecute false, fileName must
            // name an executable, not a document to open.
            var info = new ProcessStartInfo(fileName, options.Arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = redirect,
                RedirectStandardError = redirect,
            };
            if (!string.IsNullOrEmpty(options.WorkingDirectory)) info.WorkingDirectory = options.WorkingDirectory;
            return Process.Start(info);
        }

        public void Run(string fileName, ExecuteOptions options)
        {
            // Disposing the Process object does not end the child process, which keeps running
            // when WaitForExit is false.
            using var p = Start(fileName, options, false);
            if (options.WaitForExit) p.WaitForExit();
        }

        public void Run(string fileName, string arguments) => Run(fileName, new ExecuteOptions { Arguments = arguments });

        public int RunAndGetExitCode(string fileName, ExecuteOptions options)
        {
            // This overload always waits, whatever options.WaitForExit says.
            using var p = Start(fileName, options, false);
            p.WaitForExit();
            return p.ExitCode;
        }

        public int RunAndGetExitCode(string fileName, string arguments) => RunAndGetExitCode(fileName, new ExecuteOptions { Arguments = arguments });

        public string RunAndGetOutput(string fileName, ExecuteOptions options)
        {
            using var p = Start(fileName, options, true);
            // Stderr is read asynchronously while stdout is read to its end, so a child that fills
            // the stderr pipe cannot block while this thread waits on stdout.
            var err = p.StandardError.ReadToEndAsync();
            // The result is all of stdout followed by all of stderr, not interleaved in time
            // order.
            string output = p.StandardOutput.ReadToEnd() + err.Result;
            p.WaitForExit();
            return output;
        }

        public string RunAndGetOutput(string fileName, string arguments) => RunAndGetOutput(fileName, new ExecuteOptions { Arguments = arguments });
    }
}

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 运行选项
    /// </summary>
    public class ExecuteOptions
    {
        public string Arguments { get; set; }
        public bool WaitForExit { get; set; }
        public string WorkingDirectory { get; set; }
    }
}
