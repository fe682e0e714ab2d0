// Stand-in for Prism's ViewModelLocator (Prism.Mvvm): setting AutowireViewModel to true on a view resolves its view
// model from the container (the one registered for the view's type, else Views.X -> ViewModels.XViewModel in the
// view's assembly) with the view's own navigation service, and makes it the view's BindingContext.
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        internal static readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();

        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue != true) return;
            var viewType = bindable.GetType();
            if (!ViewModels.TryGetValue(viewType, out var viewModelType))
            {
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
                viewModelType = viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
                if (viewModelType == null) return;
            }
            var container = (UnityContainerExtension)PrismApplicationBase.Container;
            bindable.BindingContext = container.Resolve(viewModelType, new PageNavigationService { Page = bindable as Page });
        }
    }
}
