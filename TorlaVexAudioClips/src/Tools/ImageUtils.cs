/*
 * Loads an image from a pack or file URI into a frozen bitmap, returning null when it can't be
 * read.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TorlaVex.AudioClips.Tools
{
    /// <summary>
    /// 图片帮助类
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// 加载图片；图片资源不在程序中时返回 null（不显示图标）
        /// </summary>
        public static ImageSource GetBitImageSource(string uri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.CacheOption = BitmapCacheOption.OnLoad;
            try
            {
                // OnLoad makes EndInit read and decode now, so a missing resource raises
                // IOException here. Other exceptions still propagate.
                image.EndInit();
            }
            catch (IOException)
            {
                return null;
            }
            // Freezing lets the image be used from other threads.
            image.Freeze();
            return image;
        }
    }
}
