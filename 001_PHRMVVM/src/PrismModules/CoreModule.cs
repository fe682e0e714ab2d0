/*
 * Registers core services: one shared NetworkProvider for INetworkProvider, and MediaHelper for
 * IMediaHelper as a transient type, so each resolve creates a new helper.
 */
using Infrastructure.Interfaces;
using Infrastructure.Providers;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace PHR_MVVM.PrismModules
{
    public class CoreModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<INetworkProvider, NetworkProvider>();
            containerRegistry.Register<IMediaHelper, MediaHelper>();
        }
    }
}
