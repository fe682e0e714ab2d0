// Stands in for the native projects' Prism platform initializer: the phone registers no platform types in the
// container (its device services are in DependencyService).
using Prism;
using Prism.Ioc;

namespace Phone
{
    public sealed class PhoneInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
    }
}
