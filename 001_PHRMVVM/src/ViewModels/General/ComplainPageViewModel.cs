/*
 * Runs a complaint form. On navigation it loads hospitals for the current country, builds the
 * reason list, the country codes and the validatable name and mobile fields, and then fills those
 * fields from the user's profile. Each relevant field change calls validate(), which turns the
 * submit button on or off. Popups write the chosen hospital into DataOfSelectedHospital and
 * SelectedHospital, and the chosen dialing code into SelectedCode. A successful submit shows a
 * thank-you popup, writes the names and mobile back to the profile and clears the hospital, date
 * and reason.
 */
namespace PHR_MVVM.ViewModels.General
{
	using AutoMapper;
	using CustomActions.Common;
	using CustomActions.Common.Cache;
	using CustomActions.Common.Enums;
	using CustomActions.Common.Translation.Resx;
	using PHR_MVVM.Abstractions;
	using PHR_MVVM.Business.Interfaces;
	using PHR_MVVM.Business.Models.DTOs.Profile;
	using PHR_MVVM.Business.Validations;
	using PHR_MVVM.CustomComponents.Popups;
	using PHR_MVVM.DataTemplates;
	using PHR_MVVM.Helpers;
	using PHR_MVVM.Models;
	using PHR_MVVM.Models.Profile;
	using PHR_MVVM.Models.Rating;
	using PHR_MVVM.Singletons;
	using PHR_MVVM.Validations;
	using Prism.Commands;
	using Prism.Navigation;
	using Rg.Plugins.Popup.Services;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading.Tasks;
	using Xamarin.Essentials;
	using Xamarin.Forms;

	public class ComplainPageViewModel : BaseViewModel
	{
		#region Vars
		/// <summary>
		/// Sends the complaint model in SubmitComplainCommandExcuted.
		/// </summary>
		private readonly RatingContext _ratingContext;
		/// <summary>
		/// Reads the patient's name and mobile on navigation and saves the edited values back after
		/// a successful complaint.
		/// </summary>
		private readonly ProfileContext _profileContext;
		#endregion

		#region Propreties

		/// <summary>
		/// Gets or sets _firstName
		/// </summary>
		private ValidatableObject<string> _firstName;

		/// <summary>
		/// Gets or sets _SecondName
		/// </summary>
		private ValidatableObject<string> _secondName;

		/// <summary>
		/// Gets or sets enableeditfirstname
		/// </summary>
		private bool _enableEditFirstName;

		/// <summary>
		/// Gets or sets enableeditsecondname
		/// </summary>
		private bool _enableEditSecondName;

		/// <summary>
		/// Gets or sets CountryCode
		/// </summary>
		private ValidatableObject<string> _countryCode;

		/// <summary>
		/// Gets or sets MobileNumberWithoutCode
		/// </summary>
		private ValidatableObject<string> _mobileNumberWithoutCode;



		/// <summary>
		/// Reason options rebuilt by IniatProperies; selection keeps one IsChecked item, and submit
		/// sends the Id of the first checked one.
		/// </summary>
		private List<ComplainAnswerClass> _ComplainReasonlist = new List<ComplainAnswerClass>();
		public List<ComplainAnswerClass> ComplainReasonlist { get => _ComplainReasonlist; set => SetProperty(ref _ComplainReasonlist, value); }

		/// <summary>
		/// Filled by GetHospitalByCountry and handed to the hospital popup, which sets IsSelected
		/// on its items; SubmitSelectedHospitalExecute reads those flags back.
		/// </summary>
		private ObservableCollection<GeneralHospitalModelUI> _HospitalList = new ObservableCollection<GeneralHospitalModelUI>();
		public ObservableCollection<GeneralHospitalModelUI> HospitalList { get => _HospitalList; set => SetProperty(ref _HospitalList, value); }

		/// <summary>
		/// Its BU_ID is the hospital identifier sent with the complaint.
		/// </summary>
		private Models.GeneralHospitalModelUI dataOfSelectedHospital;
		public Models.GeneralHospitalModelUI DataOfSelectedHospital { get => dataOfSelectedHospital; set => SetProperty(ref dataOfSelectedHospital, value); }

		private string selectedHospital;
		/// <summary>
		/// Only the hospital name for display; validate() checks it for blankness, so setting it to
		/// null disables submit.
		/// </summary>
		public string SelectedHospital { get => selectedHospital; set => SetProperty(ref selectedHospital, value, () => validate()); }

		private string flagOfCountry;
		public string FlagOfCountry { get => flagOfCountry; set => SetProperty(ref flagOfCountry, value); }


		private string selectedCode;
		/// <summary>
		/// Setting this re-targets the mobile validation and the placeholder through
		/// selectedCodeChanged.
		/// </summary>
		public string SelectedCode { get => selectedCode; set => SetProperty(ref selectedCode, value, () => selectedCodeChanged()); }

		public List<string> CountryCodes { get; set; }

		private string placeholder;
		public string Placeholder { get => placeholder; set => SetProperty(ref placeholder, value); }


		private string reasonText;
		public string ReasonText { get => reasonText; set => SetProperty(ref reasonText, value, () => validate()); }

		/// <summary>
		/// Reading the getter also refreshes the ProblemDate string, so ProblemDate holds the
		/// formatted value of the last read, not of the last write.
		/// </summary>
		private DateTime problemStartDate = DateTime.Now;
		public DateTime ProblemStartDate { get { ProblemDate = DateHelper.ConvertDateToString(problemStartDate); return problemStartDate; } set => SetProperty(ref problemStartDate, value); }

		/// <summary>
		/// The earliest selectable problem date, six months before the view model was created.
		/// </summary>
		private DateTime minimumProblemDate = DateTime.Now.AddMonths(-6);
		public DateTime MinimumProblemDate { get => minimumProblemDate; set => SetProperty(ref minimumProblemDate, value); }


		private string problemDate;
		public string ProblemDate { get => problemDate; set => SetProperty(ref problemDate, value); }


		private bool isSubmitBtnEnabled;
		public bool IsSubmitBtnEnabled { get => isSubmitBtnEnabled; set => SetProperty(ref isSubmitBtnEnabled, value); }





		/// <summary>
		/// Gets or sets the value of the FirstName Valuefield.
		/// </summary>
		public ValidatableObject<string> FirstName
		{
			get => _firstName;
			set => SetProperty(ref _firstName, value, () => validate());
		}

		/// <summary>
		/// Gets or sets the value of the SecondName Valuefield.
		/// </summary>
		public ValidatableObject<string> SecondName
		{
			get => _secondName;
			set => SetProperty(ref _secondName, value, () => validate());
		}

		/// <summary>
		/// Gets or sets whether the FirstName field can be edited.
		/// </summary>
		public bool EnableEditFirstName
		{
			get => _enableEditFirstName;
			set => SetProperty(ref _enableEditFirstName, value);
		}

		/// <summary>
		/// Gets or sets whether the SecondName field can be edited.
		/// </summary>
		public bool EnableEditSecondName
		{
			get => _enableEditSecondName;
			set => SetProperty(ref _enableEditSecondName, value);
		}

		/// <summary>
		/// Gets or sets the value of the CountryCode Valuefield.
		/// </summary>
		public ValidatableObject<string> CountryCode
		{
			get => _countryCode;
			// No callback here; the code is checked indirectly through the IsMobileWithCodeRule on
			// MobileNumberWithoutCode.
			set => SetProperty(ref _countryCode, value);
		}

		/// <summary>
		/// Gets or sets the value of the MobileNumberWithoutCode Valuefield.
		/// </summary>
		public ValidatableObject<string> MobileNumberWithoutCode
		{
			get => _mobileNumberWithoutCode;
			set => SetProperty(ref _mobileNumberWithoutCode, value, () => validate());
		}
		#endregion

		#region Commands
		public DelegateCommand<object> OpenHospitalListCommand { get; set; }
		public DelegateCommand<object> AnswerSelectedChangedCommand { get; set; }
		public DelegateCommand<object> SubmitAnswerCommand { get; set; }
		public DelegateCommand SubmitSelectedHospital { get; set; }
		public DelegateCommand ShowCodesPopupCommand { get; set; }
		#endregion



		public ComplainPageViewModel(IMapper mapper,
			INavigationService navigationService,
			ProfileContext profileContext,
			RatingContext ratingContext,
			TermsPrivacyContext termsPrivacyContext)
			: base(mapper, navigationService)
		{
			_ratingContext = ratingContext;
			_profileContext = profileContext;


			// Every command is disabled while navigating through ObservesCanExecute, and any
			// exception it throws goes to LogUnhandledException.
			AnswerSelectedChangedCommand = new BaseCommandHandler<object>((obj) => ComplainSelectedAnwserChangedCommandExcuted(obj), exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

			OpenHospitalListCommand = new BaseCommandHandler<object>((obj) => OpenHospitalListCommandExecute(obj), exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

			SubmitSelectedHospital = new BaseCommandHandler(() => SubmitSelectedHospitalExecute(), exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

			SubmitAnswerCommand = new BaseCommandHandler<object>(async (obj) => await SubmitComplainCommandExcuted(obj), exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

			ShowCodesPopupCommand = new BaseCommandHandler(() => ShowCodesPopupCommandExceute(), exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

		}

		#region Helper Functions
		/// <summary>
		/// IsMobileWithCodeRule holds the mobile and code in fields instead of reading them when it
		/// runs, so both must be copied in before Validate, and validate() then picks up the new
		/// result. The +020 code gets the mobile placeholder and any other code gets the Saudi one.
		/// </summary>
		private void selectedCodeChanged()
		{
			CountryCode.Value = SelectedCode;
			SetFlagOfCountry();
			var IsMobileWithCodeValidation = MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
			IsMobileWithCodeValidation._mobile = MobileNumberWithoutCode.Value;
			IsMobileWithCodeValidation._countryCode = CountryCode.Value;
			MobileNumberWithoutCode.Validate();
			validate();
			Placeholder = CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
		}

		private void SetFlagOfCountry()
		{
			// Codes other than the two listed leave the previous flag unchanged.
			switch (CountryCode.Value)
			{
				case "+020":
					FlagOfCountry = "Egypt";
					break;
				case "+966":
					FlagOfCountry = "SaudiArabia";
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// IsBusy blocks a second popup, but it is cleared once the popup is pushed, not when it
		/// closes; picking a code sets SelectedCode and then pops the popup.
		/// </summary>
		private async void ShowCodesPopupCommandExceute()
		{
			if (IsBusy) { return; } IsBusy = true;

			var mg = new RelatedAccountsPopup
			{
				IsCountryPicker = true,
				HeightPopUP = 200,
				Title = Resource.CCode,
				CountryList = CountryCodes,
				ItemSelectedCommand = new DelegateCommand<object>(async (x) =>
			{
				SelectedCode = x.ToString();
				await PopupNavigation.Instance.PopAsync();

			})
			};
			await PopupNavigation.Instance.PushAsync(mg);
			IsBusy = false;

		}

		/// <summary>
		/// Checks run in order and stop at the first failure: both names and the mobile must be
		/// valid (a null field counts as invalid), a hospital must be chosen, and the reason must
		/// be non-blank and at least three characters long. For example, "ab" keeps submit off and
		/// "abc" turns it on if everything else passes.
		/// </summary>
		private void validate()
		{
			if (!(FirstName?.IsValid ?? false)) { IsSubmitBtnEnabled = false; return; };
			if (!(SecondName?.IsValid ?? false)) { IsSubmitBtnEnabled = false; return; };
			if (!(MobileNumberWithoutCode?.IsValid ?? false)) { IsSubmitBtnEnabled = false; return; };
			if (string.IsNullOrWhiteSpace(SelectedHospital)) { IsSubmitBtnEnabled = false; return; };
			if (string.IsNullOrWhiteSpace(ReasonText)) { IsSubmitBtnEnabled = false; return; };
			if (ReasonText?.Length < 3) { IsSubmitBtnEnabled = false; return; };

			IsSubmitBtnEnabled = true;

		}

		private async void OpenHospitalListCommandExecute(object obj)
		{
			// The popup gets this same HospitalList, so the selections made there are read back
			// here; its submit starts out enabled only if a hospital is already selected, and its
			// filter button runs SubmitSelectedHospital.
			var mg = new FilterByHospitals
			{
				Hospitals_MenuSource = HospitalList,
				IsNotComplain = false,
				HeightPopUp = 300,
				BGColor = (Color)Xamarin.Forms.Application.Current.Resources["White"],
				FilterBtnCommand = new DelegateCommand(() => SubmitSelectedHospital.Execute()),
				EnableSubmit = HospitalList.Any(x => x.IsSelected)

			};
			await PopupNavigation.Instance.PushAsync(mg);


		}

		private async Task SubmitComplainCommandExcuted(object obj)
		{
			// With no network or while busy the submit does nothing and shows no message.
			if (!CheckNetworkConnection()) { return; }
			if (IsBusy) { return; }
			try
			{
				IsBusy = true;

				var model = new
				{
					ActiveUserID = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID,
					Complain = (int)ComplainReasonlist.FirstOrDefault(u => u?.IsChecked ?? false).Id,
					Reason = ReasonText,
					BU_ID = DataOfSelectedHospital.BU_ID,
					ProblemDate = ProblemStartDate,
					PatientFirstName = FirstName.Value,
					PatientLastName = SecondName.Value,
					PatientTelephone = MobileNumberWithoutCode.Value,
					CountryCode = CountryCode.Value
				};

				// On a false result nothing is shown and the form keeps its values.
				var res = await _ratingContext.SumbitComplain(model);
				if (res)
				{
					var sucessPopup = new SucessMessagePopup
					{
						IsActionBtnVisible = true,
						PopUpImageSrc = "ic_rating_thanks",
						PopUpTitle = Resource.Thank,
						PopUpMsg = Resource.ComplainSuccessMessage,
						BookingBtnVisibility = false,
						CloseBtnText = Resource.CloseAction,
						PopUpCloseBtnCommand = new Command(async () =>
						{
							await PopupNavigation.Instance.PopAsync();
							await NavigationService.GoBackAsync();
						}),
						BackgroundClickedCommand = new Command(async () =>
						{
							await PopupNavigation.Instance.PopAsync();
							await NavigationService.GoBackAsync();
						})
					};

					await PopupNavigation.Instance.PushAsync(sucessPopup);
					// The profile is written after the popup is shown; clearing SelectedHospital
					// and ReasonText afterwards runs validate() and so turns submit off again.
					await UpdateProfile();
					SelectedHospital = null;
					ProblemStartDate = DateTime.Now;
					ReasonText = null;
				}

			}
			catch (Exception e)
			{
				LogUnhandledException(e);
			}
			finally
			{
				IsBusy = false;
			}
		}

		private void ComplainSelectedAnwserChangedCommandExcuted(object obj)
		{
			// Null input or a missing list is ignored; otherwise every option is unchecked and the
			// matching Id is checked, so only one reason stays selected.
			if (obj == null || ComplainReasonlist == null) return;
			try
			{
				var Selected = (ComplainAnswerClass)obj;

				ComplainReasonlist?.ForEach(x => x.IsChecked = false);
				ComplainReasonlist.FirstOrDefault(u => u?.Id == Selected.Id).IsChecked = true;

				validate();
			}
			catch (Exception e)
			{
				// Any exception is logged and IsBusy is cleared.
				IsBusy = false;
				LogUnhandledException(e);
			}
		}

		private async void SubmitSelectedHospitalExecute()
		{
			// Takes the first selected hospital, closes the popup and then shows its name, which
			// also revalidates through the SelectedHospital setter.
			DataOfSelectedHospital = HospitalList.FirstOrDefault(x => x.IsSelected);
			await PopupNavigation.Instance.PopAsync();
			SelectedHospital = DataOfSelectedHospital.Name;
		}




		private async Task GetHospitalByCountry()
		{
			try
			{
				var CountryID = LocationHelpers.GetCountryId();
				var hospitaldto = await BookingContext.GetHospitalByCountry(CountryID);
				// A null or empty result leaves the current HospitalList as it is; on any
				// exception IsBusy is cleared and the error logged.
				if (hospitaldto != null && hospitaldto?.Count > 0)
				{
					var data = Mapper.Map<ObservableCollection<GeneralHospitalModelUI>>(hospitaldto);
					if (data != null)
						HospitalList = new ObservableCollection<GeneralHospitalModelUI>(data);

				}



			}
			catch (Exception e)
			{
				IsBusy = false;
				LogUnhandledException(e);
			}
		}

		/// <summary>
		/// On a failed fetch the method returns early, so the fields keep their empty values and
		/// validate() is not called.
		/// </summary>
		async Task GetPatientInfoData()
		{
			IsBusy = true;
			PatientInfoDTOModel res;
			try
			{
				// The personal data request is made with the constant argument 5.
				res = await _profileContext.GetMainPersonalDataPerUser(5);
			}
			catch (Exception e)
			{
				LogUnhandledException(e);
				return;
			}
			finally
			{
				IsBusy = false;
			}
			PatientInfoUIModel data = Mapper.Map<PatientInfoUIModel>(res);
			if (data != null)
			{
				FirstName.Value = data.FirstName;
				SecondName.Value = data.SecondName;

				// A name field can be edited only when the profile has no value for it, so names
				// already stored are locked.
				EnableEditFirstName = string.IsNullOrWhiteSpace(data.FirstName);
				EnableEditSecondName = string.IsNullOrWhiteSpace(data.SecondName);
				MobileNumberWithoutCode.Value = !string.IsNullOrEmpty(data.patientMobile) ? data.patientMobile : string.Empty;
				// The code is taken from the mobile prefix: for example "0512..." or "512..."
				// gives +966 and "0100..." gives +020. With no stored mobile the code falls back
				// to the location helper.
				CountryCode.Value =
				(!string.IsNullOrEmpty(data.patientMobile)) ? ((data.patientMobile.StartsWith("5") || data.patientMobile.StartsWith("05")) ? "+966" : "+020") : LocationHelpers.GetCountryCode();
				// Assigning SelectedCode runs selectedCodeChanged, which feeds the new code to the
				// mobile rule and revalidates.
				SelectedCode = CountryCode.Value;
				Placeholder = CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
			}
			validate();


		}

		/// <summary>
		/// Saves the form's current name, mobile and country code to the profile for the active
		/// user, or the logged-in user if none is active.
		/// </summary>
		async Task UpdateProfile()
		{
			UpdateUserDataModel model = new UpdateUserDataModel();
			model.UserID = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
			model.CountryCode = CountryCode.Value;
			model.patientMobile = MobileNumberWithoutCode?.Value;
			model.FirstName = FirstName?.Value;
			model.SecondName = SecondName?.Value;

			await _profileContext.UpdateUserData(model);
			// Marks the cached related users for refresh once the profile update has been awaited.
			SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
		}


		/// <summary>
		/// Rebuilds all form state on each navigation; the earlier field objects are replaced.
		/// </summary>
		void IniatProperies()
		{
			// The first reason starts out checked, so a reason is already chosen even if the user
			// never touches the list.
			ComplainReasonlist = new List<ComplainAnswerClass>(){
				new ComplainAnswerClass() { Id = ComplainReason.BookingAs , Name = Resource.BookingAsComplainAnswer ,IsChecked = true} ,
				new ComplainAnswerClass() { Id = ComplainReason.Receptionist , Name = Resource.Receptionist},
				new ComplainAnswerClass() { Id = ComplainReason.CallCenter, Name = Resource.CallCenterAsComplainAnswer},
				new ComplainAnswerClass() { Id = ComplainReason.Nursing , Name = Resource.Nursing},
				new ComplainAnswerClass() { Id = ComplainReason.Other , Name = Resource.Other},
			};


			CountryCodes = new List<string>
			{
				"+020",
				"+966"
			};

			// These setters call validate() while FirstName is still unset or holds the previous
			// object, so submit can start out disabled.
			SelectedHospital = null;
			ProblemStartDate = DateTime.Now;
			ReasonText = null;

			// The null check covers the callback running before the new object has been assigned
			// to FirstName; when it does run, it validates the field and then the whole form.
			FirstName = new ValidatableObject<string>(() =>
			  {
				  if (FirstName != null) { FirstName.Validate(); validate(); }
			  })
			{ Value = string.Empty };
			SecondName = new ValidatableObject<string>(() =>
			{
				if (SecondName != null) { SecondName.Validate(); validate(); }
			})
			{ Value = string.Empty };



			// A single IsEmptyValidationRule instance, holding the Required message, is shared by
			// FirstName, SecondName and MobileNumberWithoutCode.
			var isEmpty = new IsEmptyValidationRule();
			isEmpty.UpdateMessage(Resource.Required);
			FirstName.Validations.Add(isEmpty);
			FirstName.Validations.Add(new IsContainSpecialCharRule());
			// Names are limited to 12 by IsMaxLengthNumberRule.
			FirstName.Validations.Add(new IsMaxLengthNumberRule(12));
			FirstName.Validations.Add(new ContainsNumbers());
			FirstName.Validations.Add(new ContainsEmojis());
			SecondName.Validations.Add(isEmpty);
			SecondName.Validations.Add(new IsMaxLengthNumberRule(12));
			SecondName.Validations.Add(new IsContainSpecialCharRule());
			SecondName.Validations.Add(new ContainsNumbers());
			SecondName.Validations.Add(new ContainsEmojis());
			// The country code has no callback or rules; it starts from the device location and is
			// changed through SelectedCode or the profile.
			CountryCode = new ValidatableObject<string>(null);
			CountryCode.Value = LocationHelpers.GetCountryCode();


			MobileNumberWithoutCode = new ValidatableObject<string>(() =>
			{
				if (MobileNumberWithoutCode != null)
				{
					if (MobileNumberWithoutCode.Validations.Count > 0)
					{
						// Spaces are removed by assigning Value again, which can run this callback
						// a second time with the cleaned value.
						if (MobileNumberWithoutCode.Value.Contains(" ")) { MobileNumberWithoutCode.Value = MobileNumberWithoutCode.Value.Replace(" ", string.Empty); }

						// Copies the current mobile and code into the rule before Validate, the
						// same steps as in selectedCodeChanged.
						var IsMobileWithCodeValidation = MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;

						IsMobileWithCodeValidation._mobile = MobileNumberWithoutCode.Value;
						IsMobileWithCodeValidation._countryCode = CountryCode.Value;
					}

					MobileNumberWithoutCode.Validate();
					validate();
				}
			})
			{ Value = string.Empty };

			MobileNumberWithoutCode.Validations.Add(isEmpty);
			MobileNumberWithoutCode.Validations.Add(new IsMobileRule());
			MobileNumberWithoutCode.Validations.Add(new ContainsEmojis());
			// Seeded with the starting code and the empty mobile; later changes reach it only
			// through the callback or selectedCodeChanged.
			MobileNumberWithoutCode.Validations.Add(new IsMobileWithCodeRule { _countryCode = CountryCode.Value, _mobile = MobileNumberWithoutCode.Value });
		}


		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// Hospitals load first; IniatProperies must create the fields before
			// GetPatientInfoData sets their values, or those assignments would hit null fields.
			await GetHospitalByCountry();
			IniatProperies();
			await GetPatientInfoData();
		}


		#endregion
	}
}
