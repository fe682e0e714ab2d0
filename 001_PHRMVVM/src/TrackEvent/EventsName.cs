/*
 * Defines the names of analytics events the app can log for user actions and outcomes, as public
 * string constants on one static class with no state or methods. A caller can pass a member's
 * value wherever an event name string is expected, such as the eventName argument of the logging
 * interface in this namespace. Most values are underscore-separated parts that start with a screen
 * or area and end with an action word such as Clicked or Displayed. Many values are shorter than
 * their member names or worded differently, so the value is the text that gets logged. Being
 * const, each value is compiled into every caller, so changing one means rebuilding callers and
 * splits events logged before and after the change.
 */
namespace PHR_MVVM.TrackEvent
{
    /// <summary>
    /// Because each member is a const string, the values can be used as switch case labels and as
    /// attribute arguments, which static readonly fields could not.
    /// </summary>
    public static class EventsName
    {
        /// <summary>
        /// The member names drop the underscores that the values keep; for example,
        /// WelcomeCountryClicked logs 'Welcome_Country_Clicked'. The specific choice is logged
        /// separately by the Language_* and Country_* members at the end.
        /// </summary>
        public const string WelcomeCountryClicked                                = "Welcome_Country_Clicked";
        public const string WelcomeLanguageClicked                               = "Welcome_Language_Clicked";
        /// <summary>
        /// Physical and online profile views log different names, so the consultation type is
        /// carried in the event name itself. LogEvent takes only a name and nothing else.
        /// </summary>
        public const string DoctorProfilePhysicalDisplayed                       = "DoctorProfile_Physical_Displayed";
        public const string DoctorProfileOnlineDisplayed                         = "DoctorProfile_Online_Displayed";
        public const string MonitorNumber_Clicked                                = "MonitorNumber_Clicked";
        public const string GetNumberWidget_Clicked                              = "GetNumberWidget_Clicked";
        public const string Login_Successful                                     = "Login_Successful";
        public const string Register_Successful                                   = "Register_Successful";
        /// <summary>
        /// Both resend values end in 'ResendClick' with no 'ed', unlike the 'Clicked' ending most
        /// members use, so a filter on '_Clicked' will not catch them.
        /// </summary>
        public const string Register_VerifyCode_ResendClick                      = "Register_VerifyCode_ResendClick";
        public const string Register_Next_Clicked                                = "Register_Next_Clicked";
        /// <summary>
        /// This value ends in 'Display' while its sibling MyProfile_PersonalTab_Displayed ends in
        /// 'Displayed', so a match on the 'Displayed' ending misses this one.
        /// </summary>
        public const string MyProfile_LifestyleTab_Display                       = "MyProfile_LifestyleTab_Display";
        public const string MyProfile_PersonalTab_Displayed                      = "MyProfile_PersonalTab_Displayed";
        public const string MyProfile_Guest_Displayed                            = "MyProfile_Guest_Displayed";
        public const string Logout_Successful                                    = "Logout_Successful";
        public const string ForgotPassword_Change_Success                        = "ForgotPassword_Change_Success";
        public const string ForgotPass_Code_ResendClick                          = "ForgotPass_Code_ResendClick";
        public const string ForgotPassword_Clicked                               = "ForgotPassword_Clicked";
        public const string GalteRia_BackButton_Clicked                           = "GalteRia_ BackButton_Clicked";
        public const string Home_Article_Clicked                                 = "Home_Article_Clicked";
        public const string Appointments_Upcoming_Displayed                      = "Appointments_Upcoming_Displayed";
        public const string Appointments_Past_Displayed                          = "Appointments_Past_Displayed";
        public const string Appointments_StartConsultat_Click                    = "Appointments_StartConsultat_Click";
        public const string MyAppointments_Pay_Clicked                           = "MyAppointments_Pay_Clicked";
        public const string Booking_MyAppointments_Clicked                       = "Booking_MyAppointments_Clicked";
        /// <summary>
        /// This name records a condition reached during upload rather than a tap.
        /// </summary>
        public const string Timeline_Upload_MaxSizeReached                       = "Timeline_Upload_MaxSizeReached";
        public const string Timeline_Card_Clicked                                = "Timeline_Card_Clicked";
        public const string Timeline_AddProcedure_Clicked                        = "Timeline_AddProcedure_Clicked";
        public const string Timeline_AddRad_Clicked                              = "Timeline_AddRad_Clicked";
        public const string Timeline_AddLab_Clicked                              = "Timeline_AddLab_Clicked";
        public const string Timeline_AddOperation_Clicked                        = "Timeline_AddOperation_Clicked";
        public const string Timeline_AddDignose_Clicked                          = "Timeline_AddDignose_Clicked";
        public const string Timeline_AddMedication_Clicked                       = "Timeline_AddMedication_Clicked";
        public const string Timeline_FloatingButton_Clicked                      = "Timeline_FloatingButton_Clicked";
        public const string ConnectWithHospital_MobileInfo_Clicked               = "ConnectWithHospital_MobileInfo_Clicked";
        public const string ConnectWithHospital_IDInfo_Clicked                   = "ConnectWithHospital_IDInfo_Clicked";
        public const string ConnectWithHospital_PatientCodeInfo_Clicked          = "ConnectWithHospital_PatientCodeInfo_Clicked";
        public const string ConnectHospital_Call_Clicked                         = "ConnectHospital_Call_Clicked";
        /// <summary>
        /// Sync failure and sync success are two separate names. Since only a name reaches
        /// LogEvent, no failure reason travels with the failure event.
        /// </summary>
        public const string Timeline_Sync_Failed                                 = "Timeline_Sync_Failed";
        public const string Timeline_Sync_Successful                             = "Timeline_Sync_Successful";
        public const string Timeline_ConnectWithHospital_Clicked                 = "Timeline_ConnectWithHospital_Clicked";
        public const string Timeline_Displayed                                   = "Timeline_Displayed";
        /// <summary>
        /// These SpecialtiesList_* values, and the SpecialtyList_* and
        /// SpecialtiesList_Online_Clicked values further down, are all distinct strings. Events for
        /// a specialities list therefore split across whichever member the calling code picks.
        /// </summary>
        public const string SpecialtiesList_OnlineSpeciality_Clicked             = "SpecialtiesList_OnlineSpeciality_Clicked";
        public const string SpecialtiesList_PhysicalSpeciality_Clicked           = "SpecialtiesList_PhysicalSpeciality_Clicked";
        public const string SpecialtiesList_OnlineTab_Displayed                  = "SpecialtiesList_OnlineTab_Displayed";
        public const string SpecialtiesList_PhysicalTab_Displayed                = "SpecialtiesList_PhysicalTab_Displayed";
        /// <summary>
        /// The Quota_* and Integration_* outcome values are separate strings from the
        /// Booking_HospitalQuota_* and Booking_HospitalIntegration_* members below, so the two sets
        /// never merge under one name.
        /// </summary>
        public const string Quota_ReservationSucceed                             = "Quota_ReservationSucceed";
        public const string Quota_ReservationFailed                              = "Quota_ReservationFailed";
        public const string Integration_ReservationSucceed                       = "Integration_ReservationSucceed";
        public const string Integration_ReservationFailed                        = "Integration_ReservationFailed";
        /// <summary>
        /// These two values are also the values of PaymentInfoNextClicked and
        /// PatientInfoNextClicked further down. Either member of each pair logs the very same event
        /// name.
        /// </summary>
        public const string PaymentInfo_Next_Clicked                              = "PaymentInfo_Next_Clicked";
        public const string PatientInfo_Next_Clicked                             = "PatientInfo_Next_Clicked";
        /// <summary>
        /// This name carries no consultation type, unlike the DoctorProfile_Physical_Clicked and
        /// DoctorProfile_Online_Clicked pair beside it.
        /// </summary>
        public const string Dr_ProfileConsultatTypeChanged                       = "Dr_ProfileConsultatTypeChanged";
        public const string DoctorProfile_Physical_Clicked                       = "DoctorProfile_Physical_Clicked";
        public const string DoctorProfile_Online_Clicked                         = "DoctorProfile_Online_Clicked";
        /// <summary>
        /// The value is 'DoctorProfile_ScrolledHosrizon', shorter than the member name. The
        /// vertical counterpart keeps its full 'ScrolledVertical' ending.
        /// </summary>
        public const string DoctorProfileScrolledHosrizontal                     = "DoctorProfile_ScrolledHosrizon";
        public const string DoctorProfileScrolledVertical                        = "DoctorProfile_ScrolledVertical";
        public const string DoctorsListPhysicalDisplayed                         = "DoctorsList_Physical_Displayed";
        public const string DoctorsListOnlineDisplayed                           = "DoctorsList_Online_Displayed";
        /// <summary>
        /// This value starts 'Dr_list_' with a lowercase l, while the Dr_List_* values below use a
        /// capital L. A case-sensitive prefix match sees two groups, and both differ from the
        /// DoctorsList_* prefix.
        /// </summary>
        public const string Dr_list_ConsultationType_Changed                     = "Dr_list_ConsultationType_Changed";
        public const string DoctorsListOnlineClicked                             = "DoctorsList_Online_Clicked";
        public const string DoctorsListPhysicalClicked                           = "DoctorsList_Physical_Clicked";
        public const string Dr_List_PhysicalVisiting_Clicked                     = "Dr_List_PhysicalVisiting_Clicked";
        public const string Dr_List_OnlineVisiting_Clicked                       = "Dr_List_OnlineVisiting_Clicked";
        /// <summary>
        /// Dr_List_VisitDr_Profile_Clicked and DoctorsList_Dr_Profile_Clicked are different values
        /// under different prefixes, so profile taps from a list are split between them depending
        /// on the caller.
        /// </summary>
        public const string Dr_List_VisitDr_Profile_Clicked                      = "Dr_List_VisitDr_Profile_Clicked";
        public const string DoctorsList_Dr_Profile_Clicked                       = "DoctorsList_Dr_Profile_Clicked";
        public const string DoctorsListCalendarClicked                           = "DoctorsList_Calendar_Clicked";
        public const string Dr_List_NearestButton_Clicked                        = "Dr_List_NearestButton_Clicked";
        /// <summary>
        /// Clicked and Updated are separate names, so a tap on the filter and a filter update are
        /// logged as different events.
        /// </summary>
        public const string DoctorsListFilterClicked                             = "DoctorsList_Filter_Clicked";
        public const string DoctorsListFilterUpdated                             = "DoctorsList_Filter_Updated";
        public const string PatientInfoNextClicked                               = "PatientInfo_Next_Clicked";
        public const string PaymentInfoNextClicked                               = "PaymentInfo_Next_Clicked";
        public const string BookingHospitalIntegrationReservationFailed          = "Booking_HospitalIntegration_ReservationFailed";
        public const string BookingHospitalIntegrationReservationSucceed         = "Booking_HospitalIntegration_ReservationSucceed";
        public const string BookingHospitalQuotaReservationFailed                = "Booking_HospitalQuota_ReservationFailed";
        public const string BookingHospitalQuotaReservationSucceed               = "Booking_HospitalQuota_ReservationSucceed";
        public const string SpecialtyList_Physical_Displayed                     = "SpecialtyList_Physical_Displayed";
        public const string SpecialtyList_Online_Displayed                       = "SpecialtyList_Online_Displayed";
        /// <summary>
        /// SpecialtyList_Physical_Clicked and SpecialtiesList_Online_Clicked sit side by side but
        /// use different prefixes, so grouping by prefix must include both spellings.
        /// </summary>
        public const string SpecialtyList_Physical_Clicked                       = "SpecialtyList_Physical_Clicked";
        public const string SpecialtiesList_Online_Clicked                       = "SpecialtiesList_Online_Clicked";
        public const string Booking_Online_Clicked                               = "Booking_Online_Clicked";
        public const string Booking_Physical_Clicked                             = "Booking_Physical_Clicked";
        public const string Booking_HomeCare_Clicked                             = "Booking_HomeCare_Clicked";
        /// <summary>
        /// These HomeCare_* values are distinct from the HomeCareServices_* members below. Those
        /// members log under three prefixes: 'HomeCareServices_', 'HomeService_' and
        /// 'HomeServices_'.
        /// </summary>
        public const string HomeCare_Ambulance_Clicked                           = "HomeCare_Ambulance_Clicked";
        public const string HomeCare_Emergency_Clicked                           = "HomeCare_Emergency_Clicked";
        public const string HomeCare_DoctorVisit_Clicked                         = "HomeCare_DoctorVisit_Clicked";
        public const string HomeCare_NurseVisit_Clicked                          = "HomeCare_NurseVisit_Clicked";
        public const string HomeCare_Physiotherapy_Clicked                       = "HomeCare_Physiotherapy_Clicked";
        public const string HomeCare_Lab_Clicked                                 = "HomeCare_Lab_Clicked";
        public const string HomeCare_Rad_Clicked                                 = "HomeCare_Rad_Clicked";
        /// <summary>
        /// The Called variants use a different action word from the HomeCare_Ambulance_Clicked and
        /// HomeCare_Emergency_Clicked taps, so the two kinds are counted apart.
        /// </summary>
        public const string HomeCareAmbulanceCalled                              = "HomeCare_Ambulance_Called";
        public const string HomeCareEmergencyCalled                              = "HomeCare_Emergency_Called";
        /// <summary>
        /// This value does not follow the screen, element and action shape. Splitting it on '_'
        /// gives five parts.
        /// </summary>
        public const string Finish_Risk_Assessment_And_ShowResult                = "Finish_Risk_Assessment_And_ShowResult";
        /// <summary>
        /// Most scroll values share a '_Scroll_' middle part but end differently (VerticalScroll,
        /// HorizontalScroll, HerizontalScroll, Herizontalscroll, HScroll or VScroll). The two
        /// DoctorProfile_Scrolled* values have neither, so match scroll events by member group, not
        /// by one ending.
        /// </summary>
        public const string Home_Scroll_VerticalScroll                           = "Home_Scroll_VerticalScroll";
        public const string Booking_BookNow_Clicked                              = "Booking_BookNow_Clicked";
        public const string Booking_GetNumber_Clicked                            = "Booking_GetNumber_Clicked";
        public const string Booking_MonitorQueue_Clicked                         = "Booking_MonitorQueue_Clicked";
        public const string Home_WhatsAppWidged_Clicked                          = "Home_WhatsAppWidged_Clicked";
        public const string Home_RiskAssessmentWidged_Clicked                    = "Home_RiskAssessmentWidged_Clicked";
        public const string VisitingDoctor_BookNow_Clicked                       = "VisitingDoctor_BookNow_Clicked";
        public const string HomeCards_Cards_Clicked                              = "HomeCards_Cards_Clicked";
        /// <summary>
        /// The member logs 'Articles_ArticleCard_Clicked' without 'Recommended'.
        /// Home_Article_Clicked is a separate name for an article tap.
        /// </summary>
        public const string RecommendedArticles_ArticleCard_Clicked              = "Articles_ArticleCard_Clicked";
        public const string Titlebar_EmergencyIcon_Clicked                       = "Titlebar_EmergencyIcon_Clicked";
        public const string Titlebar_NotificationIcon_Clicked                    = "Titlebar_NotificationIcon_Clicked";
        /// <summary>
        /// The value is shortened to 'VisitingDoctor_Scroll_HScroll', while
        /// VisitingDoctor_Scroll_VerticalScroll further down keeps its full ending.
        /// </summary>
        public const string VisitingDoctor_Scroll_HerizontalScroll               = "VisitingDoctor_Scroll_HScroll";
        public const string VisitingDoctor_SeeAll_Clicked                        = "VisitingDoctor_SeeAll_Clicked";
        public const string HomeCareServices_Ambulance_Clicked                   = "HomeCareServices_Ambulance_Clicked";
        public const string HomeCareServices_EmergencyDoctor_Clicked             = "HomeService_EmergencyDoctor_Clicked";
        public const string HomeCareServices_DoctorHomeVisit_Clicked             = "HomeService_DoctorVisit_Clicked";
        public const string HomeCareServices_NurseHomeVisit_Clicked              = "HomeService_NurseVisit_Clicked";
        /// <summary>
        /// This value ends in '_Click' rather than '_Clicked', unlike the members around it.
        /// </summary>
        public const string HomeCareServices_PhysiotherapyHomeSession_Clicked    = "HomeService_Physiotherapy_Click";
        public const string HomeCareServices_LabHomeService_Clicked              = "HomeServices_LabHomeService_Clicked";
        public const string HomeCareServices_RadHomeService_Clicked              = "HomeServices_RadHomeService_Clicked";
        public const string TopOffers_Scroll_HorizontalScroll                    = "TopOffers_Scroll_HorizontalScroll";
        public const string TopOffers_GetOffer_Clicked                           = "TopOffers_GetOffer_Clicked";
        /// <summary>
        /// The member names start with AddCareReminder_ but the values use 'AddReminder_' and
        /// mostly leave 'Reminder' out of the middle part. The radiation value keeps it and says
        /// Radiation, where the later reminder members say Rad.
        /// </summary>
        public const string AddCareReminder_LabReminder_Clicked                  = "AddReminder_Lab_Clicked";
        public const string AddCareReminder_RadiationReminder_Clicked            = "AddReminder_RadiationReminder_Clicked";
        public const string AddCareReminder_ProcedureReminder_Clicked            = "AddReminder_Procedure_Clicked";
        public const string AddCareReminder_ExaminationReminder_Clicked          = "AddReminder_Examination_Clicked";
        public const string AddCareReminder_MedicationReminder_Clicked           = "AddReminder_Medication_Clicked";
        public const string AddCareReminder_FollowUpReminder_Clicked             = "AddReminder_FollowUp_Clicked";
        /// <summary>
        /// Each rating action is its own name. With only a name passed to LogEvent, the number of
        /// stars chosen is not part of this event.
        /// </summary>
        public const string Rating_RatingStars_Clicked                           = "Rating_RatingStars_Clicked";
        public const string Rating_DidnotAttend_Clicked                          = "Rating_DidnotAttend_Clicked";
        public const string Rating_Scroll_HerizontalScroll                       = "Rating_Scroll_HerizontalScroll";
        public const string Rating_Skip_Clicked                                  = "Rating_Skip_Clicked";
        /// <summary>
        /// The value 'Appointment_Scroll_HScroll' is shorter than the member name. The card tap
        /// below logs under 'Apponitment_', so the two do not share a prefix.
        /// </summary>
        public const string Appointment_Scroll_HerizontalScroll                  = "Appointment_Scroll_HScroll";
        public const string Apponitment_Cards_Clicked                            = "Apponitment_Cards_Clicked";
        public const string FamilyCard_Card_Clicked                              = "FamilyCard_Card_Clicked";
        /// <summary>
        /// This value starts 'Emergency_' while its three siblings keep 'EmergencyService_'.
        /// </summary>
        public const string EmergencyService_EmergencyDoctor_Clicked             = "Emergency_EmergencyDoctor_Clicked";
        public const string EmergencyService_Ambulance_Clicked                   = "EmergencyService_Ambulance_Clicked";
        public const string EmergencyService_WhatsApp_Clicked                    = "EmergencyService_WhatsApp_Clicked";
        public const string EmergencyService_Close_Clicked                       = "EmergencyService_Close_Clicked";
        public const string EmergencyService_BackSoftKey_Clicked                 = "EmergencyService_BackSoftKey_Clicked";
        /// <summary>
        /// The update prompts use a '_Clickable' ending in place of '_Clicked'. The optional prompt
        /// has Update and Later names, the forced one only Update.
        /// </summary>
        public const string OptionalUpdate_Update_Clickable                      = "OptionalUpdate_Update_Clickable";
        public const string OptionalUpdate_Later_Clickable                       = "OptionalUpdate_Later_Clickable";
        public const string ForcedUpdate_Update_Clickable                        = "ForcedUpdate_Update_Clickable";
        /// <summary>
        /// The scroll value uses the singular 'FavoriteDoctor_' and 'HScroll'. The book-now and
        /// load-more values use the plural 'FavoriteDoctors_', as do the card and heart members
        /// further down.
        /// </summary>
        public const string FavoriteDoctor_Scroll_HerizontalScroll               = "FavoriteDoctor_Scroll_HScroll";
        public const string FavoriteDoctors_BookNow_Clicked                      = "FavoriteDoctors_BookNow_Clicked";
        public const string FavoriteDoctors_LoadMore_Clicked                     = "FavoriteDoctors_LoadMore_Clicked";
        public const string Notifications_Scroll_VerticalScroll                  = "Notifications_Scroll_VerticalScroll";
        public const string Notifications_Cards_Clicked                          = "Notifications_Cards_Clicked";
        public const string Specialties_Scroll_VerticalScroll                    = "Specialties_Scroll_VerticalScroll";
        /// <summary>
        /// This is a general title bar back event. Screen-specific back events such as
        /// ResultScreen_BackButton_Clicked and VisitingDoctors_BackButton_Clicked are separate
        /// strings.
        /// </summary>
        public const string Titlebar_BackButton_Clicked                          = "Titlebar_BackButton_Clicked";
        public const string Specialties_Specialty_Clicked                        = "Specialties_Specialty_Clicked";
        /// <summary>
        /// The AssessmentBottomsheet_* members log under the shorter 'AssessmentSheet_' prefix, and
        /// the close swipe logs 'AssessmentSheet_CloseSheet_Swap'.
        /// </summary>
        public const string AssessmentBottomsheet_BackSoftKey_Clicked            = "AssessmentSheet_BackSoftKey_Clicked";
        public const string AssessmentBottomsheet_Assessment_Clicked             = "AssessmentSheet_Assessment_Clicked";
        public const string Specialties_BackSoftKey_Clicked                      = "Specialties_BackSoftKey_Clicked";
        public const string AssessmentBottomsheet_CloseBottomsheet_Swap          = "AssessmentSheet_CloseSheet_Swap";
        public const string Titlebar_CancelButton_Clicked                        = "Titlebar_CancelButton _Clicked";
        public const string CancelPopUp_CountinueButton_Clicked                  = "CancelPopUp_CountinueButton_Clicked";
        /// <summary>
        /// The value drops the word Assessment that the member name has, logging
        /// 'CancelPopUp_CancelButton_Clicked'.
        /// </summary>
        public const string CancelPopUp_CancelAssessmentButton_Clicked           = "CancelPopUp_CancelButton_Clicked";
        public const string Questions_SubmitButton_Clicked                       = "Questions_SubmitButton_Clicked";
        /// <summary>
        /// The value drops 'Assessment' and logs 'UserData_ForSomeOneElse_Clicked'.
        /// </summary>
        public const string UserData_AssessmentforSomeOneElse_Clicked            = "UserData_ForSomeOneElse_Clicked";
        public const string UserData_SwitchAccount_Clicked                       = "UserData_SwitchAccount_Clicked";
        public const string UserData_ViewAllResults_Clicked                      = "UserData_ViewAllResults_Clicked";
        /// <summary>
        /// This is the only value ending in 'VScroll'. The result screen's back button and back
        /// soft key are logged under separate names further down.
        /// </summary>
        public const string ResultScreen_Scroll_VerticalScroll                   = "ResultScreen_Scroll_VScroll";
        public const string ResultCard_ViewAllResults_Clicked                    = "ResultCard_ViewAllResults_Clicked";
        public const string RecommendedDoctors_Scroll_HorizontalScroll           = "RecommendedDoctors_Scroll_HScroll";
        public const string RecommendedDoctors_BookNow_Clicked                   = "RecommendedDoctors_BookNow_Clicked";
        public const string RecommendedDoctors_SeeAll_Clicked                    = "RecommendedDoctors_SeeAll_Clicked";
        public const string GeneralAdvice_Scroll_HorizontalScroll                = "GeneralAdvice_Scroll_HScroll";
        public const string StartNewAssessment_Specialty_Clicked                 = "StartNewAssessment_Specialty_Clicked";
        public const string StartNewAssessment_Scroll_HerizontalScroll           = "StartNewAssessment_Scroll_HScroll";
        public const string ResultScreen_BackButton_Clicked                      = "ResultScreen_BackButton_Clicked";
        public const string ResultScreen_BackSoftKey_Clicked                     = "ResultScreen_BackSoftKey_Clicked";
        public const string VisitingDoctor_Scroll_VerticalScroll                 = "VisitingDoctor_Scroll_VerticalScroll";
        public const string VisitingDoctors_ViewProfile_Clicked                  = "VisitingDoctors_ViewProfile_Clicked";
        public const string VisitingDoctors_BookPattern_Clicked                  = "VisitingDoctors_BookPattern_Clicked";
        public const string VisitingDoctors_BackButton_Clicked                   = "VisitingDoctors_BackButton_Clicked";
        /// <summary>
        /// AddRelatedAccount_Submit_Clicked and AddRelatedAccount_Clicked further down are
        /// different names. Account switching is logged under the UserData_, SwitchAccount_, More_
        /// and SwitchingAccount_ prefixes.
        /// </summary>
        public const string AddRelatedAccount_Submit_Clicked                     = "AddRelatedAccount_Submit_Clicked";
        /// <summary>
        /// Unlike the other scroll values, this one ends in 'Herizontalscroll' with a lowercase s.
        /// </summary>
        public const string Accounts_Scroll_Herizontalscroll                     = "Accounts_Scroll_Herizontalscroll";
        public const string Account_Card_Clicked                                 = "Account_Card_Clicked";
        public const string SwitchAccount_Profile_Clicked                        = "SwitchAccount_Profile_Clicked";
        public const string SwitchAccount_XClose_Clicked                         = "SwitchAccount_XClose_Clicked";
        public const string Profile_PersonalInfo_Clicked                         = "Profile_PersonalInfo_Clicked";
        public const string Profile_Lifestyle_Clicked                            = "Profile_Lifestyle_Clicked";
        public const string PersonalInfo_DateofBirth_Clicked                     = "PersonalInfo_DateofBirth_Clicked";
        public const string DateOfBirth_Ok_Clicked                               = "DateOfBirth_Ok_Clicked";
        public const string DateOfBirth_Cancel_Clicked                           = "DateOfBirth_Cancel_Clicked";
        /// <summary>
        /// From Gender down to OrganDonor, each picker has one name for a selection and one for
        /// Cancel, so a dismissed picker is counted apart from a choice. The chosen value itself is
        /// not part of any name. Email and MobileNumber have only edit names.
        /// </summary>
        public const string Gender_Male_Female_Clicked                           = "Gender_Male_Female_Clicked";
        public const string Gender_Cancel_Clicked                                = "Gender_Cancel_Clicked";
        /// <summary>
        /// 'BloodType_' and 'Bloodtype_' differ in case, so this pair does not share a
        /// case-sensitive prefix.
        /// </summary>
        public const string BloodType_Blood_Clicked                              = "BloodType_Blood_Clicked";
        public const string Bloodtype_Cancel_Clicked                             = "Bloodtype_Cancel_Clicked";
        public const string Email_Edit_Clicked                                   = "Email_Edit_Clicked";
        public const string MobileNumber_EditCode_Clicked                        = "MobileNumber_EditCode_Clicked";
        public const string MobileNumber_EditNumber_Clicked                      = "MobileNumber_EditNumber_Clicked";
        public const string MaritalStatus_Status_Clicked                         = "MaritalStatus_Status_Clicked";
        public const string MaritalStatus_Cancel_Clicked                         = "MaritalStatus_Cancel_Clicked";
        public const string NumberOfChildren_Number_Clicked                      = "NumberOfChildren_Number_Clicked";
        public const string NumberOfChildren_Cancel_Clicked                      = "NumberOfChildren_Cancel_Clicked";
        public const string Education_EducationLevel_Clicked                     = "Education_EducationLevel_Clicked";
        public const string Education_Cancel_Clicked                             = "Education_Cancel_Clicked";
        public const string UseOfCaffeine_Level_Clicked                          = "UseOfCaffeine_Level_Clicked";
        public const string UseOfCaffeine_Cancel_Clicked                         = "UseOfCaffeine_Cancel_Clicked";
        public const string SmokingHabits_Habits_Clicked                         = "SmokingHabits_Habits_Clicked";
        public const string SmokingHabits_Cancel_Clicked                         = "SmokingHabits_Cancel_Clicked";
        public const string AlcoholConsumption_Level_Clicked                     = "AlcoholConsumption_Level_Clicked";
        public const string AlcoholConsumption_Cancel_Clicked                    = "AlcoholConsumption_Cancel_Clicked";
        public const string ActivityLevel_Level_Clicked                          = "ActivityLevel_Level_Clicked";
        public const string ActivityLevel_Cancel_Clicked                         = "ActivityLevel_Cancel_Clicked";
        public const string IllicitDrugUse_Level_Clicked                         = "IllicitDrugUse_Level_Clicked";
        public const string IllicitDrugUse_Cancel_Clicked                        = "IllicitDrugUse_Cancel_Clicked";
        public const string DietaryType_Type_Clicked                             = "DietaryType_Type_Clicked";
        public const string DietaryType_Cancel_Clicked                           = "DietaryType_Cancel_Clicked";
        public const string WheelChair_Answer_Clicked                            = "WheelChair_Answer_Clicked";
        public const string WheelChair_Cancel_Clicked                            = "WheelChair_Cancel_Clicked";
        public const string OrganDonor_Answer_Clicked                            = "OrganDonor_Answer_Clicked";
        public const string OrganDonor_Cancel_Clicked                            = "OrganDonor_Cancel_Clicked";
        public const string CareTimeLine_MedicalRecord_Clicked                   = "CareTimeLine_MedicalRecord_Clicked";
        public const string CareTimeLine_CareReminder_Clicked                    = "CareTimeLine_CareReminder_Clicked";
        public const string MedicalRecord_AddManully_Clicked                     = "MedicalRecord_AddManully_Clicked";
        /// <summary>
        /// The value is 'MedicalRecord_FromHospital_Clicked' without 'Get'.
        /// AddMedRecord_FromHospital_Clicked and VisitsView_GetFromHospital_Clicked are further
        /// distinct names under other prefixes.
        /// </summary>
        public const string MedicalRecord_GetFromHospital_Clicked                = "MedicalRecord_FromHospital_Clicked";
        public const string MedicalRecord_Scroll_VerticalScroll                  = "MedicalRecord_Scroll_VerticalScroll";
        public const string MedicalRecord_Lab_Clicked                            = "MedicalRecord_Lab_Clicked";
        public const string MedicalRecord_Rad_Clicked                            = "MedicalRecord_Rad_Clicked";
        public const string MedicalRecord_Medication_Clicked                     = "MedicalRecord_Medication_Clicked";
        public const string MedicalRecord_Procedure_Clicked                      = "MedicalRecord_Procedure_Clicked";
        /// <summary>
        /// The value shortens the type to 'MedCondition', while
        /// VisitDetails_MedicalCondition_Clicked keeps the full word.
        /// </summary>
        public const string MedicalRecord_MedicalCondition_Clicked               = "MedicalRecord_MedCondition_Clicked";
        public const string MedicalRecord_Operation_Clicked                      = "MedicalRecord_Operation_Clicked";
        public const string MedicalRecord_BMI_Clicked                            = "MedicalRecord_BMI_Clicked";
        public const string MedicalRecord_Allergy_Clicked                        = "MedicalRecord_Allergy_Clicked";
        public const string MedicalRecord_Chronic_Clicked                        = "MedicalRecord_Chronic_Clicked";
        /// <summary>
        /// The allergy and chronic groups mirror each other: scroll, card tap, Delete on the
        /// details screen, then Delete on the pop-up. A started deletion and the pop-up Delete are
        /// logged as two separate events.
        /// </summary>
        public const string Allergy_Scroll_VerticalScroll                        = "Allergy_Scroll_VerticalScroll";
        public const string Allergy_AllergyCard_Clicked                          = "Allergy_AllergyCard_Clicked";
        public const string AllergyDetails_Delete_Clicked                        = "AllergyDetails_Delete_Clicked";
        public const string Allergy_DeletePopUp_Delete_Clicked                   = "Allergy_DeletePopUp_Delete_Clicked";
        public const string Chronic_Scroll_VerticalScroll                        = "Chronic_Scroll_VerticalScroll";
        public const string Chronic_ChronicCard_Clicked                          = "Chronic_ChronicCard_Clicked";
        public const string ChronicDetails_Delete_Clicked                        = "ChronicDetails_Delete_Clicked";
        public const string Chronic_DeletePopUp_Delete_Clicked                   = "Chronic_DeletePopUp_Delete_Clicked";
        public const string AddMedicalRecord_GetFromHospital_Clicked             = "AddMedRecord_FromHospital_Clicked";
        /// <summary>
        /// Each record kind has its own save name, and none of them is shared with the
        /// Timeline_Add* or MedicalRecord_* entry names above.
        /// </summary>
        public const string MedicationDetails_Save_Clicked                       = "MedicationDetails_Save_Clicked";
        public const string RadResults_Save_Clicked                              = "RadResults_Save_Clicked";
        public const string LabResults_Save_Clicked                              = "LabResults_Save_Clicked";
        public const string ProcedureDetails_Save_Clicked                        = "ProcedureDetails_Save_Clicked";
        public const string Diagnose_Save_Clicked                                = "Diagnose_Save_Clicked";
        public const string OperationDetails_Save_Clicked                        = "OperationDetails_Save_Clicked";
        /// <summary>
        /// Reminder saves come in an Add set and an Edit set over the same six kinds (Lab, Rad,
        /// Procedure, Examination, Medication, FollowUp), matching the six CareReminder_* taps
        /// below. A new reminder kind needs a member in each set.
        /// </summary>
        public const string AddLabReminder_Save_Clicked                          = "AddLabReminder_Save_Clicked";
        public const string AddRadReminder_Save_Clicked                          = "AddRadReminder_Save_Clicked";
        public const string AddProcedureReminder_Save_Clicked                    = "AddProcedureReminder_Save_Clicked";
        public const string AddExaminationReminder_Save_Clicked                  = "AddExaminationReminder_Save_Clicked";
        public const string AddMedicationReminder_Save_Clicked                   = "AddMedicationReminder_Save_Clicked";
        public const string AddFollowUpReminder_Save_Clicked                     = "AddFollowUpReminder_Save_Clicked";
        public const string EditLab_Save_Clicked                                 = "EditLab_Save_Clicked";
        public const string EditRad_Save_Clicked                                 = "EditRad_Save_Clicked";
        public const string EditProcedure_Save_Clicked                           = "EditProcedure_Save_Clicked";
        public const string EditExamination_Save_Clicked                         = "EditExamination_Save_Clicked";
        public const string EditMedication_Save_Clicked                          = "EditMedication_Save_Clicked";
        public const string EditFollowUp_Save_Clicked                            = "EditFollowUp_Save_Clicked";
        /// <summary>
        /// The More menu entries share the 'More_' prefix. The account picked afterwards is logged
        /// under the separate 'SwitchingAccount_' prefix.
        /// </summary>
        public const string More_SwichingAccount_Clicked                         = "More_SwichingAccount_Clicked";
        public const string SwitchingAccount_Account_Clicked                     = "SwitchingAccount_Account_Clicked";
        public const string More_FavoriteDoctors_Clicked                         = "More_FavoriteDoctors_Clicked";
        public const string More_Settings_Clicked                                = "More_Settings_Clicked";
        public const string More_SubmitACompalint_Clicked                        = "More_SubmitACompalint_Clicked";
        public const string More_RateGalteRiaApp_Clicked                          = "More_RateGalteRiaApp_Clicked";
        public const string More_InviteAFriend_Clicked                           = "More_InviteAFriend_Clicked";
        public const string SubmitAComplaint_Submit_Clicked                      = "SubmitAComplaint_Submit_Clicked";
        public const string FavoriteDoctors_Card_Clicked                         = "FavoriteDoctors_Card_Clicked";
        public const string FavoriteDoctors_Heart_Clicked                        = "FavoriteDoctors_Heart_Clicked";
        public const string DeleteFromFavorite_Delete_Clicked                    = "DeleteFromFavorite_Delete_Clicked";
        public const string AddRelatedAccount_Clicked                            = "AddRelatedAccount_Clicked";
        public const string CareReminder_Lab_Clicked                             = "CareReminder_Lab_Clicked";
        public const string CareReminder_Rad_Clicked                             = "CareReminder_Rad_Clicked";
        public const string CareReminder_Procedure_Clicked                       = "CareReminder_Procedure_Clicked";
        public const string CareReminder_Examination_Clicked                     = "CareReminder_Examination_Clicked";
        public const string CareReminder_Medication_Clicked                      = "CareReminder_Medication_Clicked";
        public const string CareReminder_FollowUp_Clicked                        = "CareReminder_FollowUp_Clicked";
        public const string DisableNotification_Stop_Clicked                     = "DisableNotification_Stop_Clicked";
        /// <summary>
        /// The member is named ReminderSettings_ but logs 'Settings_EnableNotification_Clicked'.
        /// </summary>
        public const string ReminderSettings_EnableNotification_Clicked          = "Settings_EnableNotification_Clicked";
        public const string VisitsView_GetFromHospital_Clicked                   = "VisitsView_GetFromHospital_Clicked";
        public const string VisitsView_Visit_Clicked                             = "VisitsView_Visit_Clicked";
        /// <summary>
        /// Visit-detail taps cover eight record kinds, each under its own name, parallel to the
        /// MedicalRecord_* taps above.
        /// </summary>
        public const string VisitDetails_VitalSigns_Clicked                      = "VisitDetails_VitalSigns_Clicked";
        public const string VisitDetails_Lab_Clicked                             = "VisitDetails_Lab_Clicked";
        public const string VisitDetails_Rad_Clicked                             = "VisitDetails_Rad_Clicked";
        public const string VisitDetails_Procedure_Clicked                       = "VisitDetails_Procedure_Clicked";
        public const string VisitDetails_Medication_Clicked                      = "VisitDetails_Medication_Clicked";
        public const string VisitDetails_MedicalCondition_Clicked                = "VisitDetails_MedicalCondition_Clicked";
        public const string VisitDetails_Operation_Clicked                       = "VisitDetails_Operation_Clicked";
        public const string VisitDetails_BMI_Clicked                             = "VisitDetails_BMI_Clicked";
        public const string FilterMedicalRecord_Filter_Clicked                       = "FilterMedicalRecord_Filter_Clicked";
        /// <summary>
        /// Each language and country pick logs its own name, so the chosen option is encoded in the
        /// name, and adding a language or country needs a new member here. These are separate from
        /// Welcome_Language_Clicked and Welcome_Country_Clicked.
        /// </summary>
        public const string Language_Arabic_Clicked                               = "Language_Arabic_Clicked";
        public const string Language_English_Clicked                              = "Language_English_Clicked";
        public const string Country_Egypt_Clicked                                    = "Country_Egypt_Clicked";
        public const string Country_KSA_Clicked                            = "Country_KSA_Clicked";


    }
}
