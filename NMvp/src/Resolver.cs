using System;
using Castle.Core.Configuration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using NMvp.Configuration;
using System.Diagnostics.CodeAnalysis;


namespace NMvp
{
    /// <summary>
    /// The IoC Resolver used in our methods to get all of the application components from the container
    /// </summary>
    public class Resolver
    {
        /// <summary>
        /// Internal, so only this assembly assigns it; it stays null until that happens.
        /// </summary>
        internal WindsorContainer cont;

        /// <summary>
        /// Creates a resolver
        /// </summary>
        internal Resolver()
        {
        }

        /// <summary>
        /// Gets the host presenter from the container
        /// </summary>
        /// <returns>The host presenter within the container</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public HostPresenter GetHostPresenter()
        {
            // Checked here so that a missing container gives the message from the resources
            // instead of a NullReferenceException.
            if (cont == null)
            {
                throw new ArgumentNullException(Resources.defaultRes.NullContainerExceptionMessage);
            }

            // Windsor throws when no HostPresenter component is registered in the container.
            return cont.Resolve<HostPresenter>();
        }
        /// <summary>
        /// Retrieves the resolver dependant upon the security context and config path (only used with Mvp and Vp configurations).
        /// </summary>
        /// <param name="context">The security context impersonating the application.</param>
        /// <param name="configPath">The configuration path.</param>
        public static Resolver Get(ISecurityContext context, IHost host, string configPath)
        {
            // Passes null views, so no views are pre-instantiated with this overload.
            return Get(context, host, null, configPath);
        }

        /// <summary>
        /// Retrieves the resolver dependant upon the security context, a set of predefined views, and config path. (Use with Mvp and Mvc configurations)
        /// </summary>
        /// <param name="context">The security context impersonating the application.</param>
        /// <param name="views">The Contract View Collection. This is important, since you are passing your views contained in a list, to the container.  This is useful for "pre-instantiating" views.</param>
        /// <param name="configPath">The configuration path.</param>
        public static Resolver Get(ISecurityContext context, IHost host, ContractViewCollection views,
            string configPath)
        {
            // Building the container and the resolver is done by WindsorHelper from the context,
            // the host, the views and the path.
            return WindsorHelper.GetContainer(context, host, views, configPath);
        }
    }
}
