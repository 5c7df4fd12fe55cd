using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;
using Newtonsoft.Json.Linq;
using System.Text;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// Aes帮助类
    /// </summary>
    [DefaultImplementType(typeof(AesHelper))]
    public interface IAesHelper : IHelper
    {
        /// <summary>
        /// 要使用的编码格式
        /// </summary>
        Encoding Encoding { get; set; }

        /// <summary>
        /// 填充模式
        /// </summary>
        System.Security.Cryptography.PaddingMode Padding { get; set; }

        /// <summary>
        /// 加密模式
        /// </summary>
        System.Security.Cryptography.CipherMode Mode { get; set; }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        byte[] Encrypt(byte[] buffer, string key, string iv);

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        byte[] Encrypt(byte[] buffer, string key);

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        byte[] Encrypt(byte[] buffer);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        byte[] Decrypt(byte[] buffer, string key, string iv);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        byte[] Decrypt(byte[] buffer, string key);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        byte[] Decrypt(byte[] buffer);

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        string Encrypt(string value,string key,string iv);

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        string Encrypt(string value, string key);

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        string Encrypt(string value);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        string Decrypt(string value,string key,string iv);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        string Decrypt(string value,string key);

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        string Decrypt(string value);
    }
}
