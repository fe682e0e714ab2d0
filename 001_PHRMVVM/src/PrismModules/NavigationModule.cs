using Prism.Ioc;
using Prism.Modularity;

namespace PHR_MVVM.PrismModules
{
    /// <summary>
    /// Registers no types here; only the empty initialization hook is shown.
    /// </summary>
    internal class NavigationModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
