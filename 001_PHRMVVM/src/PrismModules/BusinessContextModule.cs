/*
 * Registers the business context classes with the Prism container as singletons, so every resolve
 * returns one shared instance of each for the life of the container. Any state a context holds is
 * therefore shared by all screens that resolve it. All work happens in RegisterTypes when the
 * module loads; OnInitialized does nothing.
 */
using PHR_MVVM.Business;
using PHR_MVVM.Business.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace PHR_MVVM.PrismModules
{
    internal class BusinessContextModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers 24 context types, each under its own concrete class, so consumers ask for the
        /// class itself rather than an interface. The order of these calls does not matter, because
        /// nothing is created until a context is first resolved.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ArticlesContext>();
            containerRegistry.RegisterSingleton<TermsPrivacyContext>();
            containerRegistry.RegisterSingleton<MedicalRecordContext>();
            containerRegistry.RegisterSingleton<BookingContext>();
            containerRegistry.RegisterSingleton<ProfileContext>();
            containerRegistry.RegisterSingleton<ReservationContext>();
            containerRegistry.RegisterSingleton<HomeCareContext>();
            containerRegistry.RegisterSingleton<NotificationCenterContext>();
            containerRegistry.RegisterSingleton<AppointementContext>();
            containerRegistry.RegisterSingleton<BusinessContext>();
            containerRegistry.RegisterSingleton<DoctorContext>();
            containerRegistry.RegisterSingleton<FawryContext>();
            containerRegistry.RegisterSingleton<GamificationsContext>();
            containerRegistry.RegisterSingleton<LogExceptionContext>();
            containerRegistry.RegisterSingleton<LoginContext>();
            containerRegistry.RegisterSingleton<RegisterationContext>();
            containerRegistry.RegisterSingleton<SearchContext>();
            containerRegistry.RegisterSingleton<SyncPatientByProviderContext>();
            containerRegistry.RegisterSingleton<TimelineContext>();
            containerRegistry.RegisterSingleton<UploadFileContext>();
            containerRegistry.RegisterSingleton<UserFavoritesContext>();
            containerRegistry.RegisterSingleton<OfferContext>();
            containerRegistry.RegisterSingleton<RatingContext>();
            containerRegistry.RegisterSingleton<QueueContext>();
        }
    }
}
