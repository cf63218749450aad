/*
 * A static holder for one Unity container. Initialise must run before any Resolve, which otherwise
 * throws InvalidOperationException, and a later Initialise replaces the container for every
 * caller.
 */
using System;
using Unity;

namespace Workforce.CEdge.Services
{
    /// <summary>
    /// The process-wide service locator over the container the program sets up.
    /// </summary>
    public static class IoC
    {
        private static IUnityContainer sContainer;

        public static void Initialise(IUnityContainer container)
        {
            sContainer = container;
        }

        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        /// <summary>
        /// Named resolution; commands pass "REST" to reach the head-office registrations.
        /// </summary>
        public static T Resolve<T>(string name)
        {
            return Container.Resolve<T>(name);
        }

        private static IUnityContainer Container
        {
            get
            {
                if (sContainer == null)
                {
                    throw new InvalidOperationException("IoC has not been initialised.");
                }
                return sContainer;
            }
        }
    }
}
