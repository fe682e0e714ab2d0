/*
 * Loads the manually enterable medical record types from a MedicalRecordContext when the view
 * model is built, and exposes both the business list and an AutoMapper-converted copy for binding.
 * If CheckNetworkConnection fails, loading stops and both collections stay null.
 */
using AutoMapper;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Models.InnerPage;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class ExportRecordsPageViewModel : BaseViewModel
    {
        private readonly MedicalRecordContext _medicalRecordContext;

        private ObservableCollection<MedicalRecordTypesUIModel> medicalRecordTypes;
        public ObservableCollection<MedicalRecordTypesUIModel> MedicalRecordTypes
        {
            get { return medicalRecordTypes; }
            set { SetProperty(ref medicalRecordTypes, value); }
        }

        private ObservableCollection<PHR_MVVM.Business.Models.InnerPage.MedicalRecordTypes> _ManualMedicalRecordTypes;
        public ObservableCollection<PHR_MVVM.Business.Models.InnerPage.MedicalRecordTypes> ManualMedicalRecordTypes
        {
            get { return _ManualMedicalRecordTypes; }
            set { SetProperty(ref _ManualMedicalRecordTypes, value); }
        }

        public ExportRecordsPageViewModel(IMapper mapper, MedicalRecordContext medicalRecordContext, INavigationService navigationService) : base(mapper, navigationService)
        {
            _medicalRecordContext = medicalRecordContext;
            // The task is not awaited, but the async method contains no await, so its body runs
            // synchronously and both collections are set before the constructor returns.
            LoadMedicalRecordDate();
        }

        private async Task LoadMedicalRecordDate()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            try
            {
                ManualMedicalRecordTypes = _medicalRecordContext.GetManualRecordTypesList();
                // This must follow the previous assignment because it maps from
                // ManualMedicalRecordTypes into a new UI collection.
                MedicalRecordTypes = Mapper.Map<ObservableCollection<MedicalRecordTypesUIModel>>(ManualMedicalRecordTypes);
            }
            catch (Exception ex)
            {
                // IsBusy is cleared on failure so that any busy indicator set elsewhere does not
                // stay on.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
    }
}
