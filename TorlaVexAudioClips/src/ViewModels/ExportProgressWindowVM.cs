/*
 * Tracks one export for a progress dialog. Start runs the export action once on a background task
 * and sets Step to Doing; progress arrives through SetProgress, which clamps the value and moves
 * Step to Completed at 100, while an exception from the action moves Step to Error. When the
 * window closes, Closed cancels and clears the token source and, unless Step reached Completed,
 * keeps trying in the background to delete the unfinished output file. OpenOutputDir shows the
 * output file highlighted in Explorer.
 */
using TorlaVex.AudioClips.Enums;
using TorlaVexUI;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TorlaVex.AudioClips.ViewModels
{
    public class ExportProgressWindowVM : UIVm
    {
        private bool _completeProgressFlag = false;

        private ProgressStep _step;

        public ProgressStep Step
        {
            get
            {
                return _step;
            }
            set
            {
                SetValue(ref _step, value);
            }
        }

        private double _progressValue;

        public double ProgressValue
        {
            get
            {
                return _progressValue;
            }
            set
            {
                SetValue(ref _progressValue, value);
            }
        }

        /// <summary>
        /// Non-null from the first Start until Closed runs StopProgress, and Start uses it as its
        /// guard against a second run.
        /// </summary>
        private CancellationTokenSource _cts;

        /// <summary>
        /// Clamps to 0..100 before storing, so SetProgress(120) stores 100 and sets Completed, and
        /// SetProgress(-5) stores 0; this method only ever moves Step to Completed, never back.
        /// </summary>
        public void SetProgress(double value)
        {
            if (value < 0) value = 0;
            if (value > 100) value = 100;
            ProgressValue = value;
            if (ProgressValue >= 100)
            {
                Step = ProgressStep.Completed;
            }
        }

        /// <summary>
        /// 开始处理操作
        /// </summary>
        /// <param name="action"></param>
        public void Start(Action action)
        {
            // _cts stays set after the action finishes, so only the first call runs until Closed
            // clears it; later calls are dropped, not queued.
            if (_cts != null)
            {
                return;
            }

            _cts = new CancellationTokenSource();
            // Step changes before the task is queued, so the dialog shows the running state even
            // if the task starts late.
            Step = ProgressStep.Doing;
            Task.Run(() => {
                try
                {
                    action.Invoke();
                }
                catch 
                {
                    // The exception itself is discarded; the dialog learns of the failure only
                    // through Step. The token only keeps the task from starting if it is already
                    // cancelled; it does not interrupt a running action.
                    Step = ProgressStep.Error;
                }
            }, _cts.Token);
        }

        private void StartProgress()
        {
            _completeProgressFlag = false;
            Task.Run(() =>
            {
                try
                {
                    var cts = _cts;
                    while (!cts.IsCancellationRequested)
                    {
                        double v;
                        if (_completeProgressFlag)
                        {
                            v = ProgressValue + 1;
                        }
                        else
                        {
                            v = ProgressValue + (100 - ProgressValue) / 200;
                        }
                        if (v > 100) v = 100;
                        ProgressValue = v;
                        if (ProgressValue >= 100)
                        {
                            Step = ProgressStep.Completed;
                            break;
                        }
                        Thread.Sleep(30);
                    }
                }
                catch { }
            }, _cts.Token);
        }

        /// <summary>
        /// Cancels, disposes and clears the token source, swallowing any exception; once _cts is
        /// null, Start can begin a new run.
        /// </summary>
        private void StopProgress()
        {
            if (_cts != null)
            {
                try
                {
                    _cts.Cancel();
                    _cts.Dispose();
                    _cts = null;
                }
                catch { }
            }
        }

        private void CompleteProgress()
        {
            _completeProgressFlag = true;
        }

        public ICommand OpenOutputDirCommand => EnsureCommand(OpenOutputDir);

        public ICommand ClosedCommand => EnsureCommand(Closed);

        public string OutputDir { get; set; }
        public string OutputPath { get; set; }

        /// <summary>
        /// Runs when the window closes: it stops first, then removes the output unless the export
        /// completed.
        /// </summary>
        private void Closed()
        {
            StopProgress();
            // Any state other than Completed (Doing, Error or never started) counts as unfinished,
            // and OutputPath is deleted.
            if (Step != ProgressStep.Completed)
            {
                Task.Run(async () =>{
                    // The file may still be held open by the export, so deletion is retried.
                    // Trace: a failed attempt checks count (0, 1, ...) before incrementing and
                    // waits one second while count is 30 or less, so there are at most 32 attempts
                    // over about 31 seconds.
                    int count = 0;
                    while (true)
                    {
                        if (Core.Tools.Utils.GetFileHelper().TryDeleteFile(OutputPath))
                        {
                            break;
                        }
                        else
                        {
                            if (count++ > 30)
                            {
                                break;
                            }
                            else
                            {
                                await Task.Delay(1000);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Failures to start Explorer are swallowed, so the command does nothing visible on error.
        /// </summary>
        private void OpenOutputDir()
        {
            try
            {
                OpenDirectoryAndSelectFile(OutputDir, OutputPath);
            }
            catch { }
        }

        /// <summary>
        /// The /select switch makes Explorer open the file's folder with the file highlighted; the
        /// quotes keep a path with spaces as one argument, and directoryPath is used only as the
        /// working directory.
        /// </summary>
        private static void OpenDirectoryAndSelectFile(string directoryPath, string filePath)
        {
            using Process p = new Process();
            p.StartInfo.FileName = "explorer.exe";
            p.StartInfo.Arguments = "/select, \"" + filePath + "\"";
            p.StartInfo.WorkingDirectory = directoryPath;
            p.Start();
        }
    }
}
