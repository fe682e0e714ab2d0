/*
 * Shows a reservation's medical report. When navigation passes a "reservationId", it fetches the
 * report. It shows an empty view when the response failed or carries neither recommendations nor
 * report text. Otherwise ValidatingResult turns on whichever parts have content: recommendations
 * are grouped by VisitRecommendTypeId into ReportGroup lists for GroupedList, and the free text
 * goes to MedicalReportText. The visibility flags are only ever set to true here, so each part
 * stays hidden unless its data arrived.
 */
using CustomActions.Common;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PHR_MVVM.ViewModels.Appointement
{
    /// <summary>
    /// One group of recommendations that share a type id, with the type's English name as its
    /// header text.
    /// </summary>
    public class ReportGroup : List<VisitRecommendList>
    {
        public int TypeId { get; private set; }
        public string Type { get; private set; }

        public ReportGroup(int typeId, ObservableCollection<VisitRecommendList> report) : base(report)
        {
            TypeId = typeId;
            // Takes the name from the first item with this id. GroupingReportLists only passes
            // lists filtered to that id, so an item is always found there.
            Type = report.FirstOrDefault(a => a.VisitRecommendTypeId == typeId).VisitRecommendTypeNameEn;
        }
    }
    public class MedReportViewViewModel : BaseViewModel
    {
        #region Properties
        private ObservableCollection<ReportGroup> groupedList = new ObservableCollection<ReportGroup>();
        public ObservableCollection<ReportGroup> GroupedList
        {
            get => groupedList;
            set
            {
                groupedList = value;
                RaisePropertyChanged(nameof(GroupedList));
            }
        }
        /// <summary>
        /// Groups are added here, and GroupedList then points at this same collection. Nothing here
        /// clears it between calls.
        /// </summary>
        ObservableCollection<ReportGroup> TempGroupedList = new ObservableCollection<ReportGroup>();
        private bool mainListViewVisibility;
        public bool MainListViewVisibility
        {
            get => mainListViewVisibility;
            set
            {
                mainListViewVisibility = value;
                RaisePropertyChanged(nameof(MainListViewVisibility));
            }
        }
        private bool isReportTextVisible;
        public bool IsReportTextVisible
        {
            get => isReportTextVisible;
            set => SetProperty(ref isReportTextVisible, value);
        }
        private bool isReportListVisible;
        public bool IsReportListVisible
        {
            get => isReportListVisible;
            set => SetProperty(ref isReportListVisible, value);
        }
        private string medicalReportText;
        public string MedicalReportText
        {
            get => medicalReportText;
            set
            {
                medicalReportText = value;
                RaisePropertyChanged(nameof(MedicalReportText));
            }
        }
        #endregion

        private readonly AppointementContext AppointementContext;

        public MedReportViewViewModel(AppointementContext appointementContext,
                                  AutoMapper.IMapper mapper,
                                  Prism.Navigation.INavigationService navigationService,ProfileContext profileContext)
        : base(mapper, navigationService)
        {
            AppointementContext = appointementContext;
        }

        private async Task GetUserMedicalReport(long reservationId)
        {
            try
            {
                var result = await AppointementContext.GetAppointementMedicalReport(reservationId);
                // Example: an empty recommendation list with report text "x" passes this check and
                // shows only the text. An empty list with null or empty text shows the empty view.
                if (result is null || !result.IsSuccess || result.Data is null ||
                   (result.Data.VisitRecommendList.Count <= 0 && string.IsNullOrEmpty(result.Data.MedicalReport)))
                {
                    ShowEmptyView = true;
                    MainListViewVisibility = false;
                    return;
                }
                MainListViewVisibility = true;
                ValidatingResult(result);
            }
            catch (Exception exc)
            {
                // Exceptions are logged, including the NullReferenceException from a response with
                // no recommendation list. The view flags keep their current values.
                LogUnhandledException(exc);
            }
        }

        private void GroupingReportLists(List<VisitRecommendList> visitRecommendList)
        {
            try
            {
                // GroupBy keeps keys in order of first appearance. Items with type ids 2, 1, 2
                // give a group for 2 holding two items, then a group for 1 holding one.
                foreach (var item in visitRecommendList.GroupBy(a=>a.VisitRecommendTypeId).Select(a=> a.Key))
                {                    
                    TempGroupedList.Add(new ReportGroup(item, visitRecommendList.Where(f => f.VisitRecommendTypeId == item).ToList().ToObservableCollection()));
                }
                GroupedList = TempGroupedList;
            }
            catch (Exception exc)
            {
                LogUnhandledException(exc);
            }
        }

        private void ValidatingResult(Infrastructure.Responses.NewBaseResponse<VisitRecommendMedicalReportDTO> result)
        {
            if (result.Data.VisitRecommendList.Count > 0)
            {
                GroupingReportLists(result.Data.VisitRecommendList);
                IsReportListVisible = true;
            }
            if (!string.IsNullOrEmpty(result.Data.MedicalReport))
            {
                MedicalReportText = result.Data.MedicalReport;
                IsReportTextVisible = true;
            }
        }

        /// <summary>
        /// Declared async void to match the navigation override. GetUserMedicalReport catches
        /// exceptions from its own body.
        /// </summary>
        public override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("reservationId"))
                {
                    // GetValue<long> reads the parameter as a long. Without the key nothing is
                    // loaded and all flags stay false.
                    var reservationId = parameters.GetValue<long>("reservationId");
                    await GetUserMedicalReport(reservationId);
                }
            }
        }
    }
}
