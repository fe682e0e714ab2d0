// Stand-in for Prism's modules (Prism.Modularity): a module registers its types and is then initialised;
// the catalog lists the module types in the order the application adds them.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        IModuleCatalog AddModule<T>() where T : IModule;
    }

    internal class ModuleCatalog : IModuleCatalog
    {
        internal readonly List<Type> Modules = new List<Type>();

        public IModuleCatalog AddModule<T>() where T : IModule
        {
            Modules.Add(typeof(T));
            return this;
        }
    }
}
