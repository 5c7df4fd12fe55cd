// The batch tool view models build on AudioProcessViewModelBase, whose constructor registers a
// drop handler on Application.Current.MainWindow (WPF), so these tests make the same engine calls
// each tool's StartProcess makes: Load, the tool's edit over 0..Duration, Save. Fade and
// segmentation (Keep) take the engine paths that tests/Core already covers. The task model each
// added file becomes is the program's own and runs here.
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor;
using TorlaVex.AudioClips.Core.Model;
using TorlaVex.AudioClips.Enums;
using TorlaVex.AudioClips.ViewModels.AudioProcess;
using Xunit;

namespace TorlaVex.AudioClips.Tests.App.Batch
{
    public class BatchToolEngineTests : IDisposable
    {
        /// <summary>
        /// A folder of its own under the temp path, named by a GUID without hyphens, so tests that
        /// run side by side never share files; the constructor fills it and Dispose removes it.
        /// </summary>
        private readonly string r_dir = Path.Combine(Path.GetTempPath(), "batch_" + Guid.NewGuid().ToString("N"));
        private readonly string r_first;
        private readonly string r_second;

        public BatchToolEngineTests()
        {
            Directory.CreateDirectory(r_dir);
            // r_first is one second of 440 Hz at amplitude 0.5 and is Run's default source;
            // r_second is half a second of 660 Hz at the same amplitude, which the music test
            // mixes in.
            r_first = WriteWav("a.wav", 1.0, 440, 0.5);
            r_second = WriteWav("b.wav", 0.5, 660, 0.5);
        }

        public void Dispose()
        {
            // A failed delete, for instance of a file still held open, is swallowed so cleanup
            // never fails a test.
            try { Directory.Delete(r_dir, true); } catch { }
        }

        // A sine of the given length; silentTail seconds of zeros follow when given.
        private string WriteWav(string name, double seconds, double freq, double amp, double silentTail = 0)
        {
            var path = Path.Combine(r_dir, name);
            // Mono 32-bit float at 44.1 kHz, so the samples below are stored as computed, with no
            // conversion to integers.
            var format = WaveFormat.CreateIeeeFloatWaveFormat(44100, 1);
            using (var w = new WaveFileWriter(path, format))
            {
                // Sample counts are truncated: one second gives 44100 sine samples, and a
                // silentTail of 1.0 adds 44100 more that stay zero because a new float array
                // starts zeroed.
                int n = (int)(44100 * seconds), s = (int)(44100 * silentTail);
                var buf = new float[n + s];
                for (int i = 0; i < n; i++)
                    buf[i] = (float)(amp * Math.Sin(2 * Math.PI * freq * i / 44100));
                w.WriteSamples(buf, 0, buf.Length);
            }
            return path;
        }

        private static SaveSettings WavSettings() => new SaveSettings { BitRate = -1 };

        private static TimeSpan Length(string path)
        {
            using (var r = new AudioFileReader(path)) return r.TotalTime;
        }

        private static float Peak(string path)
        {
            using (var r = new AudioFileReader(path))
            {
                // One second of samples across all channels per read; the result is the largest
                // absolute sample of the whole file, over every channel.
                var buf = new float[r.WaveFormat.SampleRate * r.WaveFormat.Channels];
                float peak = 0; int read;
                while ((read = r.Read(buf, 0, buf.Length)) > 0)
                    for (int i = 0; i < read; i++) peak = Math.Max(peak, Math.Abs(buf[i]));
                return peak;
            }
        }

        /// <summary>
        /// Load, edit, then save to a new GUID-named WAV. The edit gets the length read before it
        /// runs, so it acts over the whole source; an edit that changes the length, as Merge does,
        /// must read h.TotalTime itself.
        /// </summary>
        private string Run(Action<IAudioHelper, TimeSpan> edit, string source = null)
        {
            source = source ?? r_first;
            var helper = Factory.Instance.CreateAudioHelper();
            helper.Load(source);
            var duration = helper.TotalTime;
            edit?.Invoke(helper, duration);
            var outPath = Path.Combine(r_dir, Guid.NewGuid().ToString("N") + ".wav");
            helper.Save(outPath, WavSettings());
            Assert.True(File.Exists(outPath));
            return outPath;
        }

        /// <summary>
        /// A tolerance of 0.05 s either way: an expected 1.0 accepts 0.95 to 1.05.
        /// </summary>
        private static void AssertLength(double expectedSeconds, string path) =>
            Assert.InRange(Length(path).TotalSeconds, expectedSeconds - 0.05, expectedSeconds + 0.05);

        [Fact]
        public void Volume_halves_peak_and_keeps_length()
        {
            // The source peak of 0.5 at half volume gives about 0.25, inside 0.2 to 0.3.
            var outPath = Run((h, d) => h.SetVolume(TimeSpan.Zero, d, 0.5f));
            AssertLength(1.0, outPath);
            Assert.InRange(Peak(outPath), 0.2f, 0.3f);
        }

        [Fact]
        public void Speed_change_doubles_speed_halves_length()
        {
            // One second played at twice the speed lasts 0.5 s.
            AssertLength(0.5, Run((h, d) => h.ChangeSpeed(TimeSpan.Zero, d, 2f, false)));
        }

        // Peak of the first channel between two times.
        private static float PeakBetween(string path, double from, double to)
        {
            using (var r = new AudioFileReader(path))
            {
                r.CurrentTime = TimeSpan.FromSeconds(from);
                // The buffer holds the span's frames times the channel count: 0.1 to 0.9 s of mono
                // at 44100 Hz is 35280 samples. Max throws if nothing was read.
                var buf = new float[(int)((to - from) * r.WaveFormat.SampleRate) * r.WaveFormat.Channels];
                int read = r.Read(buf, 0, buf.Length);
                // Keeping every Channels-th sample, starting at index 0, leaves only the first
                // channel.
                return buf.Take(read).Where((v, i) => i % r.WaveFormat.Channels == 0).Max(Math.Abs);
            }
        }

        [Fact]
        public void Merge_joins_the_files_in_list_order()
        {
            // AudioMergeViewModel.StartProcess: load the first file, insert each next one at the
            // helper's TotalTime, save once. (Its base class holds WPF Visibility fields, so the
            // view model itself can't be loaded here.)
            var outPath = Run((h, d) =>
            {
                // Inserting at the current TotalTime appends. After this insert the total is 1.5
                // s, so the next file goes in at 1.5, leaving amplitude 0.2 from 0 to 1 s, 0.5
                // from 1 to 1.5 s and 0.8 from 1.5 to 2 s.
                h.InsertAudio(h.TotalTime, WriteWav("mb.wav", 0.5, 660, 0.5));
                h.InsertAudio(h.TotalTime, WriteWav("mc.wav", 0.5, 330, 0.8));
            }, WriteWav("ma.wav", 1.0, 440, 0.2));
            AssertLength(2.0, outPath);
            // Each window lies inside one segment and away from the joins, so its peak belongs to
            // a single source file.
            Assert.InRange(PeakBetween(outPath, 0.1, 0.9), 0.15f, 0.25f);
            Assert.InRange(PeakBetween(outPath, 1.1, 1.4), 0.45f, 0.55f);
            Assert.InRange(PeakBetween(outPath, 1.6, 1.9), 0.75f, 0.85f);
        }

        [Fact]
        public void Mute_removal_drops_the_silent_tail()
        {
            // 0.5 s of sine followed by 1.0 s of zeros is 1.5 s; a result under 1.2 s means at
            // least 0.3 s of the silence was dropped.
            var source = WriteWav("silent.wav", 0.5, 440, 0.5, 1.0);
            var outPath = Run((h, d) => h.RemoveSilence(TimeSpan.Zero, d), source);
            Assert.True(Length(outPath).TotalSeconds < 1.2);
        }

        [Fact]
        public void Add_music_mixes_the_second_file_in()
        {
            // Each file peaks at 0.5, so a peak above 0.55 can only come from the second file
            // being added onto the first at volume 1.
            var outPath = Run((h, d) => h.SetBGM(TimeSpan.Zero, d, r_second, 1f, true));
            AssertLength(1.0, outPath);
            Assert.True(Peak(outPath) > 0.55f);
        }

        [Fact]
        public void Vocal_and_bgm_extraction_keep_the_length()
        {
            // Only the length is checked; the content of either extraction is not.
            AssertLength(1.0, Run((h, d) => h.ExtractingVocals(TimeSpan.Zero, d)));
            AssertLength(1.0, Run((h, d) => h.ExtractingBGM(TimeSpan.Zero, d)));
        }

        // Upward zero crossings of the first channel: a sine's frequency times its length.
        private static int Crossings(string path)
        {
            using (var r = new AudioFileReader(path))
            {
                var buf = new float[r.WaveFormat.SampleRate * r.WaveFormat.Channels];
                int read, count = 0; float last = 0;
                while ((read = r.Read(buf, 0, buf.Length)) > 0)
                    for (int i = 0; i < read; last = buf[i], i += r.WaveFormat.Channels)
                        if (last < 0 && buf[i] >= 0) count++;
                return count;
            }
        }

        [Fact]
        public void Modulation_raises_the_pitch_and_keeps_length()
        {
            var outPath = Run((h, d) => h.PitchShift(TimeSpan.Zero, d, 400));
            AssertLength(1.0, outPath);
            // Four semitones up: sox's pitch effect rises by more than 1.2 times.
            Assert.InRange(Crossings(outPath) / (double)Crossings(r_first), 1.2, 1.5);
        }

        [Fact]
        public void Noise_reduction_lowers_what_the_profile_holds()
        {
            var outPath = Run((h, d) => h.Noise(TimeSpan.Zero, d, NoiseLevel.VeryHigh));
            AssertLength(1.0, outPath);
            // The input is a clean sine peaking at 0.5, and the test expects the reduction to
            // bring the peak below 0.45.
            Assert.True(Peak(outPath) < 0.45f);
        }

        [Fact]
        public void Format_conversion_writes_the_chosen_format()
        {
            var helper = Factory.Instance.CreateAudioHelper();
            helper.Load(r_first);
            var outPath = Path.Combine(r_dir, "out.flac");
            // The settings are the same ones the WAV saves use, so the FLAC output comes from the
            // .flac extension of the save path.
            helper.Save(outPath, WavSettings());
            // Unload comes before the output file is read back.
            helper.Unload();
            // "fLaC" is the marker that opens every FLAC stream.
            Assert.Equal("fLaC", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(outPath), 0, 4));
        }

        [Fact]
        public void Compression_writes_a_smaller_file_and_add_cover_tags_it()
        {
            var helper = Factory.Instance.CreateAudioHelper();
            helper.Load(r_first);
            var compressed = Path.Combine(r_dir, "small.mp3");
            helper.Compression(1, compressed);
            // The one-second float WAV is 44100 samples of 4 bytes, about 176 KB, so the MP3 has
            // to come in under roughly 88 KB.
            Assert.True(new FileInfo(compressed).Length < new FileInfo(r_first).Length / 2);

            var cover = Path.Combine(r_dir, "cover.png");
            File.WriteAllBytes(cover, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            // A file already at the save path is replaced.
            var outPath = Path.Combine(r_dir, "covered.mp3");
            // A 4096-byte file of zeros; finding tags in its place afterwards shows it was
            // overwritten.
            File.WriteAllBytes(outPath, new byte[4096]);
            var model = new AudioCoverModel { AuidoCoverPath = cover, Auidotitle = "Title", Artist = "Artist" };
            // The covered file is written to outPath and its audio is taken from the compressed
            // MP3.
            Assert.True(AudioAddCoverHepler.SetAudioCover(model, outPath, compressed));
            // ID3v2 tags sit at the start of an MP3, so the first 4096 bytes hold the APIC picture
            // frame and the title; the file has to be at least that long, or GetString throws.
            var tags = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(outPath), 0, 4096);
            Assert.Contains("APIC", tags);
            Assert.Contains("Title", tags);
        }

        [Fact]
        public void Task_model_reads_duration_and_takes_the_output_folder_of_its_path_type()
        {
            // The out flag reports whether the source could be read. With PathType Default, the
            // output folder is the source file's own folder, r_dir.
            var custom = new AudioProcessTaskModel(new FileArgs { SourceFilePath = r_first, PathType = SavePathType.Custom, CustomPath = "/out" }, out bool customLoaded);
            var beside = new AudioProcessTaskModel(new FileArgs { SourceFilePath = r_first, PathType = SavePathType.Default }, out bool besideLoaded);
            Assert.True(customLoaded && besideLoaded);
            Assert.Equal(TaskState.Loaded, custom.DisplayStatus);
            Assert.InRange(custom.Duration.TotalSeconds, 0.95, 1.05);
            Assert.Equal("/out", custom.OutPutPath);
            Assert.Equal(r_dir, beside.OutPutPath);
        }

        [Fact]
        public void Task_model_of_a_missing_file_is_not_loaded()
        {
            // A missing source leaves the model unloaded: the flag is false, the state stays None
            // and no file name is set.
            var model = new AudioProcessTaskModel(new FileArgs { SourceFilePath = Path.Combine(r_dir, "missing.wav") }, out bool loaded);
            Assert.False(loaded);
            Assert.Equal(TaskState.None, model.DisplayStatus);
            Assert.Null(model.FileName);
        }

        [Fact]
        public void Task_progress_shows_percent_and_one_hundred_when_done()
        {
            var model = new AudioProcessTaskModel(new FileArgs { SourceFilePath = r_first }, out _);
            var changed = new System.Collections.Generic.List<string>();
            // The handler is attached before Done so the change notification it raises is
            // recorded.
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            model._pvc.Done();
            Assert.Equal("100", model.ExecuteProgressFormat);
            Assert.Contains(nameof(model.ExecuteProgressFormat), changed);
        }
    }
}
