/*
 * Copies a resource compiled into this assembly out to a file on disk. ReleaseNonVIPAudio does
 * this for one fixed MP3 resource path by calling ReleaseResource.
 */
using System;
using System.IO;
using System.Windows.Resources;

namespace TorlaVex.AudioClips.Core.Editor.Helpers
{
    /// <summary>
    /// 资源文件中的音频帮助类
    /// </summary>
    public static class ResourcesAudioHelper
    {
        /// <summary>
        /// 释放未解锁VIP音频
        /// </summary>
        /// <param name="outputPath"></param>
        public static void ReleaseNonVIPAudio(string outputPath)
        {
            string resourcePath = "/TorlaVex.AudioClips.Core;component/Resources/nonvip.mp3";
            ReleaseResource(resourcePath, outputPath);
        }

        /// <summary>
        /// 将资源中的文件保存到指定位置
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="outputPath"></param>
        public static void ReleaseResource(string resourceName, string outputPath)
        {
            // The relative URI in "/Assembly;component/path" form is resolved by WPF's
            // Application.GetResourceStream against the named assembly.
            Uri uri = new Uri(resourceName, UriKind.Relative);
            StreamResourceInfo resourceInfo = System.Windows.Application.GetResourceStream(uri);
            // When the lookup yields null, no file is created or changed and the caller gets no
            // signal, so callers must check for the file themselves.
            if (resourceInfo is null)
            {
                return;
            }

            // FileMode.Create replaces any existing file at outputPath.
            using (resourceInfo.Stream)
            using (FileStream fileStream = new FileStream(outputPath, FileMode.Create))
            {
                resourceInfo.Stream.CopyTo(fileStream);
            }
        }
    }
}
