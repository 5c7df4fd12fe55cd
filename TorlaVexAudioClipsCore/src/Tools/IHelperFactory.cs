namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 帮助类创建工厂
    /// </summary>
    public interface IHelperFactory
    {
        /// <summary>
        /// 注册通过接口来创建实现类的功能
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TImpl"></typeparam>
        void Register<TInterface, TImpl>()
            where TInterface : IHelper
            where TImpl : TInterface;

        /// <summary>
        /// 创建指定接口的实例
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <returns></returns>
        TInterface Create<TInterface>()
            where TInterface : IHelper;

        /// <summary>
        /// 获取指定接口的单例
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <returns></returns>
        TInterface Get<TInterface>() where TInterface : IHelper;
    }
}
