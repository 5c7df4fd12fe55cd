// Editor jobs of the engine (TorlaVexAudioClipsCore) through Factory.Instance.CreateAudioHelper() on a short WAV written here.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using NAudio.Wave;
using TorlaVex.AudioClips.Core;
using TorlaVex.AudioClips.Core.Editor.Helpers;
using Xunit;

namespace TorlaVexAudioClips.Tests.Core
{
    /// <summary>
    /// Each test gets a fresh instance whose constructor writes a one-second, 8000 Hz mono sine
    /// into a unique temp folder and loads it into a new helper, and Dispose unloads the helper and
    /// deletes the folder. Tests either check the helper's own length, history and event state
    /// directly or save the edited audio through Samples() and inspect the decoded sample values.
    /// Positions in the assertions are sample indexes at 8000 per second, so index 2000 is 0.25 s.
    /// </summary>
    public class AudioHelperTests : IDisposable
    {
        private const int Rate = 8000;
        /// <summary>
        /// A GUID in the folder name keeps the files of separate test instances apart.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tvac_core_" + Guid.NewGuid().ToString("N"));
        private readonly string _wav;
        private readonly IAudioHelper _helper = Factory.Instance.CreateAudioHelper();

        public AudioHelperTests()
        {
            Directory.CreateDirectory(_dir);
            _wav = Path.Combine(_dir, "sine.wav");
            // The format is 16-bit mono, so the 8000 float samples of a 440 Hz sine at amplitude
            // 0.5 are quantized to 16-bit as they are written.
            using (var w = new WaveFileWriter(_wav, new WaveFormat(Rate, 16, 1)))
                for (int i = 0; i < Rate; i++) w.WriteSample((float)(0.5 * Math.Sin(2 * Math.PI * 440 * i / Rate)));
            _helper.Load(_wav);
        }

        public void Dispose()
        {
            _helper.Unload();
            // Errors while deleting are swallowed so that a file still held open cannot fail a
            // test during cleanup.
            try { Directory.Delete(_dir, true); } catch { }
        }

        private static TimeSpan S(double s) => TimeSpan.FromSeconds(s);

        private float[] Samples()
        {
            // A new file name per call keeps a later call from overwriting a file saved by an
            // earlier call in the same test.
            var path = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".wav");
            _helper.Save(path, new SaveSettings());
            using var r = new WaveFileReader(path);
            // The buffer holds SampleCount times Channels floats, and the result is trimmed to the
            // count Read actually returned.
            var buf = new float[r.SampleCount * r.WaveFormat.Channels];
            int n = r.ToSampleProvider().Read(buf, 0, buf.Length);
            return buf.Take(n).ToArray();
        }

        [Fact]
        public void Load_GivesLengthAndWaveform()
        {
            Assert.True(_helper.IsLoad);
            Assert.Equal(1.0, _helper.TotalTime.TotalSeconds, 2);
            var items = _helper.GetWaveform(100).ToList();
            // The bounds allow for the sine's 0.5 amplitude after 16-bit rounding.
            Assert.InRange(items.Max(x => x.Value), 0.45f, 0.51f);
            Assert.InRange(items.Min(x => x.Value), -0.51f, -0.45f);
            Assert.True(items.Last().Time < _helper.TotalTime);
        }

        [Fact]
        public void Cut_ShortensByRange_UndoRestores_RedoReapplies()
        {
            bool edited = false;
            _helper.NewEdit += (s, e) => edited = true;
            // Removing 0.25 to 0.5 s takes 0.25 s out, leaving 0.75 s.
            _helper.Cut(S(0.25), S(0.5));
            Assert.True(edited);
            Assert.Equal(0.75, _helper.TotalTime.TotalSeconds, 2);
            Assert.True(_helper.CanUndo);
            _helper.Undo();
            Assert.Equal(1.0, _helper.TotalTime.TotalSeconds, 2);
            Assert.True(_helper.CanRedo);
            _helper.Redo();
            Assert.Equal(0.75, _helper.TotalTime.TotalSeconds, 2);
            // After the only undone edit is redone, there is nothing left to redo.
            Assert.False(_helper.CanRedo);
        }

        [Fact]
        public void Keep_LeavesOnlyRangeAndSelectsAll()
        {
            TimeSpan? end = null;
            _helper.SelectedRangeTimeChanged += (s, e) => end = e.EndTime;
            _helper.Keep(S(0.2), S(0.6));
            Assert.Equal(0.4, _helper.TotalTime.TotalSeconds, 2);
            // The event's end time equals the new 0.4 s length, so the selection spans all that
            // remains.
            Assert.Equal(0.4, end.Value.TotalSeconds, 2);
        }

        [Fact]
        public void Keep_PastEnd_IsClampedToAudio()
        {
            _helper.Keep(S(0.5), S(3));
            // The range 0.5 to 3 s is cut off at the 1 s end, leaving 0.5 s, which is 4000
            // samples.
            Assert.Equal(Rate / 2, Samples().Length);
        }

        [Fact]
        public void FadeIn_StartsAtZero_FadeOut_EndsAtZero()
        {
            var before = Samples();
            _helper.FadeIn(S(0), S(0.5));
            var faded = Samples();
            Assert.Equal(0f, faded[0]);
            // Index 800 is 0.1 s, where exactly 44 cycles of 440 Hz have passed, so the original
            // sample may be zero, and the second clause allows that.
            Assert.True(Math.Abs(faded[Rate / 10]) < Math.Abs(before[Rate / 10]) || before[Rate / 10] == 0);
            // Index 6000 is 0.75 s, outside the 0 to 0.5 s fade, so it must be unchanged.
            Assert.Equal(before[Rate * 3 / 4], faded[Rate * 3 / 4]);

            _helper.FadeOut(S(0.5), S(1));
            var outFaded = Samples();
            Assert.True(Math.Abs(outFaded[Rate - 2]) < 0.01f);
            // Index 2000 is 0.25 s, outside the 0.5 to 1 s fade-out, so it must match the faded-in
            // audio.
            Assert.Equal(faded[Rate / 4], outFaded[Rate / 4]);
        }

        [Fact]
        public void InsertSilence_LengthensWithZeros()
        {
            _helper.InsertSilence(S(0.5), S(0.25));
            Assert.Equal(1.25, _helper.TotalTime.TotalSeconds, 2);
            var s = Samples();
            Assert.Equal(Rate + Rate / 4, s.Length);
            // The silence covers samples 4000 to 5999, and only 4010 to 5989 are checked so that
            // 10 samples at each edge are left out.
            Assert.All(s.Skip(Rate / 2 + 10).Take(Rate / 4 - 20), v => Assert.Equal(0f, v));
            // Samples 6010 to 6029 come after the silence and must still carry the sine.
            Assert.NotEqual(0f, s.Skip(Rate / 2 + Rate / 4 + 10).Take(20).Max(Math.Abs));
        }

        [Fact]
        public void ReplaceSilence_SwapsRangeForSilence()
        {
            _helper.ReplaceSilence(S(0.25), S(0.75), S(0.1));
            // Replacing 0.5 s with 0.1 s gives 1 − 0.5 + 0.1 = 0.6 s.
            Assert.Equal(0.6, _helper.TotalTime.TotalSeconds, 2);
        }

        [Fact]
        public void Copy_PutsRangeOnClipboard()
        {
            _helper.Copy(S(0.1), S(0.3));
            Assert.True(_helper.HasCopyAudioData());
            Assert.False(_helper.CanUndo);
            Assert.Equal(1.0, _helper.TotalTime.TotalSeconds, 2);
        }

        [Fact]
        public void Volume_AndSpeed_PassFractionsToSoxInACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // In de-DE the decimal separator is a comma, so these fractional values are applied
            // under that culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                _helper.SetVolume(S(0), S(1), 0.5f);
                // A factor of 0.5 on a 0.5 peak should give about 0.25.
                Assert.InRange(Samples().Max(Math.Abs), 0.2f, 0.3f);
                _helper.ChangeSpeed(S(0), S(1), 1.5f, true);
                // A speed of 1.5 gives 1 / 1.5 ≈ 0.667 s, which is compared to one decimal place.
                Assert.Equal(0.67, _helper.TotalTime.TotalSeconds, 1);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SaveAudio_WritesTheRangeInTheGivenFormat()
        {
            using var reader = new AudioFileReader(_wav);
            var path = AudioTempFileHelper.SaveAudio(reader, S(0), S(0.5), ".flac");
            Assert.Equal(".flac", Path.GetExtension(path));
            // "fLaC" is the four-byte marker that opens every FLAC stream.
            Assert.Equal("fLaC", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
        }

        [Fact]
        public void Save_Wav_WritesEditedAudio()
        {
            _helper.Cut(S(0), S(0.5));
            var path = Path.Combine(_dir, "out.wav");
            _helper.Save(path, new SaveSettings());
            using var r = new WaveFileReader(path);
            Assert.Equal(0.5, r.TotalTime.TotalSeconds, 2);
            Assert.Equal(Rate, r.WaveFormat.SampleRate);
        }

        [Fact]
        public void ResetEditor_DropsEditsAndHistory()
        {
            _helper.Cut(S(0), S(0.5));
            _helper.ResetEditor();
            Assert.Equal(1.0, _helper.TotalTime.TotalSeconds, 2);
            Assert.False(_helper.CanUndo);
        }

        [Fact]
        public void Load_EmptyOrMissingName_Fails()
        {
            // A fresh helper is used so that the fixture's loaded file cannot affect IsLoad.
            var h = Factory.Instance.CreateAudioHelper();
            // ThrowsAny also accepts subclasses of ArgumentException, such as
            // ArgumentNullException.
            Assert.ThrowsAny<ArgumentException>(() => h.Load(""));
            Assert.Throws<FileNotFoundException>(() => h.Load(Path.Combine(_dir, "none.wav")));
            Assert.False(h.IsLoad);
        }

        [Fact]
        public void Unload_RaisesAndClears()
        {
            bool unloaded = false;
            _helper.Unloaded += (s, e) => unloaded = true;
            _helper.Unload();
            Assert.True(unloaded);
            Assert.False(_helper.IsLoad);
            Assert.Empty(_helper.GetWaveform(10));
        }
    }
}
