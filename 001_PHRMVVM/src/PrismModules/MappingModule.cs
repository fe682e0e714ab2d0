/*
 * Builds one AutoMapper IMapper from the mapping profiles in this assembly and registers that
 * instance, so every resolve shares the same mapper.
 */
using AutoMapper;
using Prism.Ioc;
using Prism.Modularity;

namespace PHR_MVVM.PrismModules
{
    internal class MappingModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // AddMaps scans only this module's assembly, so profiles declared in other assemblies
            // are not included.
            var mapper = new MapperConfiguration(cfg => cfg.AddMaps(GetType().Assembly)).CreateMapper();
            containerRegistry.RegisterInstance(mapper);
        }

        void geg(IMapperConfigurationExpression cfg) => cfg.AddMaps(GetType().Assembly);
    }
}
