// Stand-in for Torlavex.UI.ImageUtils (the maker's UI library): loads a bitmap from a URI with WPF's BitmapImage.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torlavex.UI
{
    public static class ImageUtils
    {
        public static ImageSource GetBitImageSource(string uri)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uri, UriKind.RelativeOrAbsolute);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
