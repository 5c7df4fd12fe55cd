using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Tools.Impls;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 执行帮助类
    /// </summary>
    [DefaultImplementType(typeof(ExecuteHelper))]
    public interface IExecuteHelper : IHelper
    {
        /// <summary>
        /// 执行指定文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="options"></param>
        void Run(string fileName, ExecuteOptions options);

        /// <summary>
        /// 执行指定文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        void Run(string fileName, string arguments);

        /// <summary>
        /// 执行并获取退出代码
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        int RunAndGetExitCode(string fileName, ExecuteOptions options);

        /// <summary>
        /// 执行获取退出代码
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        int RunAndGetExitCode(string fileName, string arguments);

        /// <summary>
        /// 执行并获取标准输出
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        string RunAndGetOutput(string fileName, ExecuteOptions options);

        /// <summary>
        /// 执行并获取标准输出
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        string RunAndGetOutput(string fileName, string arguments);
    }
}
