using System;
using System.Collections.Generic;
using Castle.Core.Configuration;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using NMvp.Configuration;

namespace NMvp.Configuration
{
    /// <summary>
    /// Helper class for determining how NMvp will be used, exposed by the constructors
    /// </summary>
    public static class WindsorHelper
    {
        /// <summary>
        /// Retrieves the container (resolver) dependant upon the security context and config path (only used with Mvp and Vp configurations).
        /// </summary>
        /// <param name="securityContext">The security context impersonating the application.</param>
        /// <param name="configPath">The configuration path.</param>
        public static Resolver GetContainer(ISecurityContext securityContext, IHost host, string configPath)
        {
            // Without a views collection, every contract resolves from the view type named in its
            // triad.
            return WindsorHelper.GetContainer(securityContext, host, null, configPath);
        }

        /// <summary>
        /// Retrieves the container (resolver) dependant upon the security context, a set of predefined views, and config path. (Use with Mvp and Mvc configurations)
        /// </summary>
        /// <param name="securityContext">The security context impersonating the application.</param>
        /// <param name="views">The View Collection. This is important, since you are passing your views contained in a list, to the container.  This is useful for "pre-instantiating" views.</param>
        /// <param name="configPath">The configuration path.</param>
        public static Resolver GetContainer(ISecurityContext securityContext, IHost host, ContractViewCollection views,
            string configPath)
        {
            // Loads the XmlConfiguration given by the path provided
            Config config = new Config(configPath);

            // Create an instance of the container
            Resolver resolver = new Resolver();            
            WindsorContainer container = new WindsorContainer();
            // The resolver wraps this container, so every registration below is visible through
            // it.
            resolver.cont = container;

            container.Register(Component.For(typeof(IHost)).Named("IHost").Instance(host));
            container.Register(Component.For<Config>().Named("ConfigurationContext").Instance(config));
            container.Register(Component.For(typeof(ISecurityContext)).Named("SecurityContext").Instance(securityContext));
            List<string> enlistedPresenters = new List<string>();

            // Register our Presenters with the container
            foreach (PresenterView triad in config.PresenterViewItems)
            {
                Type presenterType = typeof(PresenterBase);
                // This Type.GetType overload returns null for an unresolvable name instead of
                // throwing. The null checks below report that case.
                Type presenter = Type.GetType(triad.Presenter);
                Type contract = Type.GetType(triad.Contract);
                Type viewType = null;

                // An absent or empty view attribute leaves viewType null. This is the case where
                // the view is pre-instantiated.
                if (!String.IsNullOrEmpty(triad.View))
                {
                    viewType = Type.GetType(triad.View);
                }

                if (presenterType == null)
                {
                    throw new ArgumentNullException("The presenter contract type cannot be null.");
                }

                if (presenter == null)
                {
                    throw new ArgumentNullException("The presenter type cannot be null.");
                }

                if (contract == null)
                {
                    throw new ArgumentNullException("The Contract type cannot be null.");
                }

                // if the views collection is not null AND it contains the contract create an instance of it and register it
                if (views != null && views.ContainsContract(contract))
                {
                    IContract viewInstance = views.GetView(contract);

                    if (viewInstance == null)
                    {
                        throw new InvalidOperationException("The view is invalid and returned null for the Contract type: " + contract.FullName);
                    }

                    // Components are named by the contract's short name. Two contracts sharing a
                    // short name in different namespaces collide in the container.
                    container.Register(Component.For(contract).Named(contract.Name).Instance(viewInstance));
                }
                else if (viewType != null)  // else, do the usual
                {
                    container.Register(Component.For(contract).Named(contract.Name).ImplementedBy(viewType));
                }

                // register the presenter itself
                container.Register(Component.For(presenterType).Named(presenter.Name).ImplementedBy(presenter));

                // enlist the presenters for the container so we can register them with Host presenter
                enlistedPresenters.Add("${" + presenter.Name + "}");
            }

            // register the host presenter (creates our dependency)
            MutableConfiguration configuration = new MutableConfiguration("HostPresenter");
            // This builds parameters/enlistedPresenters/array/item, so HostPresenter's
            // enlistedPresenters constructor argument receives the presenters in configuration
            // order.
            MutableConfiguration parameters = configuration.CreateChild("parameters");
            MutableConfiguration enlistedPresentersChild = parameters.CreateChild("enlistedPresenters");
            MutableConfiguration array = enlistedPresentersChild.CreateChild("array");

            foreach (string presenterStr in enlistedPresenters)
            {
                array.Children.Add(new MutableConfiguration("item", presenterStr));
            }

            // The configuration is stored under "HostPresenter" before registration, and the key
            // must equal the component name below.
            container.Kernel.ConfigurationStore.AddComponentConfiguration("HostPresenter", configuration);
            container.Register(Component.For<HostPresenter>().Named("HostPresenter"));

            return resolver;
        }
    }
}
