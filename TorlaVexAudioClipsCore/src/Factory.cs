/*
 * Hands out one lazily built shared factory that creates a new FFmpeg-backed audio helper per
 * call.
 */
using System;

namespace TorlaVex.AudioClips.Core
{
    public class Factory
    {
        /// <summary>
        /// Lazy's default mode builds it once, thread-safely, on first access.
        /// </summary>
        private static readonly Lazy<Factory> s_r_instance = new Lazy<Factory>();
        public static Factory Instance { get => s_r_instance.Value; }

        public IAudioHelper CreateAudioHelper()
        {
            return new FFmpegAudioHelper();
        }
    }
}
