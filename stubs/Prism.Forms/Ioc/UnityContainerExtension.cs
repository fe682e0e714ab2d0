// Stand-in for Prism's Unity container extension (Prism.Unity): the registrations go to a Unity container;
// pages registered for navigation are kept by name, their view models by page type.
using System;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    internal class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        readonly IUnityContainer _container = new UnityContainer();

        public void Register<TFrom, TTo>() where TTo : TFrom => _container.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<T>() => _container.RegisterType<T>(new ContainerControlledLifetimeManager());

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
            => _container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());

        public void RegisterInstance<T>(T instance) => _container.RegisterInstance(instance);

        public void RegisterForNavigation<TView>(string name = null) where TView : Page
            => PageNavigationService.Pages[name ?? typeof(TView).Name] = typeof(TView);

        public void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page
        {
            RegisterForNavigation<TView>(name);
            ViewModelLocator.ViewModels[typeof(TView)] = typeof(TViewModel);
        }

        public T Resolve<T>() => _container.Resolve<T>();

        internal object Resolve(Type type) => _container.Resolve(type);

        // A view model gets the navigation service of its own page.
        internal object Resolve(Type type, INavigationService navigationService)
            => _container.Resolve(type, new DependencyOverride(typeof(INavigationService), navigationService));
    }
}
