// Stand-in for Prism's container abstractions (Prism.Ioc), written from the app's calls: the registrations its
// modules make, RegisterForNavigation for pages and Resolve<T>.
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<T>();

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterInstance<T>(T instance);

        void RegisterForNavigation<TView>(string name = null) where TView : Page;

        void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page;
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}
