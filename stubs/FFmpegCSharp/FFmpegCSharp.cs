// Stand-in for the FFmpegCSharp decoding library: the decode stream hands on to NAudio's
// AudioFileReader, so registering the native ffmpeg libraries has nothing to load.
using NAudio.Wave;

namespace FFmpegCSharp.Helpers
{
    public static class FFmpegLibHelper
    {
        /// <summary>
        /// Points the library at its native ffmpeg folder; NAudio needs none.
        /// </summary>
        public static void Register(string libDirectory)
        {
        }
    }
}

namespace FFmpegCSharp.Streams
{
    /// <summary>
    /// Decoded audio of a file; the constructor throws for a file that can't be read.
    /// </summary>
    public class FFmpegAudioDecodeStream : AudioFileReader
    {
        public FFmpegAudioDecodeStream(string fileName) : base(fileName)
        {
        }
    }
}
