/*
 * Looks up a string in the application-wide resource dictionary by key. It returns string.Empty
 * when the key is absent (the indexer yields null and ToString throws) or when any other exception
 * occurs.
 */
using System;
using System.Windows;

namespace TorlaVex.AudioClips
{
    /// <summary>
    /// 获取xaml Resources下的文字资源。
    /// </summary>
    public class GetXamlResources
    {
        /// <summary>
        /// 获取xaml Resources下的文字资源。
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetXamlString(string name)
        {
            try
            {
                return Application.Current.Resources[name].ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
