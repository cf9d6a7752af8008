using System;
using System.Collections.Generic;

namespace SybeVo
{
    /// <summary>
    /// Holds one instance of each service, registered at startup and fetched by its type.
    /// </summary>
    public static class Services
    {
        private static Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public static void Register<T>(T service)
        {
            m_services[typeof(T)] = service;
        }

        public static T Get<T>()
        {
            object service;
            return m_services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }
}
