/*
 * Downloads one URL to a file by streaming the response body through a buffer, and reports
 * progress and state changes through events. Start resets the counters, creates a fresh
 * cancellation source and moves State from Starting to Downloading to Completed. Stop, called
 * while Starting or Downloading, sets Stopping and cancels, which ends Start in Stopped and
 * deletes the partial file. Any other failure ends in Error, with the exception kept in LastError,
 * and is not rethrown to the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TorlaVex.AudioClips.Core.Tools.Impls
{
    /// <summary>
    /// 文件下载帮助类
    /// </summary>
    public class FileDownloadHelper : IFileDownloadHelper
    {
        /// <summary>
        /// Shared by all instances, so connections are reused across downloads.
        /// </summary>
        private static readonly HttpClient s_r_client = new HttpClient();
        private CancellationTokenSource _cts;
        private FileDownloadState _state = FileDownloadState.Unstart;

        public long FileSize { get; private set; }
        public long DownloadedSize { get; private set; }
        public bool MonitorDownloadProgress { get; set; } = true;
        public FileDownloadSettings Settings { get; private set; }
        public Exception LastError { get; private set; }

        public FileDownloadState State
        {
            get => _state;
            private set
            {
                // Handlers run only on a real change and get both the old and the new state.
                if (_state == value) return;
                var old = _state;
                _state = value;
                FileDownloadStateChanged?.Invoke(this, new FileDownloadStateChangedEventArgs(old, value));
            }
        }

        public event EventHandler<FileDownloadProgressUpdateEventArgs> FileDownloadProgressUpdate;
        public event EventHandler<FileDownloadStateChangedEventArgs> FileDownloadStateChanged;

        public Task Start(string fileUrl, string filePath, int bufferLength = 1024 * 80)
        {
            return Start(new FileDownloadSettings { FileUrl = fileUrl, FilePath = filePath, BufferLength = bufferLength });
        }

        public async Task Start(FileDownloadSettings settings)
        {
            // These checks throw before any state change, so bad arguments reach the caller
            // instead of ending in Error.
            Verify.IsNull(settings, nameof(settings));
            Verify.IsNullOrWhiteSpace(settings.FileUrl, "settings.FileUrl");
            Verify.IsNullOrWhiteSpace(settings.FilePath, "settings.FilePath");

            Settings = settings;
            LastError = null;
            FileSize = 0;
            DownloadedSize = 0;
            // A new source for each call, so Stop cancels only the latest Start.
            _cts = new CancellationTokenSource();
            var token = _cts.Token;
            State = FileDownloadState.Starting;
            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                // rather than buffered whole in memory.
                using var response = await s_r_client.GetAsync(settings.FileUrl, HttpCompletionOption.ResponseHeadersRead, token);
                response.EnsureSuccessStatusCode();
                // -1 when the server sends no Content-Length; progress handlers must treat it as
                // unknown size.
                FileSize = response.Content.Headers.ContentLength ?? -1;
                // GetFullPath makes a bare file name resolve to the current folder, whose
                // directory name is not empty.
                var dir = Path.GetDirectoryName(Path.GetFullPath(settings.FilePath));
                Directory.CreateDirectory(dir);
                State = FileDownloadState.Downloading;
                using (var source = await response.Content.ReadAsStreamAsync(token))
                using (var target = File.Create(settings.FilePath))
                {
                    var buffer = new byte[settings.BufferLength];
                    var watch = Stopwatch.StartNew();
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read, token);
                        DownloadedSize += read;
                        if (MonitorDownloadProgress)
                        {
                            var seconds = watch.Elapsed.TotalSeconds;
                            // Speed is bytes per second averaged since the body began, e.g.
                            // 4,096,000 bytes after 2 s gives 2,048,000. The guard avoids dividing
                            // by zero on a very fast first read.
                            FileDownloadProgressUpdate?.Invoke(this, new FileDownloadProgressUpdateEventArgs(FileSize, DownloadedSize, seconds > 0 ? DownloadedSize / seconds : 0));
                        }
                    }
                }
                State = FileDownloadState.Completed;
            }
            catch (OperationCanceledException)
            {
                // A timeout of HttpClient surfaces as TaskCanceledException, which derives from
                // OperationCanceledException, so it also lands here as Stopped.
                Utils.GetFileHelper().TryDeleteFile(settings.FilePath);
                State = FileDownloadState.Stopped;
            }
            catch (Exception e)
            {
                // The partial file is left on disk in this case.
                LastError = e;
                State = FileDownloadState.Error;
            }
        }

        public void Stop()
        {
            // Does nothing before any Start or after a final state.
            if (State != FileDownloadState.Starting && State != FileDownloadState.Downloading) return;
            State = FileDownloadState.Stopping;
            _cts?.Cancel();
        }
    }
}
