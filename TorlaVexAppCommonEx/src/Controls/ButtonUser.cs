/*
 * A Button subclass that registers three extra dependency properties: caption text, a user avatar
 * image path held as a string, and an ImageSource. The class only stores these values and defines
 * no template, so they show up only where a style or template binds to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorlaVex.AppCommonEx.Controls
{

    /// <summary>
    /// 直接复制过来,修改名称就用了 然后图片使用的是
    /// https://iconfont.cn/search/index?q=&child=charginguser
    /// </summary>
    public class ButtonUser : Button
    {


        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// The registered name must match the wrapper property. The wrapper only forwards to
        /// GetValue and SetValue because XAML and bindings set the value directly, bypassing it.
        /// The default is empty text, not null.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(ButtonUser),
                new PropertyMetadata(""));




        /// <summary>
        /// 用户头像的URL
        /// </summary>
        public string IconUserImg
        {
            get { return (string)GetValue(IconUserImgProperty); }
            set { SetValue(IconUserImgProperty, value); }
        }

        /// <summary>
        /// The IconUserImg dependency property.
        /// 头像图片属性
        /// </summary>
        public static readonly DependencyProperty IconUserImgProperty =
            DependencyProperty.Register("IconUserImg", typeof(string), typeof(ButtonUser),
                new PropertyMetadata(""));

        


        /// <summary>
        /// The ImgSvg dependency property.
        /// </summary>
        public static readonly DependencyProperty ImgSvgProperty =
            DependencyProperty.Register("ImgSvg", typeof(ImageSource), typeof(ButtonUser), new PropertyMetadata(null));
       
        public ImageSource ImgSvg
        {
            get { return (ImageSource)GetValue(ImgSvgProperty); }
            set { SetValue(ImgSvgProperty, value); }
        }
    }
}
