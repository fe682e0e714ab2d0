/*
 * Registers the AutoMapper type maps that convert between the app's UI models and the
 * business-layer DTOs and records, so callers can convert in either direction with a single Map
 * call. Almost every pair is registered in both directions through ReverseMap, and members are
 * matched by name. The one custom rule picks a lookup's display name from the current app language
 * when the lookup is mapped. Type maps are looked up by their source and destination pair, so the
 * order of registration does not matter.
 */
using AutoMapper;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.Authentication;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.DTOs.Article;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Gamifications;
using PHR_MVVM.Business.Models.DTOs.HomeCare;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.Business.Models.DTOs.Offer;
using PHR_MVVM.Business.Models.DTOs.Profile;
using PHR_MVVM.Business.Models.DTOs.Queue;
using PHR_MVVM.Business.Models.DTOs.Rating;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.Business.Models.DTOs.Search;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Business.Models.InnerPage.Tables;
using PHR_MVVM.Business.Models.RiskAssessment;
using PHR_MVVM.Business.Models.UserFavorites;
using PHR_MVVM.CustomComponents.Popups.XStatePopUp;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Authentication;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.CareCalendar;
using PHR_MVVM.Models.HomeCare;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Models.Offer;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Models.Queue;
using PHR_MVVM.Models.Rating;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Models.RiskAssessment;
using PHR_MVVM.Models.Search;
using PHR_MVVM.Models.Article;
using MedicalHistory = PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.Models.Gamifications;

namespace PHR_MVVM.MappingProfile
{
    /// <summary>
    /// AutoMapper profile holding every UI-to-business map. All of its configuration runs in the
    /// constructor, which must finish before a mapper is built from the profile.
    /// </summary>
    public class BusinessProfile : Profile
    {
        /// <summary>
        /// Each CreateMap call adds a source-to-destination map. Calling ReverseMap adds the
        /// opposite map with the same name matching. A DTO that several UI types pair with keeps
        /// one map per pair, and the destination type named at the call picks which map is used.
        /// </summary>
        public BusinessProfile()
        {
            // Only public methods are matched as sources. Newer runtimes declare non-public extension
            // methods on Enumerable that this AutoMapper version cannot close over string
            // (IEnumerable<char>), and building the configuration would throw.
            ShouldMapMethod = m => m.IsPublic;
            // Nested objects and collections are mapped through their own registered pairs. A
            // parent such as an article or a risk assessment therefore maps fully only when every
            // child pair below it is also registered here. If a child pair is missing, AutoMapper
            // throws when it maps that member.
            CreateMap<ArticleUIModel, ArticleDTOModel>().ReverseMap();
            CreateMap<InnerPageManageReturn, MedicalHistory.MedicalRecordReturnModel>().ReverseMap();
            CreateMap<AttachmentUIModel, AttachmentDTOModel>().ReverseMap();
            CreateMap<InnerPageModel, Business.Models.InnerPage.MedicalRecordModel>().ReverseMap();
            CreateMap<MediaFileUIModel, MediaFileDTOModel>().ReverseMap();
            CreateMap<InnerPageModel, Business.Models.InnerPage.MedicalRecordModel>().ReverseMap();
            CreateMap<MediaFileUIModel, MediaFileDTOModel>().ReverseMap();

            // The language is read inside MapFrom, so it is checked on every Map call and not once
            // at startup. A change of language takes effect on the next mapping. For example, with
            // Language "ar", Name gets Name_Ar; with "en" or any other value, Name gets Name_En.
            CreateMap<LookupInstanceDTOModel, LookupInstanceUIModel>()
                .ForMember(des => des.Name, m => m.MapFrom(ser => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? ser.Name_Ar : ser.Name_En));
            CreateMap<SLKP_CountryUIModel, SLKP_CountryDTOModel>().ReverseMap();
            CreateMap<LifeStyleDataUIModel, LifeStyleDataDTOModel>().ReverseMap();
            CreateMap<LifeStyleSKLPSUIModel, LifeStyleSKLPSDTOModel>().ReverseMap();
            CreateMap<PersonalDataUIModel, PersonalDataDTOModel>().ReverseMap();
            CreateMap<PersonalSKLPSUIModel, PersonalSKLPSDTOModel>().ReverseMap();
            // The UI-to-DTO direction is a separate plain map with no ReverseMap on the rule
            // above. The language choice therefore applies only when a DTO is turned into a UI
            // model. In this direction members are matched by name alone.
            CreateMap<LookupInstanceUIModel, LookupInstanceDTOModel>();
            CreateMap<PatientInfoUIModel, PatientInfoDTOModel>().ReverseMap();
            CreateMap<GenderUIModel, GenderDTOModel>().ReverseMap();
            CreateMap<ReservationDTOModel, ReservationUIModel>().ReverseMap();
            CreateMap<OPDReservationUIResponse, OPDReservationDTOResponse>().ReverseMap();
            // Here the UI type and the DTO type have different base names. Only their members are
            // matched by name, so properties must still share names for values to be copied.
            CreateMap<QuotaReservationUIResponse, ReservationDTOResponse>().ReverseMap();
            CreateMap<StepPopupDTOModel, StepPopupUIModel>().ReverseMap();
            CreateMap<DefaultImagesModel, DefaultImagesUIModel>().ReverseMap();
            CreateMap<SearchDoctorDTOReturnModel, SearchDoctorUIModel>().ReverseMap();
            CreateMap<SpecialityDTOModel, SpecialityUIModel>().ReverseMap();
            CreateMap<UserReservationDTOModel, UserReservationUIModel>().ReverseMap();
            // Both namespaces declare a type called StepModel, so each side is written with its
            // namespace. Without that, the reference would be ambiguous and the file would not
            // compile.
            CreateMap<Business.Models.DTOs.Reservation.StepModel, CustomComponents.Popups.XStatePopUp.StepModel>().ReverseMap();
            CreateMap<GeneralHospitalModelUI, GeneralHospitalModelDTO>().ReverseMap();
            CreateMap<UserVerifyModel, UserVerifyUIModel>().ReverseMap();
            CreateMap<MedicationModel, MedicationUIModel>().ReverseMap();
            CreateMap<ProfileDataDTOModels, ProfileDataUIModels>().ReverseMap();
            // AttachmentDTOModel is also paired with AttachmentUIModel further up. Converting a
            // DTO to Attachment or to AttachmentUIModel depends only on the destination type the
            // caller requests.
            CreateMap<Attachment, AttachmentDTOModel>().ReverseMap();
            CreateMap<DiagnoseUIModel, DiagnoseModel>().ReverseMap();
            CreateMap<DoctorList_PatternDTOModel, DoctorList_PatternUIModel>().ReverseMap();
            CreateMap<DoctorList_HospitalDTOModel, DoctorList_HospitalUIModel>().ReverseMap();
            CreateMap<DoctorList_HospitalMenuDTOModel, DoctorList_HospitalMenuUIModel>().ReverseMap();
            CreateMap<DoctorProfileUIModel, DoctorProfileDTOModel>().ReverseMap();
            CreateMap<DoctorHospitalUIModel, DoctorProfile_HospitalDTOModel>().ReverseMap();
            CreateMap<DoctorHospitalPatternUIModel, DoctorProfile_PatternDTOModel>().ReverseMap();
            CreateMap<BusinessUnitUIModel, BusinessUnitModel>().ReverseMap();
            CreateMap<PatientUIModel, PatientModel>().ReverseMap();
            CreateMap<Models.MedicalHistory.PatientHospitalFileUI, PatientHospitalFileDTO>().ReverseMap();
            CreateMap<HomeCareShiftPeriodUIModel, HomeCareShiftPeriodDTO>().ReverseMap();
            CreateMap<HomeCareReservationModel, HomeCareSubmitRequest>().ReverseMap();
            CreateMap<BadgeDTO, BadgeModel>().ReverseMap();
            CreateMap<VoucherBadgeDTO, VoucherBadgeModel>().ReverseMap();
            CreateMap<EncourageBadgeDTO, EncourageBadgeModel>().ReverseMap();
            CreateMap<RedeemBadgesDTO, RedeemBadgesModels>().ReverseMap();
            // IncludeAllDerived makes maps between derived types pick up this base map's
            // configuration. When a derived instance is mapped through the base pair, AutoMapper
            // uses the most-derived registered map.
            CreateMap<EarnedRewardModel, ActionDTO>().IncludeAllDerived().ReverseMap();
            CreateMap<FavDoctorUIModel, FavDoctorDTO>().ReverseMap();
            CreateMap<OfferUIModel, OfferModel>().ReverseMap();
            CreateMap<OfferCategoriesUIModel, OfferCategoryModel>().ReverseMap();
            CreateMap<HospitalUI, Hospital>().ReverseMap();
            CreateMap<UIHospitalclass, Hospitalclass>().ReverseMap();
            CreateMap<OfferReservationUIModel, OfferReservationRequestModel>().ReverseMap();
            CreateMap<MyOfferUIModel, MyOfferModel>().ReverseMap();
            CreateMap<LatestAppointementUIModel, LatestAppointement>().ReverseMap();
            CreateMap<UIRatingTopicModel, ServiceRateList>().ReverseMap();
            CreateMap<QueueAppointmentsUI, MonitorQueuingAppointments>().ReverseMap();
            CreateMap<NumbersQueueAppointmentUI, NumbersQueueAppointment>().ReverseMap();
            CreateMap<QMSHospitalUI, QMSHospital>().ReverseMap();
            CreateMap<CareCalendarRecordModelUI, CareCalendarRecordModel>().ReverseMap();
            CreateMap<TreatmentPlanReminderModelUI, TreatmentPlanRecordModel>().ReverseMap();
            CreateMap<TreatmentPlanModelUI, TreatmentPlanModel>().ReverseMap();
            // The qualified name chooses the CareCalendar business type over another type with the
            // same simple name that one of the imported namespaces makes visible.
            CreateMap<TodayReminderModelUI, Business.Models.CareCalendar.TodayReminderModel>().ReverseMap();
            CreateMap<ReminderDetailsModelUI, ReminderDetailsModel>().ReverseMap();
            // SpecialityDTOModel is also paired with SpecialityUIModel above. With the reverse
            // maps, a DTO can become either UI type, and the destination type decides which.
            CreateMap<SpecialitiesUIModel, SpecialityDTOModel>().ReverseMap();
            CreateMap<AssessmentOfSpecialityUIModel, AssessmentOfSpeciality>().ReverseMap();
            CreateMap<RecommendedDoctorListUIModel, RecommendedDoctorList>().ReverseMap();
            CreateMap<Models.DoctorHospitalDataDTOUIModel, Business.Models.DoctorHospitalDataDTO>().ReverseMap();
            CreateMap<SingleRiskAssessmentResultUIModel, SingleRiskAssessmentResult>().ReverseMap();
            // Articles and Category exist in both the RiskAssessment and the Article DTO
            // namespaces. Each is qualified, and each is paired with its own UI type so the two
            // families never share a map.
            CreateMap<ArticlesUIModel, Business.Models.RiskAssessment.Articles>().ReverseMap();
            CreateMap<RangeRecommendationsUIModel, RangeRecommendations>().ReverseMap();
            CreateMap<RecipesUIModel, Recipes>().ReverseMap();
            CreateMap<AttachmentsUIModel, Attachments>().ReverseMap();
            CreateMap<AnswersUIModel, Answers>().ReverseMap();
            CreateMap<SectionsUIModel, Sections>().ReverseMap();
            CreateMap<QuestionsUIModel, Questions>().ReverseMap();
            CreateMap<AdvicesUIModel, Advices>().ReverseMap();
            CreateMap<TagsUIModel, Tags>().ReverseMap();
            CreateMap<CategoryUIModel, Business.Models.RiskAssessment.Category>().ReverseMap();
            CreateMap<RiskUIModel, Risk>().ReverseMap();
            CreateMap<LeadUIModel, Lead>().ReverseMap();
            // The questionnaire tree from section to question to answer to advice is registered
            // pair by pair below. This lets a whole questionnaire map in one call, including its
            // nested lists.
            CreateMap<RiskQuestionsModelUI, RiskAssessmentQuesstionsModel>().ReverseMap();
            CreateMap<SectionUI, Section>().ReverseMap();
            CreateMap<QuestionUI, Question>().ReverseMap();
            CreateMap<AnswerUI, Answer>().ReverseMap();
            CreateMap<AdviceUI, Advice>().ReverseMap();
            CreateMap<MedicalRecordTypesUIModel, MedicalRecordTypes>().ReverseMap();
            CreateMap<DetailsOfAllergyUIModel, DetailsOfAllergyModel>().ReverseMap();
            CreateMap<DetailsOfBMIUIModel, DetailsOfBMIModel>().ReverseMap();
            CreateMap<DetailsOfVitalSignUIModel, DetailsOfVitalSignModel>().ReverseMap();
            CreateMap<VisitDetailsUIModel, VisitDetailsModel>().ReverseMap();
            CreateMap<MedicalHistoryUIModel, MedicalHistoryModel>().ReverseMap();
            CreateMap<VisitsAndManualResponseUIModel, VistsAndManualResponseModel>().ReverseMap();
            CreateMap<visitsUIModel, visits>().ReverseMap();
            // These are the article-namespace counterparts of the risk-assessment Articles and
            // Category maps above. They are kept apart by namespace-qualified business types and
            // distinct UI type names.
            CreateMap<ArticlesUI, Business.Models.DTOs.Article.Articles>().ReverseMap();
            CreateMap<CategoryUI, Business.Models.DTOs.Article.Category>().ReverseMap();
            CreateMap<MainTagUI, MainTag>().ReverseMap();
            CreateMap<TagUI, Tag>().ReverseMap();
            CreateMap<CommentsOfArticleUIModel, CommentsOfArticleModel>().ReverseMap();
            CreateMap<DetailsOfCommentUI, DetailsOfComment>().ReverseMap();
            CreateMap<StatusUIModel, StatusModel>().ReverseMap();
            CreateMap<DetailsOfArticleUI, DetailsOfArticle>().ReverseMap();
            CreateMap<CategoryOfArticleUI, CategoryOfArticle>().ReverseMap();
            CreateMap<MainTagOfArticleUI, MainTagOfArticle>().ReverseMap();
            CreateMap<SeoUI, Seo>().ReverseMap();
            CreateMap<ArticleResponseUIModel, ArticleResponseModel>().ReverseMap();
            CreateMap<LinksUI, Links>().ReverseMap();
            CreateMap<MetaUI, Meta>().ReverseMap();
            CreateMap<MetaLinksUI, MetaLinks>().ReverseMap();
            CreateMap<FavoriteArticleUI, FavoriteArticles>().ReverseMap();
            // Both sides are named Pagination, so each is qualified by its namespace to tell the
            // UI type from the DTO.
            CreateMap<Models.Article.Pagination, Business.Models.DTOs.Article.Pagination>().ReverseMap();
            CreateMap<CategoryOfFavoriteArticlesUI, CategoryOfFavoriteArticles>().ReverseMap(); 
        }
    }
}
