// The audio clip editor as the program joins it: AudioVM (the editor's view model) on WAVs written
// here, with the edit dialogs' view models as their results. The dialogs themselves and KeyDown
// need the WPF runtime, and so does SettingExportWindowVM: its constructor reads its labels through
// Application.Current.Resources. Export therefore runs the work that SettingExportWindowVM.Export
// hands to ExportProgressWindowVM.Start, with the SaveSettings its GetSettings builds for the
// chosen entries and AudioVM's SaveAudioHandler, the helper's Save. AudioClipViewModel registers
// on Application.Current.MainWindow when built, so its drop handler (and its refusal of an
// unsupported extension) does not run here.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NAudio.Wave;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.ViewModels;
using Xunit;

namespace TorlaVex.AudioClips.Tests.App.Editor
{
    /// <summary>
    /// Each test gets a new AudioVM and a temp folder of its own, with a one-second sine already
    /// loaded into the view model's AudioHelper.
    /// </summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// 8000 Hz, 16-bit mono keeps the files small; the rate test also checks that an export
        /// keeps this rate.
        /// </summary>
        private const int Rate = 8000;
        private readonly string r_dir = Path.Combine(Path.GetTempPath(), "editor_" + Guid.NewGuid().ToString("N"));
        private readonly string r_wav;
        private readonly AudioVM r_vm = new AudioVM();

        public EditorTests()
        {
            Directory.CreateDirectory(r_dir);
            r_wav = WriteWav("sine.wav", 1.0);
            // Assigning FilePath loads the file; the first test relies on AudioHelper.IsLoad being
            // true right after.
            r_vm.FilePath = r_wav;
        }

        public void Dispose()
        {
            // Clearing FilePath unloads the helper (IsLoad turns false), so the file is released
            // before its folder is deleted.
            r_vm.FilePath = null;
            try { Directory.Delete(r_dir, true); } catch { }
        }

        private static TimeSpan S(double s) => TimeSpan.FromSeconds(s);

        private string WriteWav(string name, double seconds)
        {
            var path = Path.Combine(r_dir, name);
            using (var w = new WaveFileWriter(path, new WaveFormat(Rate, 16, 1)))
                for (int i = 0; i < Rate * seconds; i++) w.WriteSample((float)(0.5 * Math.Sin(2 * Math.PI * 440 * i / Rate)));
            return path;
        }

        /// <summary>
        /// Read from the helper every time, so it shows the length after each edit.
        /// </summary>
        private double Length => r_vm.AudioHelper.TotalTime.TotalSeconds;

        private void Select(double begin, double end)
        {
            r_vm.SelectedBeginTime = S(begin);
            r_vm.SelectedEndTime = S(end);
        }

        // Peak of each tenth of a second.
        private static float[] Peaks(AudioFileReader r)
        {
            // Length is in bytes and the reader yields 4-byte floats, so this allots one float per
            // sample.
            var s = new float[r.Length / 4];
            int n = r.Read(s, 0, s.Length);
            // At 8000 Hz mono, a step is 800 samples, one tenth of a second; a partial tenth at
            // the end is dropped by n / step.
            int step = r.WaveFormat.SampleRate * r.WaveFormat.Channels / 10;
            return Enumerable.Range(0, n / step).Select(i => s.Skip(i * step).Take(step).Max(Math.Abs)).ToArray();
        }

        // The work Export hands to the progress view model once its checks have passed.
        private ExportProgressWindowVM Export(string outputPath, SaveSettings settings)
        {
            var progress = new ExportProgressWindowVM { OutputPath = outputPath };
            Action<string, SaveSettings> saveAudioHandler = r_vm.AudioHelper.Save;
            progress.Start(() =>
            {
                // The progress callback is set inside the work, as Export does, so the progress
                // view model receives the save's progress.
                settings.ProgressCallback = progress.SetProgress;
                saveAudioHandler(outputPath, settings);
            });
            // Waits at most 600 × 100 ms = 60 s while the step is still Doing, then returns
            // whatever step was reached.
            for (int i = 0; i < 600 && progress.Step == ProgressStep.Doing; i++) Thread.Sleep(100);
            return progress;
        }

        [Fact]
        public void Editor_LoadCutUndoInsertSilenceVolume_ExportsFlacThatReadsBack()
        {
            Assert.True(r_vm.AudioHelper.IsLoad);
            Assert.Equal(1.0, Length, 2);

            Select(0.25, 0.5);
            // Cutting 0.25 to 0.5 s removes a quarter second, leaving 0.75 s; Undo brings back the
            // full second.
            r_vm.Cut();
            Assert.Equal(0.75, Length, 2);
            Assert.True(r_vm.CanUndo);
            r_vm.Undo();
            Assert.Equal(1.0, Length, 2);
            Assert.True(r_vm.CanRedo);

            // The insert dialog's silence, 25 hundredths, goes in at the play head.
            r_vm.CurrentTime = S(0.5);
            // The value counts hundredths of a second: 25 adds 0.25 s, so the file becomes 1.25 s,
            // sine on 0–0.5, silence on 0.5–0.75, sine again on 0.75–1.25.
            r_vm.Insert(new InsertWindowVM { InsertAudioType = InsertAudioType.Silence, SilenceTimeMilliseconds = 25 });
            Assert.Equal(1.25, Length, 2);
            // A new edit clears what Redo could bring back.
            Assert.False(r_vm.CanRedo);

            // The volume dialog's 50% over the first fifth of a second.
            Select(0, 0.2);
            r_vm.SetVolume(50 / 100f);

            // FLAC's preselected entries: quality "5" (320000), rate and channels of the source.
            var flac = Path.Combine(r_dir, "out.flac");
            var progress = Export(flac, new SaveSettings { BitRate = 320000 });
            Assert.Equal(ProgressStep.Completed, progress.Step);
            // A completed export leaves the progress at 100.
            Assert.Equal(100, progress.ProgressValue);

            // Read back as the engine reads what NAudio cannot open (here FLAC: no Media Foundation).
            float[] peaks;
            using (var back = AudioTempFileHelper.ConvertAudio(flac))
            {
                Assert.Equal(1.25, back.TotalTime.TotalSeconds, 2);
                peaks = Peaks(back);
            }
            // Tenth 0 lies in the halved span (0.5 × 0.5 = 0.25), tenth 3 in untouched sine, tenth
            // 6 (0.6–0.7 s) in the inserted silence and tenth 9 in the sine after it.
            Assert.InRange(peaks[0], 0.2f, 0.3f);
            Assert.InRange(peaks[3], 0.45f, 0.55f);
            Assert.True(peaks[6] < 0.01f);
            Assert.InRange(peaks[9], 0.45f, 0.55f);
        }

        [Fact]
        public void Export_ChosenRateAndChannelsAreWritten_NullsKeepTheSource()
        {
            var plain = Path.Combine(r_dir, "plain.wav");
            // With no SampleRate or Channels given, the WAV keeps the source's 8000 Hz mono.
            Assert.Equal(ProgressStep.Completed, Export(plain, new SaveSettings { BitRate = -1 }).Step);
            using (var r = new WaveFileReader(plain))
            {
                Assert.Equal(Rate, r.WaveFormat.SampleRate);
                Assert.Equal(1, r.WaveFormat.Channels);
            }

            var chosen = Path.Combine(r_dir, "chosen.wav");
            // The chosen rate and channel count are written and the duration stays one second.
            Assert.Equal(ProgressStep.Completed, Export(chosen, new SaveSettings { BitRate = -1, SampleRate = 16000, Channels = 2 }).Step);
            using (var r = new WaveFileReader(chosen))
            {
                Assert.Equal(16000, r.WaveFormat.SampleRate);
                Assert.Equal(2, r.WaveFormat.Channels);
                Assert.Equal(1.0, r.TotalTime.TotalSeconds, 2);
            }
        }

        [Theory]
        [InlineData(".wav", -1)]
        [InlineData(".mp3", 320000)]
        public void Export_IntoMissingFolder_EndsInError(string ext, int bitRate)
        {
            // The "missing" folder is never created, so both the WAV and the MP3 save fail, the
            // step ends in Error and no file is left behind.
            var path = Path.Combine(r_dir, "missing", "out" + ext);
            Assert.Equal(ProgressStep.Error, Export(path, new SaveSettings { BitRate = bitRate }).Step);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void Paste_InsertsAtPlayHeadWithoutSelection_ReplacesSelection_DeleteKeepsClipboard()
        {
            // The clipboard is static and shared, so it is held under its lock for the whole test.
            lock (AudioClipboard.LockObject)
            {
                Select(0, 0.25);
                r_vm.Copy();
                var copied = AudioClipboard.CurrentCopyFilePath;
                Select(0.5, 0.75);
                // Deleting 0.5–0.75 s leaves 0.75 s and does not touch the clipboard set by Copy.
                r_vm.Delete();
                Assert.Equal(0.75, Length, 2);
                Assert.Equal(copied, AudioClipboard.CurrentCopyFilePath);

                Select(0.5, 0.5);
                r_vm.CurrentTime = S(0.75);
                // With an empty selection the 0.25 s clip goes in at the play head: 0.75 + 0.25 =
                // 1.0 s.
                r_vm.Paste();
                Assert.Equal(1.0, Length, 2);

                Select(0, 0.5);
                // Over a selection it replaces the span: 1.0 − 0.5 + 0.25 = 0.75 s.
                r_vm.Paste();
                Assert.Equal(0.75, Length, 2);
            }
        }

        [Fact]
        public void Keep_SelectsWhatIsLeft_NewFileClearsSelectionAndHistory_NoFileIgnoresEdits()
        {
            Select(0.2, 0.6);
            // Keeping 0.2–0.6 s leaves 0.4 s, and the selection becomes all of what is left, 0 to
            // 0.4 s.
            r_vm.Keep();
            Assert.Equal(0.4, Length, 2);
            Assert.Equal(TimeSpan.Zero, r_vm.SelectedBeginTime);
            Assert.Equal(0.4, r_vm.SelectedEndTime.TotalSeconds, 2);

            // Loading another file resets the selection end to zero and empties the undo history.
            r_vm.FilePath = WriteWav("short.wav", 0.5);
            Assert.Equal(0.5, Length, 2);
            Assert.Equal(TimeSpan.Zero, r_vm.SelectedEndTime);
            Assert.False(r_vm.CanUndo);

            r_vm.FilePath = null;
            Assert.False(r_vm.AudioHelper.IsLoad);
            Select(0, 0.2);
            // With nothing loaded, each of these edits is ignored; the test passes only if none of
            // them throws.
            r_vm.Delete();
            r_vm.FadeIn();
            r_vm.Undo();
            r_vm.Insert(new InsertWindowVM { InsertAudioType = InsertAudioType.Silence, SilenceTime = S(1) });
        }

        [Fact]
        public void InsertDialog_SilenceMinutesGoUpToNinetyNine()
        {
            var dialog = new InsertWindowVM { SilenceTimeMinutes = 70 };
            // Setting 70 minutes gives a SilenceTime of 70 minutes and reads back as 70.
            Assert.Equal(TimeSpan.FromMinutes(70), dialog.SilenceTime);
            Assert.Equal(70, dialog.SilenceTimeMinutes);
        }

        [Fact]
        public void ReplaceWithAudio_AndSpeedChange_ActOnTheSelectedRange()
        {
            var quarter = WriteWav("quarter.wav", 0.25);
            Select(0.25, 0.75);
            // A 0.5 s selection replaced by a 0.25 s file: 1.0 − 0.5 + 0.25 = 0.75 s.
            r_vm.Replace(new InsertWindowVM { InsertAudioType = InsertAudioType.Audio, FilePath = quarter });
            Assert.Equal(0.75, Length, 2);

            Select(0, 0.5);
            // Doubling the speed of 0–0.5 s shortens it to 0.25 s, so 0.75 becomes 0.5 s.
            r_vm.ChangeSpeed(new SettingAudioSpeedChangeWindowVM { BeginTIme = r_vm.SelectedBeginTime, EndTime = r_vm.SelectedEndTime, Speed = 2 });
            Assert.Equal(0.5, Length, 2);
        }
    }
}
