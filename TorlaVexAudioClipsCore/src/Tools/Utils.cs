/*
 * Acts as a small service locator for helper interfaces. HelperFactory maps each interface to an
 * implementation type, taken from Register or else from the interface's
 * DefaultImplementTypeAttribute, and caches one instance per interface. Utils exposes one shared
 * factory and shortcuts to common helpers. AppInfo computes the per-user data and config folders
 * under local application data, where DataHelper and FlagHelper write.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using TorlaVex.AudioClips.Core.Attributes;
using TorlaVex.AudioClips.Core.Exceptions;
using TorlaVex.AudioClips.Core.Tools.Impls;

namespace TorlaVex.AudioClips.Core.Tools
{
    /// <summary>
    /// 帮助类标记接口
    /// </summary>
    public interface IHelper
    {
    }

    /// <summary>
    /// 帮助类工厂：按注册或 DefaultImplementType 创建实现
    /// </summary>
    public class HelperFactory : IHelperFactory
    {
        private readonly ConcurrentDictionary<Type, Type> _types = new ConcurrentDictionary<Type, Type>();
        private readonly ConcurrentDictionary<Type, IHelper> _instances = new ConcurrentDictionary<Type, IHelper>();

        public void Register<TInterface, TImpl>() where TInterface : IHelper where TImpl : TInterface
        {
            _types[typeof(TInterface)] = typeof(TImpl);
            // Drops the cached instance so the next Get builds the new type; callers already
            // holding the old instance keep it.
            _instances.TryRemove(typeof(TInterface), out _);
        }

        public TInterface Create<TInterface>() where TInterface : IHelper
        {
            if (!_types.TryGetValue(typeof(TInterface), out var impl))
            {
                // With neither a registration nor the attribute, this throws
                // AttributeNotFoundException naming the interface.
                impl = typeof(TInterface).GetCustomAttribute<DefaultImplementTypeAttribute>()?.ImplementType
                    ?? throw new AttributeNotFoundException(typeof(TInterface).FullName);
            }
            // Needs a public parameterless constructor; Create always makes a fresh, uncached
            // instance.
            return (TInterface)Activator.CreateInstance(impl);
        }

        public TInterface Get<TInterface>() where TInterface : IHelper
        {
            // On a concurrent first call the factory may run more than once, but only one instance
            // is stored and returned to every caller.
            return (TInterface)_instances.GetOrAdd(typeof(TInterface), _ => Create<TInterface>());
        }
    }

    public static class Utils
    {
        public static IHelperFactory HelperFactory { get; } = new HelperFactory();
        public static IExecuteHelper GetExecuteHelper() => HelperFactory.Get<IExecuteHelper>();
        public static IFileHelper GetFileHelper() => HelperFactory.Get<IFileHelper>();
        public static IDataHelper GetDataHelper() => HelperFactory.Get<IDataHelper>();
    }

    /// <summary>
    /// 程序信息
    /// </summary>
    public class AppInfo
    {
        public static AppInfo Current { get; } = new AppInfo();
        public string ExeDirectory { get; } = AppContext.BaseDirectory;
        /// <summary>
        /// Falls back to a fixed name when there is no entry assembly.
        /// </summary>
        public string PackageNameLower { get; } = (Assembly.GetEntryAssembly()?.GetName().Name ?? "torlavexaudioclips").ToLowerInvariant();
        public string UserDirectory => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public string UserDataDirectory => System.IO.Path.Combine(UserDirectory, PackageNameLower);
        public string UserConfigDirectory => System.IO.Path.Combine(UserDataDirectory, "Config");
    }
}
