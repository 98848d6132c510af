using Unity;
using Unity.Lifetime;

namespace Zensaro.Core.Common
{
    /// <summary>
    /// The process's service locator: one Unity container that holds the named services.
    /// </summary>
    public static class DIContainer
    {
        #region Fields
        private static readonly IUnityContainer m_Container = new UnityContainer();
        #endregion

        #region Methods
        /// <summary>
        /// Registers a type under a name; each Resolve makes a new instance.
        /// </summary>
        public static void RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            m_Container.RegisterType<TFrom, TTo>(name, new TransientLifetimeManager());
        }

        /// <summary>
        /// Registers one instance under a name; each Resolve returns it.
        /// </summary>
        public static void RegisterInstance<T>(string name, T instance)
        {
            m_Container.RegisterInstance<T>(name, instance);
        }

        public static T Resolve<T>(string name)
        {
            return m_Container.Resolve<T>(name);
        }
        #endregion
    }
}
