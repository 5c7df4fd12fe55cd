// The batch tool view models build on AudioProcessViewModelBase, whose constructor registers a
// drop handler on Application.Current.MainWindow (WPF), so these tests make the same engine calls
// each tool's StartProcess makes: Load, the tool's edit over 0..Duration, Save.
using System;
using System.IO;
using NAudio.Wave;
using TorlaVex.AudioClips.Core;
using Xunit;

namespace TorlaVex.AudioClips.Tests.App.Batch
{
    public class BatchToolEngineTests : IDisposable
    {
        private readonly string r_dir = Path.Combine(Path.GetTempPath(), "batch_" + Guid.NewGuid().ToString("N"));
        private readonly string r_first;
        private readonly string r_second;

        public BatchToolEngineTests()
        {
            Directory.CreateDirectory(r_dir);
            r_first = WriteWav("a.wav", 1.0, 440, 0.5);
            r_second = WriteWav("b.wav", 0.5, 660, 0.5);
        }

        public void Dispose()
        {
            try { Directory.Delete(r_dir, true); } catch { }
        }

        // A sine of the given length; silentTail seconds of zeros follow when given.
        private string WriteWav(string name, double seconds, double freq, double amp, double silentTail = 0)
        {
            var path = Path.Combine(r_dir, name);
            var format = WaveFormat.CreateIeeeFloatWaveFormat(44100, 1);
            using (var w = new WaveFileWriter(path, format))
            {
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
                var buf = new float[r.WaveFormat.SampleRate * r.WaveFormat.Channels];
                float peak = 0; int read;
                while ((read = r.Read(buf, 0, buf.Length)) > 0)
                    for (int i = 0; i < read; i++) peak = Math.Max(peak, Math.Abs(buf[i]));
                return peak;
            }
        }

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

        private static void AssertLength(double expectedSeconds, string path) =>
            Assert.InRange(Length(path).TotalSeconds, expectedSeconds - 0.05, expectedSeconds + 0.05);

        [Fact]
        public void Volume_halves_peak_and_keeps_length()
        {
            var outPath = Run((h, d) => h.SetVolume(TimeSpan.Zero, d, 0.5f));
            AssertLength(1.0, outPath);
            Assert.InRange(Peak(outPath), 0.2f, 0.3f);
        }

        [Fact]
        public void Fade_in_silences_the_start()
        {
            var outPath = Run((h, d) => h.FadeIn(TimeSpan.Zero, TimeSpan.FromSeconds(0.5)));
            using (var r = new AudioFileReader(outPath))
            {
                var buf = new float[441];
                r.Read(buf, 0, buf.Length);
                foreach (var v in buf) Assert.True(Math.Abs(v) < 0.05f);
            }
        }

        [Fact]
        public void Segmentation_keeps_the_chosen_range()
        {
            AssertLength(0.4, Run((h, d) => h.Keep(TimeSpan.FromSeconds(0.2), TimeSpan.FromSeconds(0.6))));
        }

        [Fact]
        public void Speed_change_doubles_speed_halves_length()
        {
            AssertLength(0.5, Run((h, d) => h.ChangeSpeed(TimeSpan.Zero, d, 2f, false)));
        }

        [Fact]
        public void Merge_writes_the_summed_length()
        {
            AssertLength(1.5, Run((h, d) => h.InsertAudio(h.CurrentTime, r_second)));
        }

        [Fact]
        public void Mute_removal_drops_the_silent_tail()
        {
            var source = WriteWav("silent.wav", 0.5, 440, 0.5, 1.0);
            var outPath = Run((h, d) => h.RemoveSilence(TimeSpan.Zero, d), source);
            Assert.True(Length(outPath).TotalSeconds < 1.2);
        }

        [Fact]
        public void Add_music_mixes_the_second_file_in()
        {
            var outPath = Run((h, d) => h.SetBGM(TimeSpan.Zero, d, r_second, 1f, true));
            AssertLength(1.0, outPath);
            Assert.True(Peak(outPath) > 0.55f);
        }

        [Fact]
        public void Vocal_and_bgm_extraction_keep_the_length()
        {
            AssertLength(1.0, Run((h, d) => h.ExtractingVocals(TimeSpan.Zero, d)));
            AssertLength(1.0, Run((h, d) => h.ExtractingBGM(TimeSpan.Zero, d)));
        }

        [Fact]
        public void Missing_source_fails_to_load()
        {
            var helper = Factory.Instance.CreateAudioHelper();
            Assert.ThrowsAny<Exception>(() => helper.Load(Path.Combine(r_dir, "missing.wav")));
        }
    }
}
