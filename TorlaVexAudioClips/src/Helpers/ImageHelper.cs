/*
 * Loads images either from a resource URI through ImageUtils or from Base64 text decoded into a
 * frozen bitmap.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TorlaVex.AudioClips.Tools;

namespace TorlaVex.AudioClips.Helpers
{
    /// <summary>
    /// 图片帮助类：资源图片与 Base64 图片
    /// </summary>
    public static class ImageHelper
    {
        public static ImageSource GetBitImageSource(string uri)
        {
            return ImageUtils.GetBitImageSource(uri);
        }

        /// <summary>
        /// Base64 编码的图片数据转为图片
        /// </summary>
        public static ImageSource Base64ToImageSource(string base64)
        {
            // Convert.FromBase64String throws a FormatException on text that isn't valid Base64.
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(Convert.FromBase64String(base64));
            // OnLoad decodes the whole stream during EndInit, and Freeze then lets other threads
            // use the image.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
