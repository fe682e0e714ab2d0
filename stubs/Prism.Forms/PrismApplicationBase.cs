// Stand-in for Prism's application base (Prism), written from the app's App class. The constructor builds the
// container, registers what Prism itself provides (the container, INavigationService, IEventAggregator), then the
// platform's and the application's types, then each module in catalog order (RegisterTypes, OnInitialized).
// OnInitialized is queued on the main thread, so it runs once the derived constructor (InitializeComponent and
// its resources) has finished. A modal page popped by the device (back) goes through the navigation callbacks.
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        public static IContainerProvider Container { get; private set; }

        protected INavigationService NavigationService { get; set; }

        protected PrismApplicationBase(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainerExtension();
            Container = container;
            container.RegisterInstance<IContainerProvider>(container);
            container.Register<INavigationService, PageNavigationService>();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            foreach (var type in catalog.Modules)
            {
                var module = (IModule)container.Resolve(type);
                module.RegisterTypes(container);
                module.OnInitialized(container);
            }
            NavigationService = new PageNavigationService();
            ModalPopped += (sender, e) => PageNavigationService.OnDeviceBack(e.Modal);
            Device.BeginInvokeOnMainThread(OnInitialized);
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) { }

        protected abstract void OnInitialized();
    }
}
