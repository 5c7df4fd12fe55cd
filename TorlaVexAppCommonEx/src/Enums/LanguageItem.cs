/*
 * Plain data holder pairing a language's name in its own language with its short name.
 */
namespace TorlaVex.AppCommonEx.Enums
{
    public class LanguageItem
    {
       
        /// <summary>
        /// 原语言名字
        /// </summary>
        public string NativeName { set; get; }

        /// <summary>
        /// 语言简短名字
        /// </summary>
        public string ShortName { set; get; }
    }
}
